/*
 * Registers a builder for both scenes, the GameConf asset and each prefab, each under the path the
 * game's scripts load it by, then hands over to Popups for the pop-up windows. The prefab builders
 * assemble objects with Build's helpers, attach the game scripts and, for animated objects, an
 * Animator whose controller comes from Animations. Conf loads the tile, effect and audio entries
 * by the same path strings registered here, so a path renamed in one place must be renamed in the
 * other.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    // Registers what the Unity project's build would hold: the two scenes, the prefabs under
    // Resources and the GameConf asset.
    public static class Game
    {
        /// <summary>
        /// Each entry is both the suffix of a registered path "Prefabs/Spine/&lt;name&gt;" and the
        /// root name Customer gives the object, so there is one customer prefab per entry.
        /// </summary>
        public static readonly string[] Customers = { "asian", "shuangmawei", "catgirl", "change", "oldman",
            "rockgirl", "studentsgirl", "volleyballboy", "oldlady", "beijingoldman" };

        public static void Register()
        {
            SceneManager.Register("Launching", Scenes.Launching);
            SceneManager.Register("Game", Scenes.Game);

            // Conf fills the asset from prefabs loaded by the paths registered below.
            Resources.Register("GameConf", Conf);
            Resources.Register("Prefabs/UI/FightWindow", FightWindow.Build);
            Resources.Register("Prefabs/UI/LoginWindow", () => Scenes.LoginWindow(null));
            foreach (var name in Customers)
            {
                // A foreach variable is fresh on each pass, so each lambda captures its own name;
                // the "oldman" entry builds an object named "oldman".
                Resources.Register("Prefabs/Spine/" + name, () => Customer(name));
            }
            Resources.Register("Prefabs/Other/HoleMask", HoleMask);
            Resources.Register("Prefabs/Other/StarMove", StarMove);
            // The coin is a parentless Image named "Coin" with the coin sprite and no script;
            // FightWindow's LSCoinAnimation loads it as its coin prefab.
            Resources.Register("Prefabs/Other/Coin", () => Image(null, "Coin", "Images/Other/coin").gameObject);
            Resources.Register("Prefabs/Other/CubeItem", CubeItem);
            // All four effects share Effect's shape with a 0.5-second clip, so each one's
            // DestroySelf event sits at 0.5 seconds.
            Resources.Register("Prefabs/Effect/Clean", () => Effect("Clean", 0.5f));
            Resources.Register("Prefabs/Effect/Bomb", () => Effect("Bomb", 0.5f));
            Resources.Register("Prefabs/Effect/LightingH", () => Effect("LightingH", 0.5f));
            Resources.Register("Prefabs/Effect/LightingV", () => Effect("LightingV", 0.5f));
            Resources.Register("UI/Canvas", UICanvas);
            Resources.Register("UI/EventSystem", () => new GameObject("EventSystem"));
            Popups.Register();
        }

        static Object Conf()
        {
            // A fresh instance is created each time this builder runs; its prefab fields are
            // filled through Resources.Load rather than by calling the builders directly.
            var conf = ScriptableObject.CreateInstance<GameConf>();
            conf.name = "GameConf";
            conf.CubeItem = Resources.Load<GameObject>("Prefabs/Other/CubeItem");
            conf.Clean = Resources.Load<GameObject>("Prefabs/Effect/Clean");
            conf.Bomb = Resources.Load<GameObject>("Prefabs/Effect/Bomb");
            conf.LightingH = Resources.Load<GameObject>("Prefabs/Effect/LightingH");
            conf.LightingV = Resources.Load<GameObject>("Prefabs/Effect/LightingV");
            conf.fightBgClip = Clip("fightBg");
            conf.clickClip = Clip("click");
            conf.bombClip = Clip("bomb");
            conf.lightingClip = Clip("lighting");
            conf.waveClip = Clip("wave");
            // Five clips, indexed 0 to 4 in the order s_0 to s_4.
            conf.cleanClips = new[] { Clip("s_0"), Clip("s_1"), Clip("s_2"), Clip("s_3"), Clip("s_4") };
            conf.redGroupCLip = Clip("redGroup");
            conf.phoneMoneyClip = Clip("phoneMoney");
            conf.godMoneyClip = Clip("godMoney");
            conf.passLevelClip = Clip("passLevel");
            conf.inviteClip = Clip("invite");
            conf.wmCoponClip = Clip("wmCopon");
            conf.closeClip = Clip("close");
            conf.redToastClip = Clip("redToast");
            conf.levelBeginClip = Clip("levelBegin");
            conf.passToastOneClip = Clip("passToastOne");
            conf.passToastTwoClip = Clip("passToastTwo");
            conf.customerHappyClip = Clip("customerHappy");
            conf.flyRedClip = Clip("flyRed");
            return conf;
        }

        // Blank clips: the art and sound are not part of the scripts.
        static AudioClip Clip(string name)
        {
            return Resources.Load<AudioClip>("Audio/" + name);
        }

        // A board tile: tapped through its Button; the wave on reshuffle plays "CubeItemAni".
        static GameObject CubeItem()
        {
            // global:: is needed because inside Game the bare name CubeItem resolves to this
            // method, not to the tile script type; StarMove below does the same.
            var go = Go("CubeItem", null, typeof(Image), typeof(Button), typeof(global::CubeItem));
            // The controller's only clip is CubeItemAni, 0.4 seconds long.
            Add<Animator>(go).runtimeAnimatorController = Animations(new AnimationClip("CubeItemAni", 0.4f));
            return go;
        }

        // Clear, bomb and lightning effects: the clip's end event calls AutoDestroy.DestroySelf.
        static GameObject Effect(string name, float length)
        {
            var go = Go(name, null, typeof(Image), typeof(AutoDestroy));
            var anim = Add<Animator>(go);
            var clip = new AnimationClip(name, length);
            // The event is placed at time = length, the clip's last moment: for Bomb, 0.5 seconds
            // into a 0.5-second clip.
            clip.AddEvent(new AnimationEvent { time = length, functionName = "DestroySelf" });
            anim.runtimeAnimatorController = Animations(clip);
            return go;
        }

        static RuntimeAnimatorController Animations(params AnimationClip[] clips)
        {
            // The controller only holds the clips in the order given; no states or transitions are
            // set up here.
            var c = new RuntimeAnimatorController();
            c.clips.AddRange(clips);
            return c;
        }

        // A customer: Spine figure with the order bubble (dish, count, tick when served).
        static GameObject Customer(string name)
        {
            var go = Go(name, null, typeof(SkeletonGraphic));
            var ruby = Add<RubyScript>(go);
            var bubble = Image(go.transform, "Bubble");
            bubble.transform.localPosition = new Vector3(0, 250, 0);
            ruby.foodImage = Image(bubble.transform, "foodImage");
            ruby.contentTxt = Text(bubble.transform, "contentTxt");
            ruby.iconImage = Image(bubble.transform, "iconImage", "Images/Other/tick");
            return go;
        }

        // The guide's mask: its Button takes the taps, HoleMgr cuts the holes.
        static GameObject HoleMask()
        {
            var go = Go("HoleMask", null, typeof(Image), typeof(Button));
            go.GetComponent<Image>().material = new Material(Shader.Find("UI/HoleMask"));
            Add<HoleMgr>(go);
            return go;
        }

        // The star trail: stars launched one after another by StarMoveContral.
        static GameObject StarMove()
        {
            var go = Go("StarMove");
            var ctl = Add<StarMoveContral>(go);
            ctl.lightStar = Resources.Load<Sprite>("Images/Other/light_star");
            // Five stars, star0 to star4, all created inactive under the root.
            for (int i = 0; i < 5; i++)
            {
                Go("star" + i, go.transform, typeof(Image), typeof(TrailRenderer), typeof(global::StarMove)).SetActive(false);
            }
            return go;
        }

        // UIMgr's canvas with its four layers.
        static GameObject UICanvas()
        {
            var go = Go("Canvas", null, typeof(Canvas));
            // Created in this order, so system is the last sibling and is drawn above the other
            // three, since Unity UI draws later siblings on top.
            foreach (var layer in new[] { "bot", "mid", "top", "system" })
                Go(layer, go.transform);
            return go;
        }
    }
}
