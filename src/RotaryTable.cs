/*
 * Runs the lottery wheel. The button requests a result from the server, and the main image spins
 * to the sector given by the result's id. When the spin stops, a toast announces the prize, other
 * panels are told to refresh and the wheel destroys itself. Closing the toast reopens the
 * withdrawal panel.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RotaryTable : MonoBehaviour {

	public Image sunImg;
	public Image mainImg;
	public Image arrowImg;
	public Image tigImg;




    public Button rotaryBtn;

	public string sessionId;

	private List<RedLotteryListModel> dataArray;

	/// <summary>
	/// True while no spin is running; BeginRotation ignores calls until the current spin completes.
	/// </summary>
	private bool _isPause = true;
	private int _cyclesNum = 6;//旋转圈数
	private float _duration = 6;//旋转时间
	/// <summary>
	/// Degrees per sector; a result id counts sectors from the start angle.
	/// </summary>
	private int _sampleDegree = 45;//单元扇形区度数



	void Awake () {
		transform.Find ("BgImage").DOScale(new Vector3(0f,0f,0f), 0f);
		Debug.Log ("awake sessionId = " + sessionId);
		LSReportManager.Instance().Report ("turntable_pop_show");
	}

	// Use this for initialization
	void Start () {
		Debug.Log ("start sessionId = " + sessionId);
		transform.Find ("BgImage").DOScale(new Vector3(1f,1f,1f), 0.3f);

		Vector3 sunEulerAngle = new Vector3 (0f, 0f, -360f);
		// The background sun turns a full circle every 8 seconds, at constant speed and without
		// end.
		sunImg.transform.DOLocalRotate (sunEulerAngle, 8f, RotateMode.FastBeyond360).SetLoops (-1, LoopType.Restart).SetEase(Ease.Linear);
		RequestListData ();
	}

	//拉取列表数据
	private void RequestListData(){
		MonoBaseMgr<NetworkTool>.Instance().GET<List<RedLotteryListModel>>(HttpManager.URL_LOTTERY_LIST, null, (string res, List<RedLotteryListModel> list) => {
			dataArray = list;
		},(string error) => {
			Debug.Log (error);	
		});
	}


	public void ClickVideo(){
		LSReportManager.Instance().Report ("turntable_button_click");
		// One spin per wheel: the button stays off unless the request fails.
		rotaryBtn.enabled = false;
		RequestData ();
	}

	private void RequestData(){
		LSReportManager.Instance().GameReport("video", null,1,(VideoResultModel model) =>
		{
		});

		MonoBaseMgr<NetworkTool>.Instance().POST<RedLotteryResultModel>(HttpManager.URL_LOTTERY_RESULT, null, (string res, RedLotteryResultModel model) => {
			BeginRotation(model);
		},(string error) => {
			Debug.Log (error);	
			GameRoot.Instance.ShowNetWorkError(error);
			rotaryBtn.enabled = true;
		});
	}

	public void BeginRotation(RedLotteryResultModel model){  
		if (_isPause) {
			_isPause = false;
			int totalDegree = 0;

			int random = model.id;
			// Six full turns plus the target sector: id 3 gives 6*360 + 3*45 = 2295 degrees,
			// ending 135 degrees past the start.
			totalDegree = _cyclesNum * 360 + random * _sampleDegree;  
			Debug.Log("本次旋转的度数： " +totalDegree+ "本次随机的结果： "+random);  
			// Snaps back to zero first so every spin starts from the same angle and the sector
			// offset lands where expected.
			mainImg.transform.DORotate (new Vector3(0,0,0), 0, RotateMode.Fast);
			mainImg.transform.DORotate (new Vector3(0,0,totalDegree), _duration, RotateMode.FastBeyond360).SetEase(Ease.OutQuad).OnComplete(() => {
				_isPause = true;
				RotationCompleted(model);
			});
		
		}  

	}  

	private void RotationCompleted(RedLotteryResultModel model){
		string title = "";
		// Types other than 1 to 4 leave the title empty.
		switch (model.type) {
		case 1:
			title = "提现机会";
			break;
		case 2:
			title = "现金奖励";
			break;
		case 3:
			title = "获得菜谱";
			break;
		case 4:
			title = "获得话费";
			break;
		}
		// The broadcasts, the coin animation and ExitAction run in this same callback right after
		// ShowModel; only the reopening of RedPacket waits for the toast's own callback.
		GameRoot.Instance.Show<TxtToast>("TxtToast", (TxtToast res) => {
			TxtToastModel m1 = new TxtToastModel ();
			m1.title = title;
			m1.content = "恭喜获得" + model.cashStr + model.unit;
			m1.type = 0;
			m1.btnTxt = "开心收下";
			res.ShowModel(m1, (bool d) => {
                GameRoot.Instance.Show<RedPacket>("RedPacket", (RedPacket a) =>
                {
                    a.isHand = true;
                });
			});
			Messenger.Broadcast(MessageEventDef.HomeInfo.ToString());
			Messenger.Broadcast (MessageEventDef.RedPacket.ToString ());
			LSCoinAnimation.Ins.PlayAnimation ();
			ExitAction();
		});
	}

	public void ExitAction(){
		// Destroys the wheel, while the other panels here leave through GameRoot.Instance.Hide.
		Destroy (gameObject);
	}

}
