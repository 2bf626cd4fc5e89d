/*
 * One selectable red packet entry. Init picks the background, label, icon and border from the
 * model, and a click runs the callback set through CallBackAction.
 */
using UnityEngine;
using UnityEngine.UI;

public class RedPacket_item : MonoBehaviour
{
    public Image borderImg;
    public Image iconImg;
    public Text iconTxt;
    public Text contentTxt;

    private RedPacketItemModel model;
    public System.Action callback;

    private void Start()
    {
        gameObject.transform.GetComponent<Button>().onClick.AddListener(delegate
        {
            // The callback is called without a null check, so CallBackAction has to be called
            // before the button is clicked.
            callback();
        });
    }

    public void CallBackAction(System.Action callback)
    {
        this.callback = callback;
    }

    public void Init(RedPacketItemModel model)
    {
        this.model = model;
        // id 0 gets its own first-entry background.
        if (model.id == 0)
        {
            gameObject.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/red_first_bg");
        }
        else
        {
            gameObject.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/red_btn_bg");
        }

        iconImg.gameObject.SetActive(true);

        // Types 1 and 3 get their own labels; every other type gets the large-withdrawal label and
        // hides the icon.
        if (model.type == 1)
        {
            iconTxt.text = "财神送钱";
        }
        else if (model.type == 3)
        {
            iconTxt.text = "新人专享";
        }
        else
        {
            iconTxt.text = "大额提现";
            iconImg.gameObject.SetActive(false);
        }
        contentTxt.text = model.cashStr + model.unit;
        borderImg.gameObject.SetActive(model.isSelect);
    }

}
