/*
 * Flies the flyHeart object around the screen and trades a rewarded video for a red-packet payout.
 * Once the launch state is set, Start begins a looping path that starts at points[5] and runs
 * through points 0 to 4, so the list needs at least six entries. FlyHeaderAction also runs on the
 * GuideFinished message that GuideCanvas broadcasts. It shows a rewarded video, and a rewarded
 * close leads to RequestData, which claims the packet and brings the heart back after one second.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 广告飞出来的红包根节点
/// </summary>
public class FlyRoot : MonoBehaviour
{
    public GameObject flyHeart;
    SkeletonGraphic skg;
    private void Start()
    { 
        skg = flyHeart.GetComponent<SkeletonGraphic>();
        skg.timeScale = 1;
        FLyHeartAction();
        Messenger.AddListener(MessageEventDef.GuideFinished.ToString(), FlyHeaderAction);
    }

    //红心飞出来
    private void FLyHeartAction()
    {
        if (!MonoBaseMgr<GameManager>.Instance().GetFirstLaunchState())
            return;
        StartCoroutine(PlayFlyAnimation());
    }


    private IEnumerator PlayFlyAnimation()
    {
        yield return new WaitForSeconds(1);
        BaseMgr<LSReportManager>.Instance().Report("flyheart_show");
        flyHeart.SetActive(true);
        flyHeart.GetComponent<RectTransform>().position = points[5].position;
        Tweener t1 = flyHeart.transform.DOMove(points[0].position, 3).SetEase(Ease.Linear);
        Tweener t2 = flyHeart.transform.DOMove(points[1].position, 3).SetEase(Ease.Linear);
        Tweener t3 = flyHeart.transform.DOMove(points[2].position, 3).SetEase(Ease.Linear);
        Tweener t4 = flyHeart.transform.DOMove(points[3].position, 3).SetEase(Ease.Linear);
        Tweener t5 = flyHeart.transform.DOMove(points[4].position, 3).SetEase(Ease.Linear);
        Sequence s = DOTween.Sequence();
        s.Append(t1);
        s.Append(t2);
        s.Append(t3);
        s.Append(t4);
        s.Append(t5);
        // Five 3-second legs make a 15-second lap, and SetLoops(-1) repeats it without end. The
        // delay passed below is a whole number from 60 to 119 seconds, since int Random.Range
        // excludes 120.
        s.SetLoops(-1).SetEase(Ease.Linear);
        //下一次外出的时间点
        s.SetDelay(UnityEngine.Random.Range(60, 120));
    }

    public void FlyHeaderAction()
    {
        BaseMgr<LSReportManager>.Instance().Report("flyheart_click");
        LSRewardAd.Instance.showVideo(true, res => {
            // A video closed without the reward gives false, so nothing is claimed. The claim is
            // queued through Loom so it runs on Unity's main thread.
            if (res)
            {
                //回调到主线程
                Loom.QueueOnMainThread((param) => {
                    RequestData();
                }, null);
            }
        });
    }

    //请求飞虫红包数据
    public void RequestData()
    {
        flyHeart.gameObject.SetActive(false);
        BaseMgr<LSReportManager>.Instance().Report("flyheart_video");
        BaseMgr<LSReportManager>.Instance().GameReport("video", null, 1, (model) => { });
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["type"] = 3;
        MonoBaseMgr<NetworkTool>.Instance().POST<RedCashModel>(HttpManager.URL_RED_PKG_RECEIVE, dic, (res, model) => {
            //更新一次红包数据
            Messenger.Broadcast(MessageEventDef.HomeInfo.ToString());
            //添加一次动画，收红包 添加红包+
            LSCoinAnimation.Ins.PlayAnimation();
            GameRoot.Instance.Show<PureRedToast>("PureRedToast", (a) => {
                TxtToastModel m = new TxtToastModel();
                m.content = "红包+" + model.award;
                a.ShowModel(m);
            });
            StartCoroutine(ShowFly());
        }, error => {
            GameRoot.Instance.ShowNetWorkError(error);
            StartCoroutine(ShowFly());
        });
    }

    /// <summary>
    /// Waits one second, then shows the heart again at points[5]. Both the success and error
    /// replies start it, and the looping sequence is not touched here.
    /// </summary>
    IEnumerator ShowFly()
    {
        yield return new WaitForSeconds(1);
        flyHeart.gameObject.SetActive(true);
        flyHeart.GetComponent<RectTransform>().position = points[5].position;
    }


    void Update()
    {
        
    }

    public List<Transform> points = new List<Transform>();

}
