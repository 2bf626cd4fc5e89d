/*
 * Row in the daily task list. Init fills the texts and picks the button sprite from status, and
 * the button then acts on status. Status 0 goes to the task through ShowNextAction, 1 shows a
 * toast, and 2 claims the reward after an ad. A reference 3 task claims with a rewarded video and
 * VideoReport; other tasks use an interstitial and ReceiveRequest. Both claim paths broadcast
 * DailyTaskList on success.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskDaily_Item : MonoBehaviour
{
    public GameObject taskDaily;
    public Text title;
    public Text content;
    public Image redImage;
    public Text redCount;
    public Button itemBtn;
    public TaskDailyModel model;

    private void Awake()
    {
        itemBtn.onClick.AddListener(ItemBtnClick);
    }

    void ItemBtnClick()
    {
        if (model.status == 0)
        {
            ShowNextAction();
            LSReportManager.Instance().Report("dailytasks_togo_button_click");
        }
        else if(model.status == 1)
        {
            GameRoot.Instance.ShowToast("明日再来");
        }
        else if (model.status == 2)
        {
            LSReportManager.Instance().Report("dailytasks_button_fullvideo");
            LSReportManager.Instance().Report("dailytasks_receive_button_click");

            // Reference 3 marks a video task, so its reward comes from the video report rather
            // than the receive endpoint.
            if (model.reference == 3)
            {
                Debug.Log("播放激励视频");
                LSRewardAd.Instance.showVideo(true,delegate(bool res) {
                    // A false result ends here and gives no reward.
                    if (!res) return;
                    // The follow-up is queued onto the main thread through Loom before it touches
                    // Unity objects.
                    Loom.QueueOnMainThread((param) => {
                        VideoReport();
                    }, null);
                });
            }
            else
            {
                LSInterstitialAd.Instance.showInterstitialAd(1, delegate (bool res) {
                    if (res)
                    {
                        Loom.QueueOnMainThread((param) =>
                        {
                            ReceiveRequest();
                        }, null);
                    }
                });
            }
        }

    }

    void VideoReport()
    {
        LSReportManager.Instance().Report("dailytasks_button_video");
        // Reports a video with source task and count 1, then shows the returned msg in a
        // PureRedToast.
        LSReportManager.Instance().GameReport("video", "task", 1, delegate (VideoResultModel model) {
            GameRoot.Instance.Show<PureRedToast>("PureRedToast",delegate (PureRedToast res) {
                TxtToastModel _txtToast = new TxtToastModel();
                _txtToast.content = model.msg;
                res.ShowModel(_txtToast);
            });
            Messenger.Broadcast(MessageEventDef.DailyTaskList.ToString());
        });
    }

    void ReceiveRequest()
    {
        Debug.Log("ReceiveRequest");
        Dictionary<string, object> jsonData = new Dictionary<string, object>();
        // Only the task id is posted. Inside the success callback, model is the server result,
        // which hides the field of the same name, so its msg is what goes into the toast.
        jsonData["id"] = model.id;
        NetworkTool.Instance().POST<RedCashResult>(HttpManager.URL_TASK_RECEIVE, jsonData, delegate (string res, RedCashResult model) {
            Messenger.Broadcast(MessageEventDef.DailyTaskList.ToString());
            GameRoot.Instance.Show<PureRedToast>("PureRedToast", delegate (PureRedToast toast) {
                TxtToastModel _txtToast = new TxtToastModel();
                _txtToast.content = model.msg;
                toast.ShowModel(_txtToast);
            });
        }, delegate (string error) {
            GameRoot.Instance.ShowNetWorkError(error);
        });
    }

    void ShowNextAction()
    {
        // reference picks the destination. Values 1 and 8 open the same panel, 5 and 6 only log,
        // and 0 or unknown values do nothing; the taskDaily object is destroyed after the switch
        // whichever value matched.
        switch (model.reference)
        {
            case 1:
                //拉好友助力
                GameRoot.Instance.ShowUI("HelpGetMoney");
                break;
            case 2:
                //话费红包
                GameRoot.Instance.ShowUI("PhonePacket");
                break;
            case 3:
                //视频广告
                Debug.Log("播放激励视频");
                // For a video task opened this way, the report passes no source and ignores the
                // result.
                LSRewardAd.Instance.showVideo(true, delegate (bool res) {
                    if (!res) return;
                    LSReportManager.Instance().GameReport("video",null,1, delegate (VideoResultModel model) {
                    });
                });
                break;
            case 4:
                GameRoot.Instance.ShowUI("RedGroupCenter");
                break;
            case 5:
                //手指红包反复提现
                Debug.Log("首页（手指反复提现）");
                break;
            case 6:
                //手指红包过关
                Debug.Log("首页（手指过关红包）");
                break;
            case 7:
                GameRoot.Instance.ShowUI("GodCash");
                break;
            case 8:
                //拉好友助力
                GameRoot.Instance.ShowUI("HelpGetMoney");
                break;
            case 0:
                break;
        }
        Destroy(taskDaily);
    }

    public void Init(TaskDailyModel model)
    {
        this.model = model;
        title.text = model.title;
        content.text = model.subTitle;
        redCount.text = "+"+ model.cashStr+"元";
        string _btnName = "task_go";
        // Statuses other than 0, 1 and 2 keep the default task_go sprite.
        switch (model.status)
        {
            case 0:
                _btnName = "task_go";
                break;
            case 1:
                _btnName = "task_tomorrow";
                break;
            case 2:
                _btnName = "task_can_receive";
                break;
        }
        itemBtn.image.sprite = Resources.Load<Sprite>("Images/Toast/"+ _btnName);
    }
}
