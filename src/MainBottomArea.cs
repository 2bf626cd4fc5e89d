/*
 * Drives the home screen's bottom bar. A GET sets a time-red-packet countdown that Update lowers
 * once a second. After a random delay, a random badge appears on the WeChat red-packet icon. Icon
 * clicks open their pop-ups, each with a report. When the countdown is at or below zero, TimeAward
 * claims the packet with redType 4, and a successful claim fetches the next countdown. The TimeRed
 * message also triggers a fresh fetch; its listener is removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using LitJson;

public class MainBottomArea : MonoBehaviour
{
    public GameObject RedPackage;
	public Text timeText;

	public GameObject badageObj;
	public Text badgeText;

    private int countDownSecond;



    // Start is called before the first frame update
    void Start()
    {
		

		RequestTimeRed();
		Messenger.AddListener(MessageEventDef.TimeRed.ToString(), RequestTimeRed);

		badageObj.SetActive(false);
		StartCoroutine(ShowBadge());

	}

	void OnDestroy()
	{
		Messenger.RemoveListener(MessageEventDef.TimeRed.ToString(), RequestTimeRed);
	}

    public void RequestTimeRed()
    {
		MonoBaseMgr<NetworkTool>.Instance().GET<RedTimeModel>(HttpManager.URL_TIME_RED, null, delegate (string res, RedTimeModel model)
		{
			// The error callback is empty, so on failure the countdown keeps its last value.
			SetupSubUI(model);
		}, delegate (string error)
		{
		});
	}

    IEnumerator ShowBadge()
    {
		// Int Range excludes its upper bound, so the delay is 60 to 119 seconds and the badge
		// number is 6 to 32.
		yield return new WaitForSeconds(UnityEngine.Random.Range(60, 120));
		badageObj.SetActive(true);
		badgeText.text = UnityEngine.Random.Range(6, 33).ToString();
    }

	private void SetupSubUI(RedTimeModel model)
	{
        countDownSecond = model.countDownSecond;
	}
    private float timer;
    private void Update()
    {

        // Minutes and seconds are taken before the decrement, so the text shows the value current
        // when the second elapsed; for example, 125 shows "02:05" and leaves 124.
        int min = countDownSecond / 60;
        float sec = countDownSecond % 60;
        timer = timer + Time.deltaTime;
        if (timer >= 1)
        {
            // Reset to zero rather than reduced by one, so any fraction past a second is dropped
            // and the countdown runs slightly slow.
            timer = 0;
            countDownSecond--;
            // "{00:00}" is argument 0 with format "00", giving two digits.
            timeText.text = string.Format("{00:00}", min) + ":" + string.Format("{00:00}", sec);


            // Integer division and % truncate toward zero, so once the count passes zero both
            // parts stay at or below zero and "可领取" remains until a new countdown arrives.
            if (min <= 0 && sec <= 0)
            {
                timeText.text = "可领取";
            }
        }
    }
	public void ReceiveCoupon()
	{
		GameRoot.Instance.PlayClickBG();
		BaseMgr<LSReportManager>.Instance().Report("waimaicoupon_icon_click");
		GameRoot.Instance.ShowUI("WMToast");
	}

	//微信红包
	public void WxRedPacket()
	{
		GameRoot.Instance.PlayClickBG();
		BaseMgr<LSReportManager>.Instance().Report("vxgroup_icon_click");

		GameRoot.Instance.Show<RedGroupCenter>("RedGroupCenter", delegate (RedGroupCenter res)
		{
			res.CallBackAction(delegate()
			{
				// The badge returns after another random delay once RedGroupCenter calls back.
				StartCoroutine(ShowBadge());
			});
		});
		badageObj.SetActive(false);
	}

	//好友助力
	public void FriendHelp()
	{
		GameRoot.Instance.PlayClickBG();
		BaseMgr<LSReportManager>.Instance().Report("invitation_icon_click");

		GameRoot.Instance.ShowUI("HelpGetMoney");

	}

	//任务中心
	public void TaskDaily()
	{
		GameRoot.Instance.PlayClickBG();
		BaseMgr<LSReportManager>.Instance().Report("dailytasks_icon_click");
		GameRoot.Instance.ShowUI("TaskDaily");
	}

	//时间红包
	public void TimeAward()
	{
		GameRoot.Instance.PlayClickBG();
		BaseMgr<LSReportManager>.Instance().Report("duration_icon_click");

		if (countDownSecond <= 0)
        {
            GameRoot.Instance.redType = 4;
            ReceiveData();
		}
        else
        {
			GameRoot.Instance.ShowToast("倒计时未结束");
		}
	}

    public void ReceiveData()
    {
        BaseMgr<LSReportManager>.Instance().GameReport("video", null, 1, delegate(VideoResultModel model)
        {

        });
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // Sends sid only when GameManager holds a showModel.
        if (MonoBaseMgr<GameManager>.Instance().showModel != null)
        {
            dic["sid"] = MonoBaseMgr<GameManager>.Instance().showModel.sid;
        }
        dic["type"] = GameRoot.Instance.redType;
        MonoBaseMgr<NetworkTool>.Instance().POST<RedCashModel>(HttpManager.URL_RED_PKG_RECEIVE, dic, delegate (string res, RedCashModel model)
        {
            Messenger.Broadcast(MessageEventDef.HomeInfo.ToString());
			LSCoinAnimation.Ins.PlayAnimation();
			// Fetches the next countdown after a successful claim.
			RequestTimeRed();
            GameRoot.Instance.Show<PureRedToast>("PureRedToast", delegate (PureRedToast a)
            {
                TxtToastModel m = new TxtToastModel();
                m.content = "红包+" + model.award;
                a.ShowModel(m);
            });
        }, delegate (string error)
        {
            GameRoot.Instance.ShowNetWorkError(error);
        });
    }
}
