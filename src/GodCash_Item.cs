/*
 * Shows one level-gated withdrawal option and, when its button is pressed, posts its level to the
 * withdrawal endpoint. A non -1 status opens a text toast with the server message and broadcasts
 * GodCashList; a -1 status shows a short toast with that message instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GodCash_Item : MonoBehaviour
{
    public GameObject godCash;
    public Text moneyTxt;
    public Text contentTxt;
    public Button CashBtn;
    public GodCashItemModel model;

    public void Init(GodCashItemModel model)
    {
        this.model = model;
        moneyTxt.text = model.cashStr + "元";
        contentTxt.text = "达到" + model.level.ToString() + "级可提现";
        // wdStatus 0 selects the red button sprite; any other value selects the plain one.
        if (model.wdStatus == 0)
        {
            CashBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/god_cash_red");
        }
        else
        {
            CashBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/god_cash");
        }
    }

    public void CashBtnAction()
    {
        Dictionary<string, System.Object> param = new Dictionary<string, object>(); param.Add("level", model.level);
        // Inside both callbacks, model names the RedCashResult response and shadows the item's
        // field; the request itself used the field's level.
        MonoBaseMgr<NetworkTool>.Instance().POST<RedCashResult>(HttpManager.URL_CAISHEN_WD, param, (string res, RedCashResult model) =>
         {
             if (model.status != -1)
             {
                 GameRoot.Instance.Show<TxtToast>("TxtToast", (TxtToast a) =>
                 {
                     TxtToastModel model1 = new TxtToastModel();
                     model1.title = "提现成功";
                     model1.content = model.msg;
                     model1.btnTxt = "开心收下";
                     a.ShowModel(model1);
                 });
                 Messenger.Broadcast(MessageEventDef.GodCashList.ToString());
             }
             else
             {
                 GameRoot.Instance.ShowToast(model.msg);
             }
         }, (string error) =>
          {
              GameRoot.Instance.ShowNetWorkError(error);
          });
    }
}
