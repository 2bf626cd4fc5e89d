/*
 * Runs the pass-level red-packet pop-up. On opening it scales in, plays two voice clips two
 * seconds apart, fetches the base award with the current redType and fills the texts. An arrow
 * loops across five points, and its position sets the claim multiplier. PlayVideo and a forced
 * video in ExitAction both end in ReceiveData, which claims the multiplied award using the mulSid
 * stored from the first request. The close button appears after three seconds. ExitAction counts
 * closes without a claim in GameManager and forces a video once that count reaches the configured
 * passRewardCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LevelRedToast : MonoBehaviour
{
    public Text MoneyTxt;
    public Text MoneyToast;
	public Text WxToast;

	public GameObject RateArrow;
	public List<Transform> points = new List<Transform>();
	public Text RateTxt;

    public Text LossTxt;

	/// <summary>
	/// Built once in setupAnim and set to loop without end; holds the eight arrow moves.
	/// </summary>
	Sequence sequence;

	/// <summary>
	/// Set only after a multiplied claim succeeds; ExitAction reads it to choose between counting
	/// this close and resetting the counter, then clears it.
	/// </summary>
	bool isPlayed;//是否看过视频

    private void Awake()
    {

        // Collapses the panel at once so Start can grow it from zero to full size over 0.3 s.
        transform.Find("BgImage").DOScale(new Vector3(0, 0, 0), 0);
		BaseMgr<LSReportManager>.Instance().Report("pass_reward_pop_show");

		GameRoot.Instance.PlayVoiceAudio(GameRoot.Instance.conf.passToastOneClip);
        StartCoroutine(NextClip());
    }
    /// <summary>
    /// Starts at 2 and is overwritten by SetRate each time the arrow reaches a point, so the value
    /// quoted is whichever point the arrow last reached; PlayVideo claims the one it quoted.
    /// </summary>
    private int mul = 2;//领取倍数

    IEnumerator NextClip()
    {
        yield return new WaitForSeconds(2);
        GameRoot.Instance.PlayVoiceAudio(GameRoot.Instance.conf.passToastTwoClip);
    }

    Button closeBtn;
    // Start is called before the first frame update
    void Start()
    {
        transform.Find("BgImage").DOScale(new Vector3(1, 1, 1), 0.3f);
        closeBtn = transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>();
        closeBtn.onClick.AddListener(delegate ()
        {
            ExitAction();
        });
        // Hidden here and shown by ShowCloseBtn three seconds later, so the pop-up can't be
        // dismissed at once.
        closeBtn.gameObject.SetActive(false);
        StartCoroutine(setupAnim());

        Debug.Log("过关红包");
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["type"] = GameRoot.Instance.redType;
        // The model of an earlier pop-up is dropped, so a video claim before this one returns
        // goes out without a mulSid.
        MonoBaseMgr<GameManager>.Instance().cashModel = null;
        // The award text and the mulSid that ReceiveData later sends come from this response; on
        // error only the network error is shown and no model is stored.
        MonoBaseMgr<NetworkTool>.Instance().POST<RedCashModel>(HttpManager.URL_RED_PKG_RECEIVE, dic, delegate (string res, RedCashModel model)
        {
            SetupDataWithUI(model);
        }, delegate (string error)
        {
            GameRoot.Instance.ShowNetWorkError(error);
        });
        StartCoroutine(ShowBanner());
        StartCoroutine(ShowCloseBtn());
    }

    IEnumerator ShowBanner()
    {
        yield return new WaitForSeconds(1);
        LSBannerAd.Instance.showBannerAd(delegate (bool res)
        {
            Debug.Log("Developer callback showBannerAd = " + res);
        });
    }
    IEnumerator ShowCloseBtn()
    {
        yield return new WaitForSeconds(3);
        closeBtn.gameObject.SetActive(true);
    }




    /// <summary>
    /// 视频奖励
    /// </summary>
    public void PlayVideo()
    {
		BaseMgr<LSReportManager>.Instance().Report("pass_double_button_click");

		// The toast quotes mul as it is at the click, and that multiplier is claimed, though the
		// arrow keeps moving while the video plays.
		int promised = mul;
		LSMutualManager.Ins.Toast("观看完整视频后将" + mul + "倍领取");
        LSRewardAd.Instance.showVideo(false, delegate (bool res)
        {
            if (res)
            {
                // The UI and network work of a completed view runs through Loom.QueueOnMainThread;
                // a view that isn't completed claims nothing.
                Loom.QueueOnMainThread((param) =>
                {
                    mul = promised;
                    ReceiveData();
                }, null);
            }
        });
	}
    /// <summary>
    /// Claims the multiplied award by sending mul and, when a base award was fetched, its mulSid.
    /// On success it marks the claim as played, sets redType to 6, stores the new model, shows the
    /// award toast and closes through ExitAction, which then resets the close counter.
    /// </summary>
    private void ReceiveData()
    {
		BaseMgr<LSReportManager>.Instance().Report("pass_reward_pop_video");
		// The report callback is empty, so the claim request doesn't wait on it.
		BaseMgr<LSReportManager>.Instance().GameReport("video", null, 1, delegate(VideoResultModel model)
        {

        });
		Dictionary<string, object> dic = new Dictionary<string, object>();
		if (MonoBaseMgr<GameManager>.Instance().cashModel != null)
		{
			dic["mulSid"] = MonoBaseMgr<GameManager>.Instance().cashModel.mulSid;
		}
		dic["mul"] = mul;
		MonoBaseMgr<NetworkTool>.Instance().POST<RedCashModel>(HttpManager.URL_RED_PKG_MUL, dic, delegate (string res, RedCashModel model)
		{
			isPlayed = true;
			Messenger.Broadcast(MessageEventDef.HomeInfo.ToString());
			LSCoinAnimation.Ins.PlayAnimation();
			GameRoot.Instance.redType = 6;
			MonoBaseMgr<GameManager>.Instance().cashModel = model;
			GameRoot.Instance.Show<PureRedToast>("PureRedToast", delegate (PureRedToast a)
			{
				TxtToastModel m = new TxtToastModel();
				m.content = "红包+" + model.award;
				a.ShowModel(m);
			});

			ExitAction();
		}, delegate (string error)
		{
			GameRoot.Instance.ShowNetWorkError(error);
		});
	}
    private void SetupDataWithUI(RedCashModel model)
    {
        // Stored so ReceiveData can send its mulSid.
        MonoBaseMgr<GameManager>.Instance().cashModel = model;
		Messenger.Broadcast(MessageEventDef.HomeInfo.ToString());

		BaseMgr<LSReportManager>.Instance().Report("pass_direct_button_click");

		MoneyTxt.text = model.award;
		WxToast.text = model.wdText;
		MoneyToast.text = GameRoot.Instance.GetRedString();

    }

	IEnumerator setupAnim()
	{
        yield return new WaitForSeconds(0.5f);
		float dur = 0.4f;
		// Needs at least five points (indices 0 to 4). The arrow runs 0→1→2→3→4 and back to 0 in
		// eight moves of 0.4 s, one loop every 3.2 s. The end of each move sets the rate for that
		// point: 3, 4, 5, 5, 4, 3, 2, 2.
		RateArrow.transform.position = points[0].position;
		sequence = DOTween.Sequence();
		Tween tween1 = RateArrow.transform.DOMove(points[1].position, dur).SetEase(Ease.Linear);
		tween1.OnComplete(delegate ()
		{
			SetRate(3);
		});
		sequence.Append(tween1);


		Tween tween2 = RateArrow.transform.DOMove(points[2].position, dur).SetEase(Ease.Linear);
		tween2.OnComplete(delegate ()
		{
			SetRate(4);
		});
		sequence.Append(tween2);

		Tween tween3 = RateArrow.transform.DOMove(points[3].position, dur).SetEase(Ease.Linear);
		tween3.OnComplete(delegate ()
		{
			SetRate(5);
		});
		sequence.Append(tween3);

		Tween tween4 = RateArrow.transform.DOMove(points[4].position, dur).SetEase(Ease.Linear);
		tween4.OnComplete(delegate ()
		{
			SetRate(5);
		});
		sequence.Append(tween4);

		Tween tween5 = RateArrow.transform.DOMove(points[3].position, dur).SetEase(Ease.Linear);
		tween5.OnComplete(delegate ()
		{
			SetRate(4);
		});
		sequence.Append(tween5);

		Tween tween6 = RateArrow.transform.DOMove(points[2].position, dur).SetEase(Ease.Linear);
		tween6.OnComplete(delegate ()
		{
			SetRate(3);
		});
		sequence.Append(tween6);

		Tween tween7 = RateArrow.transform.DOMove(points[1].position, dur).SetEase(Ease.Linear);
		tween7.OnComplete(delegate ()
		{
			SetRate(2);
		});
		sequence.Append(tween7);

		Tween tween8 = RateArrow.transform.DOMove(points[0].position, dur).SetEase(Ease.Linear);
		tween8.OnComplete(delegate ()
		{
			SetRate(2);
		});
		sequence.Append(tween8);

		// -1 repeats the sequence forever; it keeps running while a video plays.
		sequence.SetLoops(-1);
	}

	private void SetRate(int rate)
	{
		// mul always matches the displayed rate, so the value shown is the one PlayVideo captures.
		mul = rate;
		// Rates outside 2–5 keep this default colour, the same as rate 2.
		string colorString = "<color=#F5B600>" + rate + "倍</color>";
        switch (rate)
        {
            case 2:
                colorString = "<color=#F5B600>" + rate + "倍</color>";
                break;
            case 3:
                colorString = "<color=#F65E02>" + rate + "倍</color>";
                break;
            case 4:
                colorString = "<color=#BB0F20>" + rate + "倍</color>";
                break;
            case 5:
                colorString = "<color=#1BC191>" + rate + "倍</color>";
                break;
        }
		RateTxt.text = colorString;
	}

	/// <summary>
	/// 关闭页面
	/// </summary>
	public void ExitAction()
    {
        GameRoot.Instance.luckLevelToast = false;
		LSBannerAd.Instance.removeBannerAd();
		Messenger.Broadcast(MessageEventDef.PassLevelReload.ToString());

        // Without a claim, the close counter goes up by one. For example, with passRewardCount 3,
        // the third unclaimed close in a row shows a video and, if it is watched, claims with
        // whatever mul the arrow last set. After a claim, the flag and the counter return to zero
        // instead.
        if (!isPlayed)
        {
            MonoBaseMgr<GameManager>.Instance().CloseRedLevelCount = MonoBaseMgr<GameManager>.Instance().CloseRedLevelCount + 1;

            int count = MonoBaseMgr<GameManager>.Instance().gameConfigModel.waimaiConfig.passRewardCount;

            if (MonoBaseMgr<GameManager>.Instance().CloseRedLevelCount >= count)
            {
                // Passes true where PlayVideo passes false. If this video isn't completed, the
                // counter stays at or above the limit, so the next unclaimed close shows a video
                // again.
                LSRewardAd.Instance.showVideo(true, delegate (bool res)
                {
                    if (res)
                    {
                        Loom.QueueOnMainThread((param) =>
                        {
                            ReceiveData();
                        }, null);
                    }
                });
            }
        }
        else
        {
            isPlayed = false;
            MonoBaseMgr<GameManager>.Instance().CloseRedLevelCount = 0;
        }


        // Hidden right away; the forced video's claim runs ReceiveData later, from the ad
        // callback.
        GameRoot.Instance.Hide(gameObject);
    }
}
