/*
 * An invitation popup that scales in and shows the invite reward text with its rows, a rolling
 * ticker of messages and buttons for inviting, cashing out, the guide and the ranking. A daily
 * share counter kept in PlayerPrefs under HelpGetMoneyTag drives the invite badge. The counter is
 * reset whenever the stored date differs from today, and the badge shows while fewer than three
 * shares are counted. The ticker works in two parts: RequestHorse replaces the message list, and
 * SetupHorse runs an endless tween that swaps in the next entry on each cycle. A successful
 * cash-out broadcasts GodCashList and HomeInfo so listening panels reload. The banner ad shown in
 * Start is removed in ExitAction.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HelpGetMoney : MonoBehaviour
{

    public HelpGetMoney_item subItem;
    public Text moneyTxt;
    public Text horseTxt;
    private List<string> list = new List<string>();
    public Button inviteBtn;
    public Image inviteTag;
    private void Awake()
    {
        // A zero-duration scale to 0 keeps the panel invisible until Start scales it to 1 over 0.3
        // s.
        transform.Find("BgImage").DOScale(new Vector3(0, 0, 0), 0);
        BaseMgr<LSReportManager>.Instance().Report("invitation_pop_show");
        GameRoot.Instance.PlayVoiceAudio(GameRoot.Instance.conf.inviteClip);
    }

    // Start is called before the first frame update
    void Start()
    {
        subItem.gameObject.SetActive(false);

        // Joins year, month and day into an eight-digit number, which fits in an int. When it
        // differs from the stored RiQi, the day's share counter is reset to 0 and the new date is
        // stored.
        string[] time = System.DateTime.Now.ToString("yyyy:MM:dd").Split(':');
        string riQi = time[0] + time[1] + time[2];
        Debug.Log("riQi =" + riQi);
        if (PlayerPrefs.GetInt("RiQi", 0) != int.Parse(riQi))
        {
            PlayerPrefs.SetInt("HelpGetMoneyTag", 0);
            PlayerPrefs.SetInt("RiQi", int.Parse(riQi));

        }

        // Shows the badge while fewer than three shares are counted today. SharedFriendAction
        // repeats this same check after each counted share.
        if (PlayerPrefs.GetInt("HelpGetMoneyTag", 0) < 3)
        {
            inviteTag.gameObject.SetActive(true);
        }
        else
        {
            inviteTag.gameObject.SetActive(false);
        }

        Sequence mySequence = DOTween.Sequence();
        Tweener tweener1 = inviteBtn.gameObject.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0);
        mySequence.Append(tweener1);
        Tweener tweener2 = inviteBtn.gameObject.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.8f);
        mySequence.Append(tweener2);
        Tweener tweener3 = inviteBtn.gameObject.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.8f);
        mySequence.Append(tweener3);
        mySequence.SetLoops(-1);

        transform.Find("BgImage").DOScale(new Vector3(1f, 1f, 1f), 0.3f);
        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            ExitAction();
        });
        LSBannerAd.Instance.showBannerAd((res) =>
        {
            Debug.Log("Developer callback showBannerAd = " + res);
        });
        // Both requests are asynchronous, and SetupHorse starts its loop right away. While the
        // list is still empty, the first cycle finds idx 1 not below -5 and requests the list
        // again.
        RequestData();
        RequestHorse();
        SetupHorse();
    }

    public void ExitAction()
    {
        LSBannerAd.Instance.removeBannerAd();
        GameRoot.Instance.Hide(gameObject);
    }

    public void SetupHorse()
    {
        Sequence mySequence = DOTween.Sequence();
        // One cycle works like this: snap to y 0, wait 1 s, rise to 50 over 0.5 s, jump to -50,
        // then return to 0 over 0.5 s. The text is swapped in tweener2's OnComplete, while it sits
        // out of view above, so each new entry scrolls up from below.
        Tweener tweener1 = horseTxt.transform.DOLocalMoveY(0, 0);
        Tweener tweener2 = horseTxt.transform.DOLocalMoveY(50, 0.5f).SetDelay(1f);
        Tweener tweener3 = horseTxt.transform.DOLocalMoveY(-50, 0);
        Tweener tweener4 = horseTxt.transform.DOLocalMoveY(0, 0.5f);
        mySequence.Append(tweener1);
        mySequence.Append(tweener2);
        mySequence.Append(tweener3);
        mySequence.Append(tweener4);

        mySequence.SetLoops(-1);

        // Starts at 1 because RequestHorse already shows list[0]. Entries are shown while idx <
        // Count-5; for example, with 12 entries, items 1..6 are shown and then a new list is
        // requested, which starts again at 1. Lists of six or fewer entries refetch on every cycle.
        int idx = 1;
        tweener2.OnComplete(() =>
        {
            if (idx < list.Count - 5)
            {
                horseTxt.text = list[idx];
            }
            else
            {
                RequestHorse();
                // Setting idx to 0 and then incrementing gives 1, which matches RequestHorse
                // already showing list[0].
                idx = 0;
            }
            idx++;
        });
    }

    private void RequestData()
    {
        MonoBaseMgr<NetworkTool>.Instance().GET<InviteDataModel>(HttpManager.URL_INVITE_AWARD, null, (res, model) =>
       {
           SetupSubUI(model);
       }, (error) =>
       {
           Debug.Log(error);
       });
    }

    private void RequestHorse()
    {
        MonoBaseMgr<NetworkTool>.Instance().GET<HelpHorseModel>(HttpManager.URL_DIS_HORSE, null, (res, model) =>
        {
             // Replaces the whole list. SetupHorse's idx is not touched here; it resets in its own
             // callback.
             list = model.list;
            if (list.Count > 0)
            {
                horseTxt.text = list[0];
            }

        }, (error) =>
        {
            Debug.Log(error);
        });
    }

    public void SetupSubUI(InviteDataModel model)
    {
        moneyTxt.text = model.desc;
        foreach (var item in model.list)
        {
            var _item = Instantiate(subItem, subItem.transform.parent).GetComponent<HelpGetMoney_item>();
            _item.Init(item);
            _item.gameObject.SetActive(true);
        }
        // Pads the rows to five using empty InviteItemModel placeholders. For example, two entries
        // get three blank rows, and five or more get none.
        if (model.list.Count < 5)
        {
            for (int i = 0; i < 5 - model.list.Count; i++)
            {
                var _item = Instantiate(subItem, subItem.transform.parent).GetComponent<HelpGetMoney_item>();
                InviteItemModel item = new InviteItemModel();
                _item.Init(item);
                _item.gameObject.SetActive(true);
            }
        }
    }

    public void InviteAction()
    {
        BaseMgr<LSReportManager>.Instance().Report("invitation_invite_button_click");
        // On success it reports, counts the share through SharedFriendAction, then calls the
        // native share with the title, description and link. The share is counted once the share
        // data arrives, without waiting for the native share result.
        MonoBaseMgr<NetworkTool>.Instance().GET<InviteFriendModel>(HttpManager.URL_INIT_SHARE, null, (res, model) =>
        {
            BaseMgr<LSReportManager>.Instance().Report("invitation_invite_success");
            SharedFriendAction();
            CallingNativeMethods.Instance.WxChatShared(model.title, model.desc, model.distributionUrl);
        }, (error) =>
        {
            GameRoot.Instance.ShowNetWorkError(error);
        });
    }
    public void SharedFriendAction()
    {
        MonoBaseMgr<NetworkTool>.Instance().POST<BaseModel>(HttpManager.URL_SHARE_GAME, null, (res, model) =>
        {

            // The counter rises only in the success callback. The error callback is empty, so a
            // failed POST leaves the count and the badge unchanged.
            PlayerPrefs.SetInt("HelpGetMoneyTag",PlayerPrefs.GetInt("HelpGetMoneyTag", 0) + 1);
            if (PlayerPrefs.GetInt("HelpGetMoneyTag", 0) < 3)
            {
                inviteTag.gameObject.SetActive(true);
            }
            else
            {
                inviteTag.gameObject.SetActive(false);
            }


        }, (error) =>
        {
        });
    }

    /// <summary>
    /// 每日提现
    /// </summary>
    public void CashAction()
    {
        BaseMgr<LSReportManager>.Instance().Report("invitation_cashout_button_click");
        MonoBaseMgr<NetworkTool>.Instance().POST<RedCashResult>(HttpManager.URL_INVITE_WD, null, (res, model) =>
        {

            // A status of -1 shows the server's msg as a plain toast. Any other status shows the
            // success dialog and broadcasts GodCashList and HomeInfo, which reloads an open
            // GodCash list through its RequestListData listener.
            if (model.status != -1)
            {
                GameRoot.Instance.Show<TxtToast>("TxtToast", (a) =>
                {
                    TxtToastModel t_model = new TxtToastModel();
                    t_model.title = "提现成功";
                    t_model.content = model.msg;
                    t_model.btnTxt = "开心收下";
                    a.ShowModel(t_model);
                });


                #region 消息改变处理
                Messenger.Broadcast(MessageEventDef.GodCashList.ToString());
                #endregion


                Messenger.Broadcast(MessageEventDef.HomeInfo.ToString());
            }
            else
            {
                GameRoot.Instance.ShowToast(model.msg);
            }
        }, (error) =>
        {
            GameRoot.Instance.ShowNetWorkError(error);
        });
    }

    public void strategyAction()
    {
        BaseMgr<LSReportManager>.Instance().Report("invitation_howto_button_click");
        GameRoot.Instance.ShowUI("MakeMoney");
    }

    public void rankingAction()
    {
        BaseMgr<LSReportManager>.Instance().Report("invitation_rank_button_click");
        GameRoot.Instance.ShowUI("RankingHelp");
    }
}
