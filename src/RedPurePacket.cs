/*
 * Shows a red packet balance panel that pops in from zero scale, fetches the balance from the
 * server, shows it with a 元 suffix, and hides itself when the close button is pressed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RedPurePacket : MonoBehaviour
{
    public Text moneyTxt;

    private RedPacketModel model;

    private void Awake()
    {
        // Zero scale at once so the 0.3 second tween in Start grows the panel from nothing.
        transform.Find("BgImage").DOScale(new Vector3(0.0f,0.0f,0.0f),0f);
    }

    void Start()
    {
        transform.Find("BgImage").DOScale(new Vector3(1.0f,1.0f,1.0f), 0.3f);

        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(()=>
        {
            GameRoot.Instance.Hide(gameObject);
        });
       
        RequestListData();
    }

    public void RequestListData()
    {
        MonoBaseMgr<NetworkTool>.Instance().GET<RedPacketModel>(HttpManager.URL_BANANCE_LIST, null, (string res, RedPacketModel model) =>
        {
            // Only a successful response fills the text; errors are just logged.
            SetupSubUI(model);
        }, (string error) =>
        {
            Debug.Log(error);
        });
    }

    public void SetupSubUI(RedPacketModel model)
    {
        this.model = model;
        moneyTxt.text = model.balance + "元";
    }

    public void AddMoney()
    {
        // The balance is kept as a string, so it is parsed to a float, raised by 10 and written
        // back: "25.5" becomes "35.5".
        model.balance = (System.Convert.ToSingle(model.balance) + 10f).ToString() ?? "";
        moneyTxt.text = model.balance + "元";
    }

    public void ReduceAction()
    {
        // Same round trip as AddMoney, lowering the balance by 10.
        model.balance = (System.Convert.ToSingle(model.balance) - 10f).ToString() ?? "";
        moneyTxt.text = model.balance + "元";
    }
}
