/*
 * Shows a red-packet reward popup whose content depends on GameRoot.Instance.redType. Type 6
 * displays the cash model that GameManager already holds, and other types fetch their data from
 * the server. Claiming plays a rewarded video and then posts the claim. Closing without a claim
 * counts toward a configured limit, and reaching it shows an interstitial after which the claim is
 * also posted. A banner appears after one second and the close button after three.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RedToast : MonoBehaviour {

	public Text MoneyTxt;
	public Text MoneyToast;
	public Text WxToast;
	public Button GetBtn;

	private Button closeBtn;

	private RedShowModel showModel;

	/// <summary>
	/// Marks a close that follows a successful claim; ExitAction reads it and clears it again.
	/// </summary>
	private bool isPlayed = false;

	void Awake () {
		transform.Find ("BgImage").DOScale(new Vector3(0f,0f,0f), 0f);
		if (GameRoot.Instance.redType == 0) {
			LSReportManager.Instance().Report ("clear_reward_pop_show");
		} else if(GameRoot.Instance.redType == 1){
			LSReportManager.Instance().Report ("suprise_reward_pop_show");
		}
		GameRoot.Instance.PlayVoiceAudio (GameRoot.Instance.conf.redToastClip);
	}

	// Use this for initialization
	void Start () {
		// The button pulses between 0.9 and 1.1 scale, 1.6 seconds per cycle, and SetLoops(-1)
		// repeats this for as long as the popup exists.
		Sequence sq = DOTween.Sequence();  
		sq.Append(GetBtn.gameObject.transform.DOScale(new Vector3(0.9f,0.9f,0.9f),0));  
		sq.Append(GetBtn.gameObject.transform.DOScale(new Vector3(1.1f,1.1f,1.1f),0.8f));  
		sq.Append(GetBtn.gameObject.transform.DOScale(new Vector3(0.9f,0.9f,0.9f),0.8f));  
		//循环  
		sq.SetLoops(-1);
		transform.Find ("BgImage").DOScale(new Vector3(1f,1f,1f), 0.3f);
        closeBtn = transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            ExitAction();
        });
        closeBtn.gameObject.SetActive(false);

		if (GameRoot.Instance.redType == 6) {
			GetBtn.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/Toast/ToastRed_accept");
			// Type 6 makes no request; the texts come straight from GameManager's cashModel.
			SetupCashDataWithUI (MonoBaseMgr<GameManager>.Instance ().cashModel);
		} else {
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param ["type"] = GameRoot.Instance.redType;
			MonoBaseMgr<NetworkTool>.Instance ().GET<RedShowModel> (HttpManager.URL_RED_PKG_DATA, param, (string res, RedShowModel model) => {
				SetupDataWithUI (model);
				// For type 4, TimeRed is broadcast both when the data loads and again after a
				// claim.
				if (GameRoot.Instance.redType == 4) {
					Messenger.Broadcast (MessageEventDef.TimeRed.ToString ());
				}
			}, (string error) => {
				GameRoot.Instance.ShowNetWorkError(error);
			});			
		}

		StartCoroutine (ShowBanner ());

		StartCoroutine (ShowCloseBtn());

    }

	IEnumerator ShowBanner(){
		yield return new WaitForSeconds (1f);
		LSBannerAd.Instance.showBannerAd ((bool res) => {
			Debug.Log ("Developer callback showBannerAd = " + res);
		});
	}

    IEnumerator ShowCloseBtn()
    {
        yield return new WaitForSeconds(3f);
        closeBtn.gameObject.SetActive(true);
    }

	private void SetupCashDataWithUI(RedCashModel model){
		MoneyTxt.text = model.award;
		WxToast.text = model.wdText;
		MoneyToast.text = GameRoot.Instance.GetRedString ();
	}

    private void SetupDataWithUI(RedShowModel model){
		showModel = model;
		MoneyTxt.text = model.awardNum;
		WxToast.text = model.wdDesc;

		// Kept on GameManager so ReceiveData can send its sid, including when the claim comes
		// through the interstitial path.
		MonoBaseMgr<GameManager>.Instance().showModel = model;

		Debug.Log ("redtpye = " + GameRoot.Instance.redType);
		MoneyToast.text = GameRoot.Instance.GetRedString ();
    }

    public void PlayVideo(){
		if (GameRoot.Instance.redType == 6) {
			ExitAction ();
			return;
		} else if (GameRoot.Instance.redType == 0) {
			LSReportManager.Instance().Report ("clear_video");
			LSReportManager.Instance().Report ("clear_receive_button_click");
		} else if (GameRoot.Instance.redType == 1) {
			LSReportManager.Instance().Report ("surprise_video");
			LSReportManager.Instance().Report ("suprise_receive_button_click");
		} else if (GameRoot.Instance.redType == 4) {
			LSReportManager.Instance().Report ("duration_receive_success");
		}
		// Only a finished video (true) claims; Loom queues ReceiveData onto the main thread in
		// case the result arrives on another thread.
		LSRewardAd.Instance.showVideo (true, (bool res) => {
			if (res) {
				Loom.QueueOnMainThread ((param) => {
					ReceiveData();
				}, null);
			}
		});
    }

	public void ReceiveData(){
		LSReportManager.Instance().GameReport("video", null,1,(VideoResultModel model) =>
		{
		});

		Dictionary<string, object> param = new Dictionary<string, object> ();

		// sid is sent only once a showModel has been stored, and type 6 never stores one here.
		if (MonoBaseMgr<GameManager> .Instance().showModel != null) {
			param ["sid"] = MonoBaseMgr<GameManager> .Instance().showModel.sid;
		}
		param ["type"] = GameRoot.Instance.redType;
		// On success isPlayed is set before ExitAction runs, so this close resets the unclaimed
		// counter instead of adding to it.
		MonoBaseMgr<NetworkTool>.Instance().POST<RedCashModel>(HttpManager.URL_RED_PKG_RECEIVE, param, (string res, RedCashModel model) => {
			//播放金币动画
			isPlayed = true;
			Messenger.Broadcast(MessageEventDef.HomeInfo.ToString());
			ExitAction();
			LSCoinAnimation.Ins.PlayAnimation ();
			//红包倒计时
			if (GameRoot.Instance.redType == 4) {
				Messenger.Broadcast (MessageEventDef.TimeRed.ToString ());
			}

			GameRoot.Instance.Show<PureRedToast>("PureRedToast", (PureRedToast a) =>{
				TxtToastModel m1 = new TxtToastModel ();
				m1.content = "红包+" + model.award;
				a.ShowModel(m1);
			});
		}, (string error) => {
			GameRoot.Instance.ShowNetWorkError(error);
			});			
    }

	public void ExitAction(){

		LSBannerAd.Instance.removeBannerAd ();

		// Each close without a claim raises CloseRedCount. Once it reaches redFullCount (with a
		// limit of 3, on the third such close), an interstitial is shown, and a completed one
		// posts the claim. A limit of 0 or less turns this off, and a claimed close resets the
		// count.
		if (!isPlayed) {
			MonoBaseMgr<GameManager> .Instance().CloseRedCount++;
			int ct = MonoBaseMgr<GameManager> .Instance().gameConfigModel.waimaiConfig.redFullCount;
			if (MonoBaseMgr<GameManager> .Instance().CloseRedCount >= ct && ct > 0) {
				//广告
				LSInterstitialAd.Instance.showInterstitialAd (1, (bool res) => {
					if (res) {
						Loom.QueueOnMainThread ((param) => {
							ReceiveData ();
						}, null);
					}
				});
			}


		} else {
			MonoBaseMgr<GameManager> .Instance().CloseRedCount = 0;
			isPlayed = false;
		}

        GameRoot.Instance.Hide(gameObject);
    }

}
