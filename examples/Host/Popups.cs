/*
 * Registers each pop-up window prefab under "Prefabs/UI/<name>". Most go through Reg, which builds
 * a root carrying the window script, a "BgImage" panel and its "CloseBtn", then passes the script
 * and panel to a fill callback that creates the named children and stores them in the script's
 * fields. List windows get one item template, usually made with Item under a "List" or
 * "ScrollView/Content" object that Child finds or creates, and several templates keep a reference
 * back to their window's root. Buttons are wired to handler methods by name string through
 * Build.Button.
 */
using System;
using UnityEngine;
using static Host.Build;
using UI = UnityEngine.UI;

namespace Host
{
    // The pop-up prefabs (Prefabs/UI/<name>) that GameRoot.ShowUI / Show<T> open: only the objects
    // their scripts find, bind or wire, named as the scripts name them.
    public static class Popups
    {
        // Root with its script, the "BgImage" panel and "BgImage/CloseBtn" (wired to close only
        // when the script does not wire it itself).
        static void Reg<T>(string name, Action<T, Transform> fill, string close = null) where T : MonoBehaviour
        {
            // The lambda runs each time the registered builder is invoked, producing a fresh tree;
            // name, fill and close are captured per registration.
            Resources.Register("Prefabs/UI/" + name, () =>
            {
                var root = Go(name);
                var s = Add<T>(root);
                var bg = Image(root.transform, "BgImage").transform;
                // With close null the target passed is null too, so Build.Button adds no listener;
                // RotaryTable is the only window that passes a handler. CloseBtn is created before
                // fill runs, which makes it the panel's first child.
                Button(bg, "CloseBtn", close == null ? null : s, close);
                // fill runs last, so everything it adds comes after CloseBtn under BgImage.
                fill(s, bg);
                return root;
            });
        }

        // An item template under parent: its script on an object with an Image.
        static T Item<T>(Transform parent, string name) where T : MonoBehaviour
        {
            // The template object is itself an Image, so PhonePacket and RankingHelp can fetch
            // that Image back with GetComponent.
            return Add<T>(Image(parent, name).gameObject);
        }

        static UI.Scrollbar Scrollbar(Transform parent)
        {
            // The Scrollbar is added to the Image object itself; no handle or other child is
            // created for it.
            return Add<UI.Scrollbar>(Image(parent, "Scrollbar").gameObject);
        }

