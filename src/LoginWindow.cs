/*
 * Runs the login screen. It preloads the Game scene but holds back its activation. If a login
 * already exists, it shows a one-second progress bar; otherwise it shows an agreement tick and a
 * WeChat login button. The WeChat flow starts in WXLoginAction and goes through native code, which
 * hands a code back to WxLoginWithCode. BindWxLogin trades that code for an access token and
 * openid, and BindWx posts them to the game server to get a token and uid. Both the progress path
 * in Update and a successful BindWx end in GotoGameScence, which releases the held scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;
using System.Security.Cryptography;

public class LoginWindow : MonoBehaviour
{
    public Text loadingText;
    /// <summary>
    /// Length in seconds of the progress bar; Update divides the elapsed timer by it.
    /// </summary>
    float targetValue = 1f;
    float timer;

    /// <summary>
    /// Shape of the OAuth token response filled by JsonMapper. The property names match the JSON
    /// keys so the mapper can set them; only access_token and openid are read here.
    /// </summary>
    [System.Serializable]
    class WxData
    {
        public int errcode { get; set; }

        public string errmsg { get; set; }

        public string access_token { get; set; }

        public int expires_in { get; set; }

        public string refresh_token { get; set; }

        public string openid { get; set; }

        public string scope { get; set; }
        public string unionid { get; set; }
    }

    public Image progressImage;
    public GameObject FirstToast;
    private AsyncOperation async;
    public GameObject loginObj;
    public GameObject loadingObj;
    public Text userLink;
    public Text privacyLink;

    public Image arrowImg;
    private void Awake()
    {
        Constant.Instance.Pkg = Application.identifier;
    }

    void Update()
    {
        if (AppConfig.Instance.isLogin)
        {
            timer += Time.deltaTime;
            if (timer <= targetValue)
            {
                // With targetValue 1, a timer of 0.37 gives a fill of 0.37 and a label of 37
                // percent; the cast to int truncates rather than rounds.
                var amount = timer / targetValue;
                progressImage.fillAmount = amount;
                loadingText.text = "加载中" + ((int)(amount * 100)).ToString() + "%...";
            }
            else
            {
                loadingText.text = "加载完成";
                progressImage.fillAmount = 1f;
                // Reached on every frame after the timer passes targetValue, so GotoGameScence is
                // called repeatedly and relies on its own guard.
                GotoGameScence();
            }
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        // When GetFirstToast returns true, this runs the phone-state permission check, config init
        // and native login setup, and hides the FirstToast panel; otherwise the panel is shown and
        // that setup is skipped.
        if (GameManager.Instance().GetFirstToast())
        {
            
            AndroidPermissionMgr.permissionList.Add("android.permission.READ_PHONE_STATE");
            AndroidPermissionMgr.StartCheckPermission(0.02f);
            
            AppConfig.Instance.Init();
            CallingNativeMethods.Instance.InitWxLogin();
            this.FirstToast.SetActive(false);
        }
        else
        {
            this.FirstToast.SetActive(true);
        }
        // Scene preloading starts on both paths, and LoadSceneAsync runs in the coroutine's first
        // step, so async is set before Update or a login callback can reach GotoGameScence.
        StartCoroutine(AsyncLoading());

        if (AppConfig.Instance.isLogin)
        {
            Debug.Log("token存在");
            loginObj.SetActive(false);
            loadingObj.SetActive(true);
        }
        else
        {
            Debug.Log("token不存在");
            loginObj.SetActive(true);
            loadingObj.SetActive(false);

            // The agreement link handlers are only attached when the login panel is shown.
            MultipleLinkButton btn = userLink.GetComponent<MultipleLinkButton>();
            btn.ClickEvent += UserAgreementAction;

            MultipleLinkButton btn1 = privacyLink.GetComponent<MultipleLinkButton>();
            btn1.ClickEvent += PrivacyPolicyAction;
        }
        
    }

    /// <summary>
    /// The arrow image acts as the agreement tick; WXLoginAction reads its active state.
    /// </summary>
    public void SelectedBtnAction()
    {
        if (arrowImg.gameObject.activeSelf)
        {
            arrowImg.gameObject.SetActive(false);
        }
        else
        {
            arrowImg.gameObject.SetActive(true);
        }
    }

    public void WXLoginAction()
    {
        Debug.Log("微信登录");
        // Login is refused with a tip until the agreement tick is showing.
        if (!arrowImg.gameObject.activeSelf)
        {
            FindObjectOfType<TipsWindow>().ShowTips("请勾选用户协议和隐私政策");
            return;
        }
        CallingNativeMethods.Instance.WeChatLogin();
    }

    public void WxLoginWithCode(string code)
    {
        Debug.Log("code = " + code);
        BindWxLogin(code);

    }

    public void BindWxLogin(string code)
    {
        Debug.unityLogger.Log("WxCode" + code);
        Dictionary<string, object> jsonData = new Dictionary<string, object>();

        jsonData.Add("appid", Constant.Instance.WX_APP_ID);
        jsonData.Add("secret", Constant.Instance.WX_APP_Key);
        jsonData.Add("code", code);
        jsonData.Add("grant_type", "authorization_code");
        // On success the body is mapped to WxData. A response without access_token only logs, so
        // the player stays on the login panel.
        NetworkTool.Instance().GETURL("https://api.weixin.qq.com/sns/oauth2/access_token", jsonData, delegate (string result) {
            //将result  转换对应的实体类
            WxData _wx = JsonMapper.ToObject<WxData>(result);
            Debug.Log("####### openid = " + _wx.openid);
            if (_wx.access_token != null)
            {
                BindWx(_wx);
            }
            else
            {
                Debug.Log("微信获取accesstoken 失败");
            }
        }, delegate (string error) {
            Debug.Log("微信获取accesstoken 失败");
        });
    }

    void BindWx(WxData wx)
    {
        Dictionary<string, object> jsonData = new Dictionary<string, object>();

        jsonData.Add("openid", wx.openid);
        jsonData.Add("accessToken", wx.access_token);
        // On success this stores the server token and uid, reports the event, and then releases
        // the preloaded scene.
        NetworkTool.Instance().POST<LoginResult>(HttpManager.URL_WXLOGIN, jsonData, delegate (string res, LoginResult model) {
            AppConfig.Instance.setTokenAndUid(model.token, model.uid.ToString());
            LSReportManager.Instance().Report("wx_login_success");
            GotoGameScence();
        }, delegate (string error) {
            // The error text is parsed as a JSON Response. If it parses, its message is shown as a
            // tip; a parse exception is swallowed so the log line below still runs.
            try
            {
                Response<BaseModel> _res = JsonMapper.ToObject<Response<BaseModel>>(error);
                if (_res != null)
                {
                    FindObjectOfType<TipsWindow>().ShowTips(_res.message);
                }
            }
            catch (System.Exception)
            {

            }
            Debug.Log("URL_WXLOGIN = " + error);

        });
    }

    // Runs once: Update and the login callback both call it until the scene switches.
    void GotoGameScence()
    {
        if (async.allowSceneActivation) return;
        async.allowSceneActivation = true;
        LSMutualManager.Ins.ShowSplashActivity();
    }

    IEnumerator AsyncLoading()
    {
        // allowSceneActivation is cleared right after the load starts. The Game scene then loads
        // in the background but does not activate until GotoGameScence sets the flag.
        async = SceneManager.LoadSceneAsync("Game");
        async.allowSceneActivation = false;
        yield return async;
    }

    public void UserAgreementAction()
    {
        CallingNativeMethods.Instance.OpenWebPage("https://www.chengzijianzhan.com/tetris/page/6977963320222613535/", "用户协议");
    }

    public void PrivacyPolicyAction()
    {
        CallingNativeMethods.Instance.OpenWebPage("https://www.chengzijianzhan.com/tetris/page/6977987488753401893/", "隐私政策");
    }


}
