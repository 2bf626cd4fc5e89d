/*
 * Fills one withdrawal-record row from a CashRecordModel: type and time go to the two texts, the
 * amount to moneyTxt, and status picks a state icon loaded from Resources.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashRecord_item : MonoBehaviour
{
    public Text nameTxt;
    public Text contentTxt;
    public Image stateImg;
    public Text moneyTxt;
    private CashRecordModel model;
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// 点击事件
    /// </summary>
    public void ClickAction()
    {
       
    }

    public void Init(CashRecordModel model)
    {
        this.model = model;
        nameTxt.text = model.type;
        contentTxt.text = model.wdTime;
        // The amount defaults to a plus sign and the 元 suffix, e.g. cashStr "5" shows "+5元";
        // status 0 rewrites it without the plus, and statuses other than 0, 1 and 2 keep the
        // prefab's icon.
        moneyTxt.text = "+" + model.cashStr + "元";
        switch (model.status)
        {
            case 0:
                moneyTxt.text = model.cashStr + "元";
                stateImg.sprite = Resources.Load<Sprite>("Images/Toast/record_refuse");
                break;
            case 1:
                stateImg.sprite = Resources.Load<Sprite>("Images/Toast/record_cash");
                break;
            case 2:
                stateImg.sprite = Resources.Load<Sprite>("Images/Toast/record_cashing");
                break;
            default:
                break;
        }
    }
}
