/*
 * Drives the withdrawal panel. On start it fetches two lists. The first is a lottery list: its
 * first entry fills the progress bar, and its second entry, if it has time left, shows a timed
 * cash offer. The second is a balance config whose amounts become selectable rows. Tapping a row
 * makes it the single selection, and the cash button checks that amount with the server before
 * posting the withdrawal. Update counts the offer down once a second until the offer hides itself,
 * and the panel reloads whenever the RedPacket message is broadcast while it exists.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class RedPacket : MonoBehaviour {

	public RedPacket_item redPacket_item;

	public RedPacketModel model;

	/// <summary>
	/// Clones made by SetupSubUI, in the same order as model.list, so RedItemAction can reach a row
	/// by the index of its model.
	/// </summary>
	List<RedPacket_item> allItems = new List<RedPacket_item> ();

	/// <summary>
	/// The amount last tapped; while it is null, CheckCashBtnAction and CashBtnAction only show a
	/// toast.
	/// </summary>
	private RedPacketItemModel itemModel;

	public Text balanceTxt;

	public Text cashTxt;

	public Image progress;

	/// <summary>
	/// First entry of the lottery list; it sets the progress bar and gates CanCashAction.
	/// </summary>
	private RedCashLottery lotteryModel;

	/// <summary>
	/// Second entry of the lottery list, the timed offer; Update sets it back to null when the
	/// countdown runs out, after which RotaryBtnAction returns at once.
	/// </summary>
	private RedCashLottery rotaryModel;

	public GameObject GodCashObj;

	private Button closeBtn;

	public Image BgImage;

	public GameObject rotaryObj;

	public Text rotaryTxt;

	public Button rotaryBtn;

	/// <summary>
	/// Seconds left on the offer, seeded from remainTime and lowered by Update; timer collects
	/// frame time so that one tick happens per elapsed second.
	/// </summary>
	int countDownSecond = 0;
	float timer = 0f;

	public bool isHand = false;

	public Image handImg;

	void Awake () {
		// Starts the background at zero scale so Start can grow it to full size over 0.3 seconds.
		transform.Find ("BgImage").DOScale(new Vector3(0f,0f,0f), 0f);
		LSReportManager.Instance().Report ("withdrawal_pop_show");
		GodCashObj.SetActive (false);
		rotaryObj.SetActive (false);
	}

    void Update()
    {
		// Minutes and seconds are taken before the decrement below, so the text shows the value
		// current at the tick: with 125 left it reads 02:05 and the counter drops to 124. The
		// offer closes on the tick that finds 0 left, so the last text Update writes is 00:01.
		int min = countDownSecond / 60;
		float sec = countDownSecond % 60;

        timer += Time.deltaTime;
        if (timer >= 1 && rotaryModel != null && rotaryModel.remainTime != null && rotaryModel.remainTime > 0)
        {
            timer = 0f;
            countDownSecond--;
            if (min <= 0 && sec <= 0)
            {
				Rect rect = BgImage.GetComponent<RectTransform>().rect;
				BgImage.GetComponent<RectTransform> ().sizeDelta = new Vector2 (rect.width, rect.height - 70f);
				rotaryObj.SetActive (false);
				rotaryModel = null;
                return;
            }
			// "{00:00}" formats argument 0 with the "00" pattern, padding each part to two digits,
			// so 5 becomes 05.
			rotaryTxt.text = "可提现" + rotaryModel.cashStr + "元，<color=#FFE50E>" + String.Format ("{00:00}", min) + ":" + String.Format ("{00:00}", sec) +"后</color>消失";
        }
    }

	// Use this for initialization
	void Start () {
		transform.Find ("BgImage").DOScale(new Vector3(1f,1f,1f), 0.3f);
		// The first row is a hidden template; SetupSubUI clones it under the same parent.
		redPacket_item.gameObject.SetActive (false);
		closeBtn = transform.Find ("BgImage/CloseBtn").gameObject.GetComponent<Button> ();
		closeBtn.onClick.AddListener (() => {
			ExitAction();
		});
        // RotaryTable broadcasts this after a spin, so an open panel reloads both lists; OnDestroy
        // removes the listener again.
        Messenger.AddListener(MessageEventDef.RedPacket.ToString(), RequestListData);
		RequestListData ();
	}

	void OnDestroy () {
		Messenger.RemoveListener(MessageEventDef.RedPacket.ToString(), RequestListData);
	}

	public void RotaryBtnAction () {
		if(rotaryModel == null || rotaryModel.sessionId == null){
			return;
		}
		Dictionary<string, object> param = new Dictionary<string, object> ();
		param ["sessionId"] = rotaryModel.sessionId;
		// Any status other than -1 counts as success. The panel closes after either answer, but a
		// network error leaves it open.
		MonoBaseMgr<NetworkTool>.Instance().POST<RedCashResult>(HttpManager.URL_LOTTERY_WD, param, (string res, RedCashResult model) => {
			if(model.status != -1){
				GameRoot.Instance.Show("TxtToast",(TxtToast a) => {
					TxtToastModel m1 = new TxtToastModel();
					m1.title = "提现成功";
					m1.content = model.msg;
					m1.btnTxt = "开心收下";
					a.ShowModel(m1);
				});
                // Broadcasts GodCashList so its listeners can reload after a successful offer
                // withdrawal.
                Messenger.Broadcast(MessageEventDef.GodCashList.ToString());
            }else{
				GameRoot.Instance.ShowToast(model.msg);
            }
            ExitAction();
		},(string error) => {
            GameRoot.Instance.ShowNetWorkError(error);	
		});
	}

	void ExitAction(){
		GameRoot.Instance.Hide (gameObject);
	}

	/// <summary>
	/// Issues two independent GETs whose callbacks may arrive in either order. An empty lottery
	/// list leaves the bar and offer as they were, and failures of either request are only logged.
	/// </summary>
	public void RequestListData(){
		//可提现的列表数据
		MonoBaseMgr<NetworkTool>.Instance().GET<List<RedCashLottery>>(HttpManager.URL_MY_LOTTERY, null, (string res, List<RedCashLottery> list) => {
            if (list.Count > 0) {
				lotteryModel = list[0];
				cashTxt.text = lotteryModel.desc;
				progress.fillAmount = (float)(lotteryModel.process);
				if(list.Count > 1){
					rotaryModel = list[1];
					// An offer without remaining time is neither shown nor counted down, though
					// rotaryModel is still replaced.
					if(rotaryModel.remainTime != null && rotaryModel.remainTime > 0){
						countDownSecond = (int)(rotaryModel.remainTime);
						Rect rect = BgImage.GetComponent<RectTransform>().rect;
						// Makes room for the offer row once, when it is not already shown; Update
						// shrinks the background by the same 70 once the countdown ends.
						if (!rotaryObj.activeSelf)
							BgImage.GetComponent<RectTransform> ().sizeDelta = new Vector2 (rect.width, rect.height + 70f);
						rotaryObj.SetActive(true);
						int min = countDownSecond / 60;
						float sec = countDownSecond % 60;
						// Same text as Update writes, so the label is correct before the first
						// tick.
						rotaryTxt.text = "可提现" + rotaryModel.cashStr + "元，<color=#FFE50E>" + String.Format ("{00:00}", min) + ":" + String.Format ("{00:00}", sec) +"后</color>消失";
					}
				}
			}
		},(string error) => {
			Debug.Log (error);	
		});
		//提现配置
		MonoBaseMgr<NetworkTool>.Instance().GET<RedPacketModel>(HttpManager.URL_BANANCE_LIST, null, (string res, RedPacketModel model) => {
			SetupSubUI(model);	
		},(string error) => {
			Debug.Log (error);	
		});	
	}

	public void SetupSubUI(RedPacketModel model){
		this.model = model;
		balanceTxt.text = model.balance + "元";

		// A repeat refresh replaces the rows of the one before.
		foreach (RedPacket_item old in allItems) Destroy (old.gameObject);
		allItems.Clear ();
		foreach (RedPacketItemModel item in model.list) {
			RedPacket_item cache = Instantiate (redPacket_item, redPacket_item.transform.parent).GetComponent<RedPacket_item> ();
			cache.Init (item);
			cache.gameObject.SetActive (true);
			// Each loop pass captures its own cache and item, so every row reports itself and its
			// own model.
			cache.CallBackAction (() => {
				RedItemAction(cache, item);
			});
			allItems.Add (cache);
		}

	}

	/// <summary>
	/// Clears the flag on every model and redraws its row by index, then flags and redraws only the
	/// tapped one, so exactly one row shows as selected. An id of 0 also shows GodCashObj.
	/// </summary>
	public void RedItemAction(RedPacket_item cache, RedPacketItemModel item){
		//设置按钮状态
		int i = 0;
		foreach (RedPacketItemModel m in model.list) {
			m.isSelect = false;
			if (i < model.list.Count) {
				allItems [i].Init (m);
			}         
			i++;
		}
		item.isSelect = true;
		itemModel = item;
		cache.Init (item);
		Debug.Log(item.cashStr);
		if(item.id == 0){
			GodCashObj.SetActive (true);
		}else{
			GodCashObj.SetActive (false);
		}
	}	

	public void CheckCashBtnAction(){
		if(itemModel == null){
			GameRoot.Instance.ShowToast("请选择提现金额");
			return;
		}
		// Type 1 amounts open the GodCash screen instead of the server check. Other amounts are
		// checked first and are posted only when the check's status is not -1.
		if (itemModel.type == 1) {
			GameRoot.Instance.ShowUI ("GodCash");
		} else {
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param ["id"] = itemModel.id;
			MonoBaseMgr<NetworkTool>.Instance().GET<RedCashResult>(HttpManager.URL_BANANCE_WD_CHECK, param, (string res, RedCashResult model) => {
				if(model.status != -1){
					CashBtnAction();
				}else{
					GameRoot.Instance.ShowToast(model.msg);
				}
			},(string error) => {
				GameRoot.Instance.ShowNetWorkError(error);
			});
		}
	}


	void CashBtnAction(){
		//提现审核
		LSReportManager.Instance().Report("withdrawal_cashout_click");
		if(itemModel == null){
			GameRoot.Instance.ShowToast("请选择提现金额");
			return;
		}
		Dictionary<string, object> param = new Dictionary<string, object> ();
		param ["id"] = itemModel.id;
		// The server's message is shown whatever status it carries.
		MonoBaseMgr<NetworkTool>.Instance().POST<RedCashResult>(HttpManager.URL_BANANCE_WD, param, (string res, RedCashResult model) => {
			GameRoot.Instance.ShowToast(model.msg);	
		},(string error) => {
			GameRoot.Instance.ShowNetWorkError(error);
		});
	}

	public void CanCashAction(){
		// process is the fill fraction from 0 to 1; below 1 only the description is shown as a
		// hint. Before the lottery list has come (or when it was empty) the tap does nothing.
		if (lotteryModel == null) return;
		if(lotteryModel.process < 1){
			GameRoot.Instance.ShowToast(lotteryModel.desc);
			LSReportManager.Instance().Report ("withdrawal_togo_click");
			return;
		}else{
			LSReportManager.Instance().Report ("withdrawal_can_click");
		}

		// Opens the wheel with the lottery session id plus a suffix, then closes this panel.
		GameRoot.Instance.Show<RotaryTable> ("RotaryTable",(RotaryTable res) => {
			res.sessionId = lotteryModel.sessionId + "###";
		});

		ExitAction ();
	}

	public void CashRuleAction(){
		GameRoot.Instance.ShowUI ("CashRule");
	}

	public void CashRecordAction(){
		GameRoot.Instance.ShowUI ("CashRecord");
	}

}
