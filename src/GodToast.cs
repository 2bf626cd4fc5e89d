/*
 * Runs a reward popup that pops its background in, pulses the receive button without end, fetches
 * level and cash data, and shows a banner ad after one second. The close button appears only after
 * three seconds. A successful rewarded video leads, on the main thread, to a POST claim. When the
 * claim succeeds, the popup refreshes home info, plays a coin animation, shows a toast with the
 * award and closes through ExitAction. A failure in either request shows the shared network error.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GodToast : MonoBehaviour
{
    public Text moneyTxt;
    public Text leftLevel;
    public Text rightLevel;
    public Image progressImg;
    Button closeBtn;
    public Button receiveBtn;
    void Awake()
    {
        transform.Find("BgImage").DOScale(new Vector3(0, 0, 0), 0);
    }

    void Start()
    {
        BaseMgr<LSReportManager>.Instance().Report("moneygod_guide_pop_show");
        // The zero-duration first step snaps the button to 0.9. Each loop then grows it to 1.1 and
        // shrinks it back, 0.8 seconds each way, and SetLoops(-1) repeats this forever.
        Sequence seq = DOTween.Sequence();
        var animation1 = receiveBtn.gameObject.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0f);
        seq.Append(animation1);
        var animation2 = receiveBtn.gameObject.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.8f);
        seq.Append(animation2);
        var animation3 = receiveBtn.gameObject.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.8f);
        seq.Append(animation3);
        seq.SetLoops(-1);

        transform.Find("BgImage").DOScale(new Vector3(1, 1, 1), 0.3f);
        closeBtn = transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>();
        closeBtn.onClick.AddListener(delegate ()
        {
            ExitAction();
        });
        // Hidden here and revealed by ShowCloseBtn after three seconds, so the popup cannot be
        // dismissed at once.
        closeBtn.gameObject.SetActive(false);
        StartCoroutine(ShowCloseBtn());
        RequestListData();
        StartCoroutine(ShowBanner());
    }
    private IEnumerator ShowBanner()
    {
        yield return new WaitForSeconds(1f);
        LSBannerAd.Instance.showBannerAd((res) =>
        {
            Debug.Log("Developer callback showBannerAd = " + res);
        });
    }
    public void RequestListData()
    {
        MonoBaseMgr<NetworkTool>.Instance().GET<GodCashModel>(HttpManager.URL_CAISHEN_LIST, null, (res, model) =>
         {
             SetupSubUI(model);
         }, (error) => {
             GameRoot.Instance.ShowNetWorkError(error);
         });
    }

    public void SetupSubUI(GodCashModel model)
    {
        leftLevel.text = model.caishenLevel.ToString() + "级";
        rightLevel.text = model.maxLevel.ToString() + "级";
        // fillAmount clamps to 0..1, so caishenProcess is read as a fraction, for example 0.25
        // fills a quarter of the bar.
        progressImg.fillAmount = (float)model.caishenProcess;
        // Only the first list entry is shown, and an empty list clears the amount text.
        if (model.caishenList.Count > 0)
        {
            GodCashItemModel temp = model.caishenList[0];
            moneyTxt.text = temp.cashStr+"元";
        }
        else {
            moneyTxt.text = "";
        }
    }
    IEnumerator ShowCloseBtn()
    {
        yield return new WaitForSeconds(3);
        closeBtn.gameObject.SetActive(true);
    }
    public void PlayVideoAction()
    {
        BaseMgr<LSReportManager>.Instance().Report("moneygod_guide_button_click");
        LSRewardAd.Instance.showVideo(true, (res) =>
        {
            if (res)
            {
                // The claim is queued onto the main thread because its success path updates Unity
                // objects, which must happen there.
                Loom.QueueOnMainThread((param) =>
                {
                    RequestData();
                }, null);
            }
        });
    }
    public void RequestData()
    {
        // Reports the video view before the claim is posted. Its callback does nothing.
        BaseMgr<LSReportManager>.Instance().GameReport("video", null, 1, (model) =>
        {
            
        });
        Dictionary<string, object> map = new Dictionary<string, object>();
        map["type"] = 2;
        MonoBaseMgr<NetworkTool>.Instance().POST<RedCashModel>(HttpManager.URL_RED_PKG_RECEIVE, map, (res, model) =>
        {
            Messenger.Broadcast(MessageEventDef.HomeInfo.ToString());

            BaseMgr<LSReportManager>.Instance().Report("moneygod_guide_button_video");
            LSCoinAnimation.Ins.PlayAnimation();
            GameRoot.Instance.Show<PureRedToast>("PureRedToast", (a) =>
            {
                TxtToastModel toastModel = new TxtToastModel();
                toastModel.content = "红包+" + model.award;
                a.ShowModel(toastModel);
            });
            ExitAction();
        }, (error) => {
            GameRoot.Instance.ShowNetWorkError(error);
        });
    }
    /// <summary>
    /// Every close path removes the banner and calls SetupGodShowTime before hiding.
    /// </summary>
    void ExitAction()
    {
        LSBannerAd.Instance.removeBannerAd();
        FightSubManager.Ins.SetupGodShowTime();
        GameRoot.Instance.Hide(gameObject);
    }
}
