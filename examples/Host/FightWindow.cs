using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    // The prefab "Prefabs/UI/FightWindow": the board, the customers, the top/desk/bottom bars, the
    // guide, the flying heart and the coin flight, named as their scripts look them up.
    public static class FightWindow
    {
        public static GameObject Build()
        {
            var go = Go("FightWindow");
            var fight = Add<HandleFightWindow>(go);
            var sub = Add<FightSubManager>(go);
            var t = go.transform;

            // Laid out on the 1080 x 1920 screen, centre at 0,0; coins, stars and dishes fly between
            // these positions.
            sub.TopBg = Image(t, "TopBg", "Images/Other/level_bg_0");
            var top = TopArea(t, fight);
            sub.Top = top.transform;
            var desk = DeskArea(t, top, sub);
            sub.Desk = desk.transform;
            At(top.transform, 0, 800);
            At(desk.transform, 0, 550);

            Person(t);
            sub.ItemsBg = Image(t, "ItemsBg");
            At(sub.ItemsBg.transform, 0, -520);
            // Board cell (i, j) sits at (i * 115, j * 109) under ItemRoot/CubeRoot.
            var items = Image(t, "ItemRoot");
            At(items.transform, -288, -790);
            items.enabled = false;
            Go("CubeRoot", items.transform);
            Go("EffectRoot", items.transform);

            var bottom = BottomArea(t);
            sub.Bottom = bottom.transform;
            At(bottom.transform, 0, -880);
            sub.levelTxt = bottom.transform.Find("LevelTxt").GetComponent<Text>();

            Fly(t);
            Coins(t);
            Guide(t);
            return go;
        }

        // Balance, level, phone credit and the avatar (MainTopArea finds its buttons by name).
        static MainTopArea TopArea(Transform parent, HandleFightWindow fight)
        {
            var go = Go("Top", parent);
            var top = Add<MainTopArea>(go);
            var head = Button(go.transform, "RectBtn", top, "ClickHeaderAcction");
            top.IconImage = Image(head.transform, "IconImage");
            top.levelTxt = Text(go.transform, "levelTxt", "关卡1");
            var red = Button(go.transform, "RedBtn");
            At(red.transform, 300, 0);
            top.moneyTxt = Text(red.transform, "moneyTxt", "0元");
            top.addTxt = Text(red.transform, "addTxt", "");
            fight.redPoint = Go("redPoint", red.transform).transform;
            var phone = Button(go.transform, "PhoneBtn");
            top.phoneTxt = Text(phone.transform, "phoneTxt", "0元");
            Button(go.transform, "CashTig");
            return top;
        }

        // Withdraw progress, the god of wealth and the season pass.
        static GameObject DeskArea(Transform parent, MainTopArea top, FightSubManager sub)
        {
            var go = Go("Desk", parent);
            var desk = Add<MainDeskArea>(go);
            sub.DeskProgressBg = Image(go.transform, "DeskProgressBg");
            var bg = sub.DeskProgressBg.transform;
            top.RedDesk = Button(bg, "RedDesk");
            top.progressImage = Image(bg, "progressImage");
            top.remainTxt = Text(bg, "remainTxt");
            desk.progressTxt = Text(go.transform, "progressTxt", "+1");
            desk.points.Add(Go("progressFrom", go.transform).transform);
            desk.points.Add(Go("progressTo", go.transform).transform);
            desk.points[1].localPosition = new Vector3(0, 120, 0);
            var god = Button(go.transform, "CaishenBtn", desk, "CaishenCashAction");
            top.caishenProgress = Image(god.transform, "caishenProgress");
            top.CastObj = Go("CastObj", god.transform);
            Text(top.CastObj.transform, "Text", "财神到");
            top.CastObj.SetActive(false);
            sub.passCashObj = Button(go.transform, "PassCashBtn", desk, "LevelCashAction").gameObject;
            return go;
        }

        // Shortcuts and the timed red packet; LevelTxt shows only in pure mode.
        static GameObject BottomArea(Transform parent)
        {
            var go = Go("Bottom", parent);
            var bottom = Add<MainBottomArea>(go);
            Text(go.transform, "LevelTxt", "第1关");
            var timedRed = Button(go.transform, "RedPackage", bottom, "TimeAward");
            bottom.RedPackage = timedRed.gameObject;
            bottom.timeText = Text(timedRed.transform, "timeText", "00:00");
            Button(go.transform, "CouponBtn", bottom, "ReceiveCoupon");
            var group = Button(go.transform, "GroupBtn", bottom, "WxRedPacket");
            bottom.badageObj = Go("badageObj", group.transform);
            bottom.badgeText = Text(bottom.badageObj.transform, "badgeText");
            Button(go.transform, "HelpBtn", bottom, "FriendHelp");
            Button(go.transform, "TaskBtn", bottom, "TaskDaily");
            return go;
        }

        // Customers walk from point 0 to a seat (1 or 2) and leave to point 3.
        static void Person(Transform parent)
        {
            var go = Go("Person", parent);
            var person = Add<PersonScript>(go);
            var water = Image(go.transform, "WaterBg");
            person.waterTxt = Text(water.transform, "waterTxt", "0人");
            person.points = new List<Transform>();
            var x = new[] { -700f, -200f, 200f, 700f };
            var names = new[] { "EnterPoint", "Seat1", "Seat2", "ExitPoint" };
            for (int i = 0; i < names.Length; i++)
            {
                var p = Go(names[i], go.transform).transform;
                At(p, x[i], 300);
                person.points.Add(p);
            }
            // Dishes fly to the customers above the board, under the FlyRoot object.
            person.FlyRoot = Child(parent, "FlyRoot").transform;
        }

        // The flying heart: points[5] is its start, points[0..4] its loop.
        static void Fly(Transform parent)
        {
            var go = Child(parent, "FlyRoot");
            go.transform.SetAsLastSibling();
            var fly = Add<FlyRoot>(go);
            fly.flyHeart = Go("flyHeart", go.transform, typeof(SkeletonGraphic));
            Add<Button>(fly.flyHeart).onClick.AddPersistentListener(fly, "FlyHeaderAction");
            fly.flyHeart.SetActive(false);
            var pos = new[] { new Vector2(-400, 600), new Vector2(400, 500), new Vector2(300, -200),
                new Vector2(-300, -300), new Vector2(-400, 200), new Vector2(-600, 800) };
            for (int i = 0; i < pos.Length; i++)
            {
                var p = Go("point" + i, go.transform);
                p.GetComponent<RectTransform>().anchoredPosition = pos[i];
                Add<GamePoint>(p);
                fly.points.Add(p.transform);
            }
        }

        static void At(Transform t, float x, float y)
        {
            t.localPosition = new Vector3(x, y, 0);
        }

        static void Coins(Transform parent)
        {
            var coin = Add<LSCoinAnimation>(Go("LSCoinAnimation", parent));
            coin.mCoinPrefab = new[] { Resources.Load<GameObject>("Prefabs/Other/Coin") };
            coin.mMoveSpeedCurve = AnimationCurve.Linear(0, 1, 1, 1);
            // Distances here are canvas pixels: this speed gives about a second's flight to the red point.
            coin.mMoveSpeed = 1000;
        }

        // The guide: GuideBg with its texts; the hole mask comes from "Prefabs/Other/HoleMask".
        static void Guide(Transform parent)
        {
            var go = Go("GuideCanvas", parent);
            var guide = Add<GuideCanvas>(go);
            guide.GuideBg = Go("GuideBg", go.transform);
            var bg = guide.GuideBg.transform;
            guide.contentTxt = Text(bg, "contentTxt");
            guide.NumTxt = Text(bg, "NumTxt", "1/4");
            var next = Button(bg, "NextBtn", guide, "ClickAction");
            guide.BtnTxt = Text(next.transform, "BtnTxt", "下一步");
        }
    }
}
