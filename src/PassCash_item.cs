/*
 * Draws one level row of a two-sided reward track and claims its rewards. Init sets labels, the
 * progress fill, received or receivable tags and reward sprites from a PassCashListModel. The left
 * and right buttons call RequestReceive with type 2 or 1, which posts either a withdrawal or a
 * receive request and then passes a labelled description to the callback set through ItemCallBack.
 * ItemCallBack must run before a claim completes, since callBack is invoked without a null check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PassCash_item : MonoBehaviour
{
    /// <summary>
    /// Kept from Init; RequestReceive reads gameNum and both sides' desc from it, so Init must come
    /// before any click.
    /// </summary>
    public PassCashListModel itemModel;
    public Image leftLockImg;
    public Image leftContentImg;
    public Text leftTxt;
    public Image leftTagImg;
    public Image centerProgressImg;
    public Text levelTxt;
    public Image rightContentImg;
    public Text rightTxt;
    public Image rightTagImg;
    /// <summary>
    /// Receives 高级版 or 免费版 followed by the claimed side's desc after a response arrives.
    /// </summary>
    public System.Action<string> callBack;

    public void ItemCallBack(System.Action<string> success)
    {
        callBack = success;
    }

    public void LeftAction()
    {
        RequestReceive(itemModel.left, 2);
    }

    public void RightAction()
    {
        RequestReceive(itemModel.right, 1);
    }

    /// <summary>
    /// type is 2 for left and 1 for right; it is sent as the request type and alone decides which
    /// side's desc the callback receives, whichever item was passed.
    /// </summary>
    public void RequestReceive(PassCashItem item, int type)
    {
        // Award type 4 is withdrawn through the game withdrawal endpoint with only gameNum; the
        // result's status picks a success or failure toast, and the callback fires in both cases.
        if (item.awardType == 4)
        {
            Dictionary<string, System.Object> param1 = new Dictionary<string, System.Object>();
            param1.Add("gameNum", itemModel.gameNum);
            MonoBaseMgr<NetworkTool>.Instance().POST<RedCashResult>(HttpManager.URL_GAME_WD, param1, (string res, RedCashResult model) =>
             {
                 GameRoot.Instance.Show<TxtToast>("TxtToast", (TxtToast a) =>
                  {

                      TxtToastModel toastModel = new TxtToastModel();
                      if (model.status != -1)
                      {
                          toastModel.title = "提现成功";
                          toastModel.btnTxt = "开心收下";
                      }
                      else
                      {
                          toastModel.title = "提现失败";
                          toastModel.btnTxt = "好的";
                      }
                      toastModel.content = model.msg;
                      toastModel.type = 0;
                      a.ShowModel(toastModel);
                  });
                 if (type == 2)
                 {
                     callBack("高级版" + itemModel.left.desc);
                 }
                 else
                 {
                     callBack("免费版" + itemModel.right.desc);
                 }
             }, (string error) =>
              {
                  GameRoot.Instance.ShowNetWorkError(error);
              });
        }
        else
        {
            // Other award types post both type and gameNum to the receive endpoint; the desc of
            // the returned PassCashItem fills a red-packet toast.
            Dictionary<string, System.Object> param = new Dictionary<string, object>(); param.Add("type", type); param.Add("gameNum", itemModel.gameNum);
            MonoBaseMgr<NetworkTool>.Instance().POST<PassCashItem>(HttpManager.URL_PASS_RECEIVE, param, (string res, PassCashItem model) =>
            {
                GameRoot.Instance.Show<PureRedToast>("PureRedToast", (PureRedToast a) =>
                {
                    TxtToastModel toastModel = new TxtToastModel();
                    toastModel.content = model.desc;
                    a.ShowModel(toastModel);
                });
                if (type == 2)
                {
                    callBack("高级版" + itemModel.left.desc);
                }
                else
                {
                    callBack("免费版" + itemModel.right.desc);
                }

            }, (string error) =>
            {
                GameRoot.Instance.ShowNetWorkError(error);
            });
        }
    }

    public void Init(PassCashListModel model)
    {
        itemModel = model;
        // The lock covers only the left reward and is shown when its plusStatus is 0.
        leftLockImg.gameObject.SetActive(model.left.plusStatus == 0 ? true : false);
        leftTxt.text = model.left.desc;
        rightTxt.text = model.right.desc;
        levelTxt.text = model.gameNum.ToString() + "关";
        // The fill is all or nothing: gameNum 5 with currentNum 5 or more is full, with currentNum
        // 4 it is empty.
        if (model.gameNum <= model.currentNum)
        {
            centerProgressImg.fillAmount = 1;
        }
        else
        {
            centerProgressImg.fillAmount = 0;
        }
        // Tags are hidden first so a reused row starts clean; receiveStatus 0 leaves them hidden,
        // 1 shows the received sprite and any other value the receivable one.
        leftTagImg.gameObject.SetActive(false);
        rightTagImg.gameObject.SetActive(false);
        if (model.left.receiveStatus != 0)
        {
            if (model.left.receiveStatus == 1)
            {//已领取
                leftTagImg.gameObject.SetActive(true);
                leftTagImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_received");
            }
            else
            {
                leftTagImg.gameObject.SetActive(true);
                leftTagImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_receive");
            }
        }
        if (model.right.receiveStatus != 0)
        {
            if (model.right.receiveStatus == 1)
            {//已领取
                rightTagImg.gameObject.SetActive(true);
                rightTagImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_received");
            }
            else
            {
                rightTagImg.gameObject.SetActive(true);
                rightTagImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_receive");
            }
        }
        // Both switches map awardType 0 to 5 to sprites; other values leave whatever sprite the
        // image already has.
        switch (model.left.awardType)
        {
            case 0:
                leftContentImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_red");
                break;
            case 1:
                leftContentImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_caipu");
                break;
            case 2:
                leftContentImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_phone");
                break;
            case 3:
                leftContentImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_old_man");
                break;
            case 4:
                leftContentImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_package");
                break;
            case 5:
                leftContentImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_old_woman");
                break;
            default:
                break;
        }
        switch (model.right.awardType)
        {
            case 0:
                rightContentImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_red");
                break;
            case 1:
                rightContentImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_caipu");
                break;
            case 2:
                rightContentImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_phone");
                break;
            case 3:
                rightContentImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_old_man");
                break;
            case 4:
                rightContentImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_package");
                break;
            case 5:
                rightContentImg.sprite = Resources.Load<Sprite>("Images/Toast/pass_old_woman");
                break;
            default:
                break;
        }
    }
}
