/*
 * Shows the pass reward panel. It slides in from below the screen, fetches the award list and
 * status, and builds one item per award from a hidden template. Each refresh reverses the list,
 * updates the lock texts, reuses the existing items by index and sets the scrollbar to the share
 * of awards already reached. Item callbacks, unlocking the plus tier and getting a recipe by video
 * each end in a new RequestListData, so every success redraws from the list the server returns.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PassCash : MonoBehaviour
{
    public PassCash_item passCash_item;
    public Image lockImg;//解锁图片
    public Image flagImg;//显示隐藏
    public Text flagTxt;//状态提示
    public Text caipuTxt;
    public Text videoCountTxt;//视频奖励
    public Text flagBtnTxt;//解锁按钮文本
    public PassCashModel cashModel;
    public Scrollbar scrollBar;
    /// <summary>
    /// The panel's authored local position; Start slides it back here from one screen height below.
    /// </summary>
    private Vector3 positionV3;
    public Button addBtn;
    public Button unlockBtn;
    private Sequence seq;
    /// <summary>
    /// Item instances in display order; filled on the first response and reused afterwards.
    /// </summary>
    private List<PassCash_item> allItems = new List<PassCash_item>();
    void Awake()
    {
        positionV3 = transform.Find("BgImage").transform.localPosition;
        // Moved instantly one screen height down so Start can slide it up over 0.5 s.
        transform.Find("BgImage").DOLocalMove(new Vector3(0, -Screen.height, 0), 0f);
		BaseMgr<LSReportManager>.Instance().Report("battlepass_pop_show");
		GameRoot.Instance.PlayVoiceAudio(GameRoot.Instance.conf.passLevelClip);
    }

    // Start is called before the first frame update
    void Start()
    {
        seq = DOTween.Sequence();

        // Pulses the add button until the plus tier is unlocked.
        Tweener tweenScale0 = addBtn.gameObject.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0f);
        seq.Append(tweenScale0);
        Tweener tweenScale1 = addBtn.gameObject.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.8f);
        seq.Append(tweenScale1);
        Tweener tweenScale2 = addBtn.gameObject.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.8f);
        seq.Append(tweenScale2);
        seq.SetLoops(-1);

        transform.Find("BgImage").DOLocalMove(positionV3, 0.5f);
        // The template stays hidden; items are clones of it under the same parent.
        passCash_item.gameObject.SetActive(false);
        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ExitAction();
        });

        RequestListData();
    }

    public void ExitAction()
    {
        // Set as soon as closing starts; the panel is hidden only when the 0.3 s slide ends.
        MonoBaseMgr<GameManager>.Instance().isLaunched = true;
        transform.Find("BgImage").DOLocalMove(new Vector3(0, -Screen.height, 0), 0.3f).OnComplete(delegate ()
        {
            GameRoot.Instance.Hide(gameObject);
           
        });
        
    }

    public void RequestListData()
    {
        MonoBaseMgr<NetworkTool>.Instance().GET<PassCashModel>(HttpManager.URL_GAME_WD_LIST, null, delegate (string res, PassCashModel model)
        {
            SetupSubUI(model);
        }, delegate (string error)
        {
            Debug.Log(error);
            GameRoot.Instance.ShowNetWorkError(error);
        });
    }
    public void SetupSubUI(PassCashModel model)
    {
        //提现列表
        model.gameAwardVOS.Reverse();
        cashModel = model;

        if (cashModel.plusStatus == 1)
        {
            // Once unlocked, the looping pulse stops (a running sequence's loops cannot change).
            seq.Kill();
        }
            
        caipuTxt.text = "我的菜谱：" + model.caipuNum + "个";
        videoCountTxt.text = "";


        if (model.plusStatus == 0)
        {
            lockImg.gameObject.SetActive(true);
            //未解锁
            flagTxt.text = "未解锁";
            flagImg.gameObject.SetActive(true);
            flagBtnTxt.text = "未解锁";

            // For example, targetNum 10 and caipuNum 7 put a difference of 3 in the button text;
            // zero or less shows "可解锁".
            int dif = model.targetNum - model.caipuNum;
            if (dif > 0)
            {
                flagBtnTxt.text = "差<size=20px>" + dif + "</size>个菜谱";
            }
            else
            {
                flagBtnTxt.text = "可解锁";
            }

        }
        else
        {
            lockImg.gameObject.SetActive(false);
            flagTxt.text = "已解锁";
            flagImg.gameObject.SetActive(false);
            flagBtnTxt.text = "已解锁";
        }


        int subProgress = 0;
        int sumProgress = 0;
        // The first response creates the items and later ones only update them. If a later list is
        // longer, the extra awards get no item but still count toward progress.
        if (allItems.Count == 0)
        {

            foreach (var item in model.gameAwardVOS)
            {
                PassCash_item _item = Instantiate(passCash_item, passCash_item.transform.parent).GetComponent<PassCash_item>();
                // Each award gets the tier's plusStatus and the overall currentNum before Init, so
                // each item reads them from its own award.
                item.left.plusStatus = model.plusStatus;
                item.currentNum = model.currentNum;
                _item.Init(item);
                _item.gameObject.SetActive(true);
                allItems.Add(_item);
                // Any item callback reloads the whole list.
                _item.ItemCallBack(delegate (string res)
                {
                    Debug.Log(res);
                    RequestListData();
                });



                if (item.gameNum <= item.currentNum)
                {
                    subProgress++;
                }
                sumProgress++;

            }

        }
        else
        {
            int idx = 0;
            foreach (var item in model.gameAwardVOS)
            {
                if (idx < allItems.Count)
                {
                    PassCash_item _item = allItems[idx];
                    item.left.plusStatus = model.plusStatus;
                    item.currentNum = model.currentNum;
                    _item.Init(item);
                }


                idx++;
                sumProgress++;

                if (item.gameNum <= item.currentNum)
                {
                    subProgress++;
                }

            }
        }



        // Share of awards whose gameNum is at or below currentNum; for example, 3 of 12 gives
        // 0.25.
        float amount = (float)subProgress / sumProgress;
        Debug.Log("subpro = " + amount);
        StartCoroutine(ChangeScrollBar(amount));


    }

    IEnumerator ChangeScrollBar(float val)
    {
        // The value is set 0.1 s after the items are built, not in the same frame.
        yield return new WaitForSeconds(0.1f);
        scrollBar.value = val;
    }

    public void UnlockHighReward()
    {
		BaseMgr<LSReportManager>.Instance().Report("battlepass_unlock_click");

		// Uses the status from the last list response and also stops the pulse here.
		if (cashModel.plusStatus == 1)
        {
            GameRoot.Instance.ShowToast("请勿重复解锁");
            seq.Kill();
            return;
        }

        MonoBaseMgr<NetworkTool>.Instance().POST<BaseModel>(HttpManager.URL_UNLOCK_PLUSGAME, null, delegate (string res, BaseModel model)
        {
            // The refreshed list carries the new plusStatus, which SetupSubUI uses to stop the
            // pulse.
            RequestListData();
        }, delegate (string error)
        {
            GameRoot.Instance.ShowNetWorkError(error);
        });
    }


    public void AddCaiPuWithVideo()
    {
        
		BaseMgr<LSReportManager>.Instance().Report("battlepass_add_button_video");
		BaseMgr<LSReportManager>.Instance().Report("battlepass_addbutton_click");
		// videoNum comes from the last list response and changes only when the list is fetched
		// again.
		if (cashModel.videoNum <= 0)
        {
            GameRoot.Instance.ShowToast("今日观看视频数已用完");
            return;
        }

		LSMutualManager.Ins.Toast("观看完整视频后即可获得菜谱");
		LSRewardAd.Instance.showVideo(false, delegate (bool res)
        {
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
        // The list is fetched again only from this report's callback, after the report returns.
        BaseMgr<LSReportManager>.Instance().GameReport("video","caipu", 1, delegate (VideoResultModel model)
        {
            RequestListData();
        });
	}
}
