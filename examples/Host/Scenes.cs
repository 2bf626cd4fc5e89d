/*
 * Builds the object trees of the launch scene and the game scene in code, through the statically
 * imported Build helpers, each called with a name and a parent transform. Launching puts the login
 * window and the toast under one canvas, beside a separate LSMutualManager object. Game sets up
 * the camera with three screen effects, then a canvas that carries MainCanvas, GameRoot and its
 * own toast. LoginWindow fills the LoginWindow component's fields from the objects it creates, so
 * those references are set before it returns.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    // The two scenes, as their builders would have laid them out in the editor.
    public static class Scenes
    {
        // Scene 0: login and loading.
        public static void Launching()
        {
            var canvas = Go("Canvas", null, typeof(Canvas));
            LoginWindow(canvas.transform);
            Tips(canvas.transform);
            // The manager gets no parent, so it stays apart from the canvas and the UI under it.
            Go("LSMutualManager", null, typeof(LSMutualManager));
        }

        // Scene 1: the main screen; MainCanvas shows FightWindow or LoginWindow under the canvas,
        // where GameRoot also puts the pop-ups.
        public static void Game()
        {
            var camera = new GameObject("Main Camera");
            Add<Camera>(camera);
            // Camera.main finds the camera by this MainCamera tag, so it must be set for lookups
            // through Camera.main to return it.
            camera.tag = "MainCamera";
            // Each effect gets its own new Material built from the shader found by name, and
            // Shader.Find returns null when no shader of that name is in the build.
            var blur = Add<PostEffects>(camera);
            blur.shader = Shader.Find("Custom/Blur");
            blur.material = new Material(blur.shader);
            var screen = Add<ScreenEffectScript>(camera);
            screen.shader = Shader.Find("Custom/ScreenEffect");
            screen.material = new Material(screen.shader);
            // ScreenRot is given only a material, through its mtl field, and no separate shader
            // reference.
            Add<ScreenRot>(camera).mtl = new Material(Shader.Find("Custom/ScreenRot"));
            var canvas = Go("Canvas", null, typeof(Canvas));
            // MainCanvas and GameRoot share the canvas object, so the pop-ups GameRoot
            // instantiates under its own transform land under this canvas.
            Add<MainCanvas>(canvas);
            Add<GameRoot>(canvas);
            // Added last at build time, the toast comes after the canvas's earlier children,
            // though pop-ups GameRoot creates later are added after it.
            Tips(canvas.transform);
        }

        // The login window, in scene 0 and as the prefab "Prefabs/UI/LoginWindow".
        public static GameObject LoginWindow(Transform parent)
        {
            var go = Go("LoginWindow", parent);
            var win = Add<LoginWindow>(go);

            // The loading group and the login group are siblings under the window, and the
            // component reaches them through loadingObj and loginObj.
            var loading = Go("loadingObj", go.transform);
            win.loadingObj = loading;
            win.progressImage = Image(loading.transform, "progressImage");
            // The loading text starts at zero percent.
            win.loadingText = Text(loading.transform, "loadingText", "加载中0%...");

            var login = Go("loginObj", go.transform);
            win.loginObj = login;
            // Each button's label is a child Text named "Text" under the button's own transform.
            Text(Button(login.transform, "WXLoginBtn", win, "WXLoginAction").transform, "Text", "微信登录");
            var tick = Button(login.transform, "SelectedBtn", win, "SelectedBtnAction");
            // The arrow sits inside the tick button and starts hidden.
            win.arrowImg = Image(tick.transform, "arrowImg");
            win.arrowImg.gameObject.SetActive(false);
            Text(login.transform, "agreeText", "我已阅读并同意");
            win.userLink = Text(login.transform, "userLink", "《用户协议》");
            // Each link text also gets a MultipleLinkButton on its own object.
            Add<MultipleLinkButton>(win.userLink.gameObject);
            win.privacyLink = Text(login.transform, "privacyLink", "《隐私政策》");
            Add<MultipleLinkButton>(win.privacyLink.gameObject);
            // The underline objects are siblings of the links, not their children, and reach them
            // through targetText.
            Add<TextUnderLine>(Go("userLine", login.transform)).targetText = win.userLink;
            Add<TextUnderLine>(Go("privacyLine", login.transform)).targetText = win.privacyLink;

            var first = Go("FirstToast", go.transform);
            win.FirstToast = first;
            // The four buttons of this group target the FirstToast component, not the window
            // component.
            var toast = Add<FirstToast>(first);
            Text(first.transform, "contentTxt", "请阅读并同意《用户协议》和《隐私政策》");
            Text(Button(first.transform, "SureBtn", toast, "SureAction").transform, "Text", "同意");
            Text(Button(first.transform, "CancelBtn", toast, "CancelAction").transform, "Text", "不同意");
            Text(Button(first.transform, "UserAgreementBtn", toast, "UserAgreementAction").transform, "Text", "《用户协议》");
            Text(Button(first.transform, "PrivacyPolicyBtn", toast, "PrivacyPolicyAction").transform, "Text", "《隐私政策》");
            // The root is returned for callers that place it; Launching ignores the result.
            return go;
        }

        // The scene's toast: its "Text" shows a tip for two seconds.
        static GameObject Tips(Transform parent)
        {
            var go = Go("TipsWindow", parent);
            Add<TipsWindow>(go);
            Text(go.transform, "Text");
            return go;
        }
    }
}
