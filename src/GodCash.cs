/*
 * A popup panel that slides in from below and shows the user's level, a withdrawal-progress bar
 * and a list of rows fetched from the server. Awake hides the panel one screen height down, and
 * Start slides it back, pulses the receive button, subscribes to the GodCashList message and loads
 * the list. Watching a full rewarded video raises progress: RequestData reports the view, shows
 * the server's message in a toast whose button starts another video, and reloads the list. Closing
 * slides the panel out and, when the game has not launched yet, opens a follow-up panel.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class GodCash : MonoBehaviour
{

    public GameObject godCash_Item;
    public GodCashModel model;
    public Text currentLevel;
    public Text nextLevel;
    public Text progressTxt;
    public Image progress;

    private Vector3 positionV3;
    public Button receiveBtn;

    private void Awake()
    {
        // Saves the designed local position before the zero-duration move below puts the panel off
        // screen. Start tweens back to this saved value, so the save must come first.
        positionV3 = transform.Find("BgImage").transform.localPosition;
        transform.Find("BgImage").DOLocalMove(new Vector3(0, -Screen.height, 0), 0, false);
        BaseMgr<LSReportManager>.Instance().Report("moneygod_pop_show");
        GameRoot.Instance.PlayVoiceAudio(GameRoot.Instance.conf.godMoneyClip);
    }
    void Start()
    {

        godCash_Item.gameObject.SetActive(false);

        Sequence mySequence = DOTween.Sequence();
        // The first tween has zero duration, so each loop snaps to 0.9, grows to 1.1 over 0.8 s,
        // then shrinks back. That makes a 1.6 s pulse repeated forever, because SetLoops(-1) means
        // infinite.
        Tweener tweener1 = receiveBtn.gameObject.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0);
        mySequence.Append(tweener1);
        Tweener tweener2 = receiveBtn.gameObject.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.8f);
        mySequence.Append(tweener2);
        Tweener tweener3 = receiveBtn.gameObject.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.8f);
        mySequence.Append(tweener3);
        mySequence.SetLoops(-1);

        transform.Find("BgImage").DOLocalMove(positionV3, 0.3f, false);
        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            ExitAction();
        });
        // Lets other panels trigger a reload by broadcasting GodCashList; HelpGetMoney does so
        // after a successful cash-out. OnDestroy removes the same handler, so the two calls must
        // stay paired.
        Messenger.AddListener(MessageEventDef.GodCashList.ToString(), RequestListData);
        RequestListData();
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener(MessageEventDef.GodCashList.ToString(), RequestListData);
    }

    public void ExitAction()
    {
        // The next panel is chosen only after the 0.3 s slide-out ends. When isLaunched is false,
        // sign 1 opens PassCash; a null homeInfo or any other sign opens PhonePacket. Hide runs in
        // every case.
        transform.Find("BgImage").DOLocalMove(new Vector3(0, -Screen.height, 0), 0.3f, false).OnComplete(() =>
        {
            if (!MonoBaseMgr<GameManager>.Instance().isLaunched)
            {
                if (MonoBaseMgr<GameManager>.Instance().homeInfo != null && MonoBaseMgr<GameManager>.Instance().homeInfo.sign == 1)
                {                   
                    GameRoot.Instance.ShowUI("PassCash");
                }
                else
                {
                    GameRoot.Instance.ShowUI("PhonePacket");
                }
            }
            GameRoot.Instance.Hide(gameObject);
        });
    }

    /// <summary>
    /// 获取财神列表数据
    /// </summary>
    public void RequestListData()
    {
        MonoBaseMgr<NetworkTool>.Instance().GET<GodCashModel>(HttpManager.URL_CAISHEN_LIST, null, (res, model) =>
        {
            SetupSubUI(model);
        }, (error) =>
        {
            GameRoot.Instance.ShowNetWorkError(error);
        });
    }

    /// <summary>
    /// 初始化UI
    /// </summary>
    /// <param name="model"></param>
    public void SetupSubUI(GodCashModel model)
    {
        this.model = model;
        currentLevel.text = model.caishenLevel + "级";
        nextLevel.text = model.maxLevel + "级";
        // The progress value is a fraction. For example, 0.456 gives the text 45% through the int
        // cast, which truncates, and gives a fill amount of 0.456.
        progressTxt.text = "提现进度：" + ((int)(model.caishenProcess * 100)).ToString() + "%";
        progress.fillAmount = (float)model.caishenProcess;
        // Deactivates every child of the list container, including the template and rows from
        // earlier loads. Old rows are hidden rather than destroyed.
        for (int i = 0; i < godCash_Item.transform.parent.childCount; i++)
        {
            godCash_Item.transform.parent.GetChild(i).gameObject.SetActive(false);
        }
        foreach (var item in model.caishenList)
        {
            // Each row is a copy of the inactive template placed under the same parent, and it is
            // activated only after Init has filled it.
            var _item = Instantiate(godCash_Item, godCash_Item.transform.parent).GetComponent<GodCash_Item>();
            _item.Init(item);
            _item.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 提升等级
    /// </summary>
    public void PromoteLevel()
    {
        BaseMgr<LSReportManager>.Instance().Report("moneygod_level_button_video");
        BaseMgr<LSReportManager>.Instance().Report("moneygod_levelbutton_click");
         LSMutualManager.Ins.Toast("观看完整视频后即可提升等级");
        // Only a true result leads anywhere; RequestData is then queued through Loom so the
        // request and its UI work run on the main thread.
        LSRewardAd.Instance.showVideo(false,(res) => {
           if (res)
           {
               Loom.QueueOnMainThread((param) =>
               {
                   RequestData();
               }, null);
           }
        });
    }

    private void RequestData()
    {
        // The server's msg becomes the toast text. The toast button calls PromoteLevel again,
        // which starts a new video cycle. The list reload below runs straight after the toast is
        // requested and does not wait for the button.
        BaseMgr<LSReportManager>.Instance().GameReport("video", "caishen", 1, (model) =>
        {
            GameRoot.Instance.Show<TxtToast>("TxtToast", (res) =>
            {
                TxtToastModel tModel = new TxtToastModel();
                tModel.title = "提现进度提升";
                tModel.content = model.msg;
                tModel.type = 1;
                tModel.btnTxt = "再次提升";

                res.ShowModel(tModel);
                res.CallBackAction(() =>
                {
                    Debug.Log("再次提升");
                    PromoteLevel();
                    BaseMgr<LSReportManager>.Instance().Report("moneygod_continue_button_video");
                    BaseMgr<LSReportManager>.Instance().Report("moneygod_againbutton_click");
                });
            });
            RequestListData();
        });
    }
}
