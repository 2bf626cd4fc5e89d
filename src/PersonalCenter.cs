/*
 * Drives the settings panel: it pops in, shows the player's avatar, nickname, id and the group and
 * public-account labels, and turns taps into clipboard copies, web pages, toggles and logout.
 * Profile and config values are read from the GameManager singleton each time they are used,
 * except homeInfo, which Start caches for the copy button. The three document buttons open a URL
 * from the app config, or call MainCanvas.Ins.RequestAgreement while that config is null. Each
 * toggle writes its flag and swaps the button between person_open and person_close in one step.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PersonalCenter : MonoBehaviour
{
    public Image iconImg;
    public Text userNameTxt;
    public Text userIdTxt;
    public Text qqTxt;
    public Text gzhTxt;

    public Button musicBtn;
    public Button shakeBtn;

    public GameObject inviteItem;
    public GameObject checkUpdateItem;

    private AsyncOperation async;

    HomeInfo homeInfo;
    void Awake()
    {
        // Awake runs before Start, so a zero-length tween starts the background at zero scale and
        // Start's 0.3 s tween then grows it to full size.
        transform.Find("BgImage").DOScale(new Vector3(0f, 0f, 0f), 0.0f);
        BaseMgr<LSReportManager>.Instance().Report("setup_page_show");
    }

    void Start()
    {
        // In pure mode the invite and check-update rows are hidden before the panel grows in.
        if (MonoBaseMgr<GameManager>.Instance().isPure)
        {
            inviteItem.SetActive(false);
            checkUpdateItem.SetActive(false);
        }
        transform.Find("BgImage").DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.3f);
        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(() =>  {
            GameRoot.Instance.Hide(this.gameObject);
        });

        if (MonoBaseMgr<GameManager>.Instance().homeInfo != null)
        {
            homeInfo = MonoBaseMgr<GameManager>.Instance().homeInfo;
            AsyncImageDownload.Instance.SetAsyncImage(homeInfo.headimgurl, this.iconImg);
            userNameTxt.text = homeInfo.nickname;
            userIdTxt.text = "id：" + homeInfo.uid.ToString();
        }
        // The app config may not have come yet; the texts then show no number.
        qqTxt.text = "官方qq群：" + MonoBaseMgr<GameManager>.Instance().appConfigModel?.qq;
        gzhTxt.text = "微信搜索：" + MonoBaseMgr<GameManager>.Instance().appConfigModel?.wxgzh;
        // Both toggles show person_open when the stored switch is on and person_close when it is
        // off, so each sprite matches GameManager's flag when the panel opens.
        if (MonoBaseMgr<GameManager>.Instance().GetMusicSwitch())
        {
            musicBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/person_open");
        }
        else
        {
            musicBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/person_close");
        }

        if (MonoBaseMgr<GameManager>.Instance().GetShakeSwitch())
        {
            shakeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/person_open");
        }
        else
        {
            shakeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/person_close");
        }
    }

    /// <summary>
    /// This relies on Start having found a non-null homeInfo. Otherwise nothing is copied.
    /// </summary>
    public void CopyBtnAction(){
        if (homeInfo == null) return;
        GUIUtility.systemCopyBuffer = homeInfo.uid.ToString()??"";
        UnityEngine.Debug.Log("systemCopyBuffer = " + GUIUtility.systemCopyBuffer);
        GameRoot.Instance.ShowToast("复制成功");
    }

    public void InviteFirendAction(){
        GameRoot.Instance.ShowUI("HelpGetMoney");
    }

    public void ContactUsAction()
    {
        // A null qq value is replaced by an empty string, so the toast still appears when there is
        // nothing to copy.
        GUIUtility.systemCopyBuffer = MonoBaseMgr<GameManager>.Instance().appConfigModel.qq??"";
        UnityEngine.Debug.Log("systemCopyBuffer = " + GUIUtility.systemCopyBuffer);
        GameRoot.Instance.ShowToast("QQ复制成功");
        BaseMgr<LSReportManager>.Instance().Report("setup_copyqq_click");
    }

    /// <summary>
    /// 微信公众号
    /// </summary>
    public void WXGzhAction()
    {
        GUIUtility.systemCopyBuffer = MonoBaseMgr<GameManager>.Instance().appConfigModel.wxgzh??"";
        UnityEngine.Debug.Log("systemCopyBuffer = " + GUIUtility.systemCopyBuffer);
        GameRoot.Instance.ShowToast("公众号复制成功");
        BaseMgr<LSReportManager>.Instance().Report("setup_copyvx_click");
    }

    /// <summary>
    /// Shows a fixed latest-version toast; no request is made.
    /// </summary>
    public void CheckTheUpdate()
    {
        GameRoot.Instance.ShowToast("当前是最新版本！");
    }

    /// <summary>
    /// With config loaded, the privacy URL opens in a native web page titled with the given text;
    /// UserAgreement and AboutUs follow the same rule with the agreement and our URLs.
    /// </summary>
    public void PrivacyPolicy()
    {
        if (MonoBaseMgr<GameManager>.Instance().appConfigModel != null) {
            CallingNativeMethods.Instance.OpenWebPage(MonoBaseMgr<GameManager>.Instance().appConfigModel.privacy, "隐私政策");
        }else{
            MainCanvas.Ins.RequestAgreement();
        }
    }

    public void UserAgreement()
    {
        if (MonoBaseMgr<GameManager>.Instance().appConfigModel != null) {
            CallingNativeMethods.Instance.OpenWebPage(MonoBaseMgr<GameManager>.Instance().appConfigModel.agreement, "用户协议");
        }else{
            MainCanvas.Ins.RequestAgreement();
        }
    }

    public void AboutUs()
    {
        if (MonoBaseMgr<GameManager>.Instance().appConfigModel != null) {
            CallingNativeMethods.Instance.OpenWebPage(MonoBaseMgr<GameManager>.Instance().appConfigModel.our, "关于我们");
        }else{
            MainCanvas.Ins.RequestAgreement();
        }
    }

    /// <summary>
    /// The current flag picks the branch: on becomes off with SetMusicSwitch(-1) and person_close,
    /// and off becomes on with SetMusicSwitch(1) and person_open. PlayFightBG runs after either
    /// branch, so it sees the flag already updated.
    /// </summary>
    public void MusicSwitch()
    {
        if (MonoBaseMgr<GameManager>.Instance().GetMusicSwitch())
        {
            musicBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/person_close");
            MonoBaseMgr<GameManager>.Instance().SetMusicSwitch(-1);
        }else{
            musicBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/person_open");
            MonoBaseMgr<GameManager>.Instance().SetMusicSwitch(1);
        }

        GameRoot.Instance.PlayFightBG();
    }

    /// <summary>
    /// Uses the same -1 and 1 values as MusicSwitch but starts no playback.
    /// </summary>
    public void ShakeSwitch()
    {
        if (MonoBaseMgr<GameManager>.Instance().GetShakeSwitch())
        {
            shakeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/person_close");
            MonoBaseMgr<GameManager>.Instance().SetShakeSwitch(-1);
        }else{
            shakeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/person_open");
            MonoBaseMgr<GameManager>.Instance().SetShakeSwitch(1);
        }
    }

    /// <summary>
    /// The account is reset before the panel hides, and then a coroutine on this component loads
    /// the Launching scene asynchronously.
    /// </summary>
    public void ExitAction()
    {
        MonoBaseMgr<GameManager>.Instance().ResetAcount();
        GameRoot.Instance.Hide(this.gameObject);
        StartCoroutine(AsyncLoading());
    }

    /// <summary>
    /// With allowSceneActivation true the scene becomes active as soon as loading ends; yielding
    /// the AsyncOperation makes the coroutine wait until that point.
    /// </summary>
    IEnumerator AsyncLoading()
    {
        async = SceneManager.LoadSceneAsync("Launching");  //异步加载指定场景
        async.allowSceneActivation = true;
        yield return async;
    }
}
