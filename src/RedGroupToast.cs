/*
 * Runs the group red-packet popup: tapping open spins the button and plays a rewarded video, and
 * after a watched video it waits 2 s and claims the packet. A successful claim broadcasts
 * HomeInfo, destroys the popup, plays the coin animation, broadcasts TimeRed when GameRoot.redType
 * is 4, and opens PureRedToast with the award text.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RedGroupToast : MonoBehaviour
{
    public Button openBtn;
    void Awake()
    {
        transform.Find("BgImage").DOScale(new Vector3(0f, 0f, 0f), 0.0f);
        BaseMgr<LSReportManager>.Instance().Report("vxgroup_page_show");
    }

    void Start()
    {
        transform.Find("BgImage").DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.3f);
        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(() =>  {
            GameRoot.Instance.Hide(this.gameObject);
        });
    }

    public void OpenRedAction()
    {
        BaseMgr<LSReportManager>.Instance().Report("vxgroup_open_button_video");
        BaseMgr<LSReportManager>.Instance().Report("vxgroup_redpacketopen_click");
        // The button is disabled while the spin runs; RequestData enables it again 2 s after a
        // watched video, and a video closed early enables it at once.
        openBtn.enabled = false;
        Vector3 toValue = new Vector3(0, 360, 0);
        // Two loops of a 1 s turn about the Y axis make the spin last 2 s.
        openBtn.transform.DOLocalRotate(toValue, 1f, RotateMode.FastBeyond360).SetLoops(2).SetEase(Ease.Linear);
        LSRewardAd.Instance.showVideo(true,(bool res)=>{
         if (res) {
                // Both branches go through Loom.QueueOnMainThread, so the coroutine and the button
                // change run on the main thread.
                Loom.QueueOnMainThread((param) =>
                {
                    StartCoroutine(RequestData());
                }, null);
            } else {
                Loom.QueueOnMainThread((param) => { openBtn.enabled = true; }, null);
            }
        });
    }

    IEnumerator RequestData()
    {
        yield return new WaitForSeconds(2f);
        ReceiveData();
        // The button is enabled again right after the claim is sent, not when the reply arrives.
        openBtn.enabled = true;
    }

    public void ReceiveData()
    {
        BaseMgr<LSReportManager>.Instance().GameReport("video", null, 1, (VideoResultModel model)=>{
        });
        Dictionary<string, object> paramter = new Dictionary<string, object>();
        paramter["type"] = 3;
        MonoBaseMgr<NetworkTool>.Instance().POST<RedCashModel>(HttpManager.URL_RED_PKG_RECEIVE, paramter, (string res, RedCashModel model)=>{
            Messenger.Broadcast(MessageEventDef.HomeInfo.ToString());
            // Destroy takes effect at the end of the frame, so the rest of this callback still
            // runs after ExitAction.
            ExitAction();
            LSCoinAnimation.Ins.PlayAnimation();
            if (GameRoot.Instance.redType == 4) {
                Messenger.Broadcast(MessageEventDef.TimeRed.ToString());
            }
            GameRoot.Instance.Show<PureRedToast>("PureRedToast", (PureRedToast a)=>{
                TxtToastModel m = new TxtToastModel();
                m.content = "红包+" + model.award;
                a.ShowModel(m);
            });
        }, (string error)=>{
            GameRoot.Instance.ShowNetWorkError(error);
        });
    }

    void ExitAction()
    {
        Destroy(this.gameObject);
    }
}