        public static void Register()
        {
            Reg<RedToast>("RedToast", (s, bg) =>
            {
                s.MoneyTxt = Text(bg, "MoneyTxt");
                s.MoneyToast = Text(bg, "MoneyToast");
                s.WxToast = Text(bg, "WxToast");
                s.GetBtn = Button(bg, "GetBtn", s, "PlayVideo");
            });

            Reg<LevelRedToast>("LevelRedToast", (s, bg) =>
            {
                s.MoneyTxt = Text(bg, "MoneyTxt");
                s.MoneyToast = Text(bg, "MoneyToast");
                s.WxToast = Text(bg, "WxToast");
                s.LossTxt = Text(bg, "LossTxt");
                var rate = Image(bg, "RateBar").transform;
                // Five rate marks, point0 to point4, spaced 100 apart: x = -200 + 100 * i gives
                // -200, -100, 0, 100 and 200, centred on RateBar.
                for (int i = 0; i < 5; i++)
                {
                    var p = Go("point" + i, rate);
                    p.transform.localPosition = new Vector3(-200 + 100 * i, 0, 0);
                    s.points.Add(p.transform);
                }
                // RateArrow is created after the marks, so it is RateBar's last child.
                s.RateArrow = Image(rate, "RateArrow").gameObject;
                s.RateTxt = Text(bg, "RateTxt");
                // Unlike RedToast's GetBtn, this one is wired but not stored in a field.
                Button(bg, "GetBtn", s, "PlayVideo");
            });

            // Registered without Reg because this window has no BgImage: bgImg and contentBg are
            // siblings under the root, and its close button sits under contentBg, wired to
            // ExitAction.
            Resources.Register("Prefabs/UI/PureRedToast", () =>
            {
                var root = Go("PureRedToast");
                var s = Add<PureRedToast>(root);
                s.bgImg = Image(root.transform, "bgImg");
                s.contentBg = Image(root.transform, "contentBg");
                var c = s.contentBg.transform;
                s.moneyTxt = Text(c, "moneyTxt");
                s.allMoneyTxt = Text(c, "allMoneyTxt");
                Button(c, "CashBtn", s, "CashAction");
                Button(c, "CloseBtn", s, "ExitAction");
                return root;
            });

            Reg<GodCash>("GodCash", (s, bg) =>
            {
                s.currentLevel = Text(bg, "currentLevel");
                s.nextLevel = Text(bg, "nextLevel");
                s.progressTxt = Text(bg, "progressTxt");
                s.progress = Image(bg, "progress");
                s.receiveBtn = Button(bg, "receiveBtn", s, "PromoteLevel");
                // Child creates "List" under the panel if it is missing, and the single
                // GodCash_Item template goes under it.
                var it = Item<GodCash_Item>(Child(bg, "List").transform, "GodCash_Item");
                // The item holds its window's root object, the same object s sits on.
                it.godCash = s.gameObject;
                it.moneyTxt = Text(it.transform, "moneyTxt");
                it.contentTxt = Text(it.transform, "contentTxt");
                it.CashBtn = Button(it.transform, "CashBtn", it, "CashBtnAction");
                s.godCash_Item = it.gameObject;
            });

            Reg<GodToast>("GodToast", (s, bg) =>
            {
                s.moneyTxt = Text(bg, "moneyTxt");
                s.leftLevel = Text(bg, "leftLevel");
                s.rightLevel = Text(bg, "rightLevel");
                s.progressImg = Image(bg, "progressImg");
                s.receiveBtn = Button(bg, "receiveBtn", s, "PlayVideoAction");
            });

            Reg<PassCash>("PassCash", (s, bg) =>
            {
                s.lockImg = Image(bg, "lockImg");
                s.flagImg = Image(bg, "flagImg");
                s.flagTxt = Text(bg, "flagTxt");
                s.caipuTxt = Text(bg, "caipuTxt");
                s.videoCountTxt = Text(bg, "videoCountTxt");
                s.addBtn = Button(bg, "addBtn", s, "AddCaiPuWithVideo");
                s.unlockBtn = Button(bg, "unlockBtn", s, "UnlockHighReward");
                s.flagBtnTxt = Text(s.unlockBtn.transform, "flagBtnTxt");
                var view = Child(bg, "ScrollView").transform;
                // The scrollbar and Content are siblings under ScrollView; the row template goes
                // into Content.
                s.scrollBar = Scrollbar(view);
                var it = Item<PassCash_item>(Child(view, "Content").transform, "PassCash_item");
                var t = it.transform;
                // Build.Button sets the button's image to the Image it created on that object, so
                // .image here is that object's own Image; rightContentImg works the same.
                it.leftContentImg = Button(t, "leftContentImg", it, "LeftAction").image;
                it.leftLockImg = Image(t, "leftLockImg");
                it.leftTxt = Text(t, "leftTxt");
                it.leftTagImg = Image(t, "leftTagImg");
                it.centerProgressImg = Image(t, "centerProgressImg");
                it.levelTxt = Text(t, "levelTxt");
                it.rightContentImg = Button(t, "rightContentImg", it, "RightAction").image;
                it.rightTxt = Text(t, "rightTxt");
                it.rightTagImg = Image(t, "rightTagImg");
                s.passCash_item = it;
            });

            Reg<PhonePacket>("PhonePacket", (s, bg) =>
            {
                s.phoneTxt = Text(bg, "phoneTxt");
                var it = Item<PhonePacket_item>(Child(bg, "List").transform, "PhonePacket_item");
                it.phonePacket = s.gameObject;
                // Item built the template on an Image, so this GetComponent returns the template's
                // own Image.
                it.itemImage = it.GetComponent<UI.Image>();
                it.titleTxt = Text(it.transform, "titleTxt");
                it.contentTxt = Text(it.transform, "contentTxt");
                s.phonePacket_Item = it.gameObject;
                s.itemImageSeven = Image(bg, "itemImageSeven");
                s.titleTxtSeven = Text(s.itemImageSeven.transform, "titleTxtSeven");
                s.contentTxtSeven = Text(s.itemImageSeven.transform, "contentTxtSeven");
                s.signVideoBtn = Button(bg, "signVideoBtn", s, "SignWithVideo");
                Button(bg, "CashPhoneBtn", s, "CashPhoneAction");
            });

            Reg<PhoneConvert>("PhoneConvert", (s, bg) =>
            {
                s.phoneTxt = Text(bg, "phoneTxt");
                // The input field is added to an Image object named inputTxt; no text child is
                // created for it.
                s.inputTxt = Add<UI.InputField>(Image(bg, "inputTxt").gameObject);
                s.bindBtn = Button(bg, "bindBtn", s, "BindPhoneAction");
                // CashBtn1 to CashBtn3 are wired to CashAction1 to CashAction3 by the same number;
                // none of them is stored.
                for (int i = 1; i <= 3; i++)
                    Button(bg, "CashBtn" + i, s, "CashAction" + i);
            });

            Reg<HelpGetMoney>("HelpGetMoney", (s, bg) =>
            {
                s.moneyTxt = Text(bg, "moneyTxt");
                // Child creates "Horse" under the panel, and horseTxt goes inside it.
                s.horseTxt = Text(Child(bg, "Horse").transform, "horseTxt");
                var it = Item<HelpGetMoney_item>(Child(bg, "List").transform, "HelpGetMoney_item");
                it.iconImg = Image(it.transform, "iconImg");
                it.titleTxt = Text(it.transform, "titleTxt");
                it.vaildImg = Image(it.transform, "vaildImg");
                // VaildTxt is a child of vaildImg, so deactivating vaildImg's object also hides
                // the text.
                it.VaildTxt = Text(it.vaildImg.transform, "VaildTxt");
                it.unVaildImg = Image(it.transform, "unVaildImg");
                s.subItem = it;
                s.inviteBtn = Button(bg, "inviteBtn", s, "InviteAction");
                s.inviteTag = Image(s.inviteBtn.transform, "inviteTag");
                Button(bg, "CashBtn", s, "CashAction");
                Button(bg, "StrategyBtn", s, "strategyAction");
                Button(bg, "RankingBtn", s, "rankingAction");
            });

            Reg<RankingHelp>("RankingHelp", (s, bg) =>
            {
                var it = Item<RankingHelp_item>(Child(bg, "List").transform, "RankingHelp_item");
                // As in PhonePacket, the row background is the template's own Image.
                it.bgImg = it.GetComponent<UI.Image>();
                it.rankTxt = Text(it.transform, "rankTxt");
                it.nickNameTxt = Text(it.transform, "nickNameTxt");
                it.awardTxt = Text(it.transform, "awardTxt");
                s.subItem = it;
            });

            // No extra children: this window has only its root, BgImage and a CloseBtn with no
            // listener.
            Reg<MakeMoney>("MakeMoney", (s, bg) => { });

            Reg<RedGroupCenter>("RedGroupCenter", (s, bg) =>
            {
                var view = Child(bg, "ScrollView").transform;
                s.scrollBar = Scrollbar(view);
                var content = Child(view, "Content").transform;
                // Two templates share the RedGroup_item script: txtItem is a plain object with an
                // icon and a text, while imgItem has an icon and a red button carrying the text.
                var txtItem = Add<RedGroup_item>(Go("txtItem", content));
                txtItem.iconImg = Image(txtItem.transform, "iconImg");
                txtItem.contentTxt = Text(txtItem.transform, "contentTxt");
                s.txtItem = txtItem;
                var imgItem = Add<RedGroup_item>(Go("imgItem", content));
                imgItem.iconImg = Image(imgItem.transform, "iconImg");
                // This button's handler is on the item script, not on the window.
                var red = Button(imgItem.transform, "RedBtn", imgItem, "ClickRedAction");
                imgItem.contentImgTxt = Text(red.transform, "contentImgTxt");
                s.imgItem = imgItem;
                Button(bg, "SpeakBtn", s, "ToastAction");
            });

            Reg<RedGroupToast>("RedGroupToast", (s, bg) =>
            {
                s.openBtn = Button(bg, "openBtn", s, "OpenRedAction");
            });

            Reg<RedPacket>("RedPacket", (s, bg) =>
            {
                // The panel Reg created is itself an Image, and it is fetched here as the window's
                // background.
                s.BgImage = bg.GetComponent<UI.Image>();
                s.balanceTxt = Text(bg, "balanceTxt");
                s.cashTxt = Text(bg, "cashTxt");
                s.progress = Image(bg, "progress");
                Button(bg, "CanCashBtn", s, "CanCashAction");
                s.handImg = Image(bg, "handImg");
                // The row template is a Button created without a target, so it gets no listener
                // here; RedPacket_item is added to that button's object.
                var it = Add<RedPacket_item>(Button(Child(bg, "List").transform, "RedPacket_item").gameObject);
                it.borderImg = Image(it.transform, "borderImg");
                it.iconImg = Image(it.transform, "iconImg");
                it.iconTxt = Text(it.iconImg.transform, "iconTxt");
                it.contentTxt = Text(it.transform, "contentTxt");
                s.redPacket_item = it;
                s.GodCashObj = Image(bg, "GodCashObj").gameObject;
                s.rotaryObj = Image(bg, "rotaryObj").gameObject;
                s.rotaryTxt = Text(s.rotaryObj.transform, "rotaryTxt");
                // rotaryBtn is a child of rotaryObj, so it is shown or hidden together with that
                // object.
                s.rotaryBtn = Button(s.rotaryObj.transform, "rotaryBtn", s, "RotaryBtnAction");
                Button(bg, "CheckCashBtn", s, "CheckCashBtnAction");
                Button(bg, "CashRuleBtn", s, "CashRuleAction");
                Button(bg, "CashRecordBtn", s, "CashRecordAction");
            });

            Reg<RedPurePacket>("RedPurePacket", (s, bg) =>
            {
                s.moneyTxt = Text(bg, "moneyTxt");
                Button(bg, "AddBtn", s, "AddMoney");
                Button(bg, "ReduceBtn", s, "ReduceAction");
            });

            // This is the only registration that passes a close handler, so its CloseBtn calls
            // ExitAction on the RotaryTable script.
            Reg<RotaryTable>("RotaryTable", (s, bg) =>
            {
                s.sunImg = Image(bg, "sunImg");
                s.mainImg = Image(bg, "mainImg");
                s.arrowImg = Image(bg, "arrowImg");
                s.tigImg = Image(bg, "tigImg");
                s.rotaryBtn = Button(bg, "rotaryBtn", s, "ClickVideo");
            }, "ExitAction");

            Reg<CashRecord>("CashRecord", (s, bg) =>
            {
                // Unlike the Item templates, the record row is a plain object with no Image of its
                // own.
                var it = Add<CashRecord_item>(Go("CashRecord_item", Child(bg, "List").transform));
                it.nameTxt = Text(it.transform, "nameTxt");
                it.contentTxt = Text(it.transform, "contentTxt");
                it.stateImg = Image(it.transform, "stateImg");
                it.moneyTxt = Text(it.transform, "moneyTxt");
                s.cashRecord_item = it;
            });

            Reg<CashRule>("CashRule", (s, bg) => { });

            Reg<HowCashMoney>("HowCashMoney", (s, bg) =>
            {
                // Only a scrollbar under ScrollView; no Content object is created for this window.
                s.scrollbar = Scrollbar(Child(bg, "ScrollView").transform);
            });

            Reg<PersonalCenter>("PersonalCenter", (s, bg) =>
            {
                s.iconImg = Image(bg, "iconImg");
                s.userNameTxt = Text(bg, "userNameTxt");
                s.userIdTxt = Text(bg, "userIdTxt");
                Button(bg, "CopyBtn", s, "CopyBtnAction");
                // Each contact button is created inline; only its label text is stored, not the
                // button.
                s.qqTxt = Text(Button(bg, "QQBtn", s, "ContactUsAction").transform, "qqTxt");
                s.gzhTxt = Text(Button(bg, "GzhBtn", s, "WXGzhAction").transform, "gzhTxt");
                s.musicBtn = Button(bg, "musicBtn", s, "MusicSwitch");
                s.shakeBtn = Button(bg, "shakeBtn", s, "ShakeSwitch");
                // These two rows are stored as their GameObjects rather than as Button components.
                s.inviteItem = Button(bg, "inviteItem", s, "InviteFirendAction").gameObject;
                s.checkUpdateItem = Button(bg, "checkUpdateItem", s, "CheckTheUpdate").gameObject;
                Button(bg, "PrivacyBtn", s, "PrivacyPolicy");
                Button(bg, "AgreementBtn", s, "UserAgreement");
                Button(bg, "AboutUsBtn", s, "AboutUs");
                // The logout button calls ExitAction, the same handler name that RotaryTable's
                // close button uses.
                Button(bg, "LogoutBtn", s, "ExitAction");
            });

            // Nothing is assigned to the script here: the title, content, button label and red
            // image exist only under their names, and SureBtn gets no listener.
            Reg<TxtToast>("TxtToast", (s, bg) =>
            {
                Text(bg, "TitleTxt");
                Text(bg, "ContentTxt");
                Text(Button(bg, "SureBtn").transform, "Text");
                Image(bg, "RedImage");
            });

            Reg<TaskDaily>("TaskDaily", (s, bg) =>
            {
                // The task row is a plain object; its itemBtn is created without a target, so no
                // listener is set on it here.
                var it = Add<TaskDaily_Item>(Go("TaskDaily_Item", Child(bg, "List").transform));
                it.taskDaily = s.gameObject;
                it.title = Text(it.transform, "title");
                it.content = Text(it.transform, "content");
                it.redImage = Image(it.transform, "redImage");
                it.redCount = Text(it.redImage.transform, "redCount");
                it.itemBtn = Button(it.transform, "itemBtn");
                s.taskDaily_Item = it;
            });

            // Only texts and images; the one button is the CloseBtn from Reg, which has no
            // listener.
            Reg<WMToast>("WMToast", (s, bg) =>
            {
                s.nameTxt = Text(bg, "nameTxt");
                s.gzhTxt = Text(bg, "gzhTxt");
                s.wxTxt = Text(bg, "wxTxt");
                s.mtTxt = Text(bg, "mtTxt");
                s.elmQRImg = Image(bg, "elmQRImg");
                s.mtQRImg = Image(bg, "mtQRImg");
            });
        }
    }
}
