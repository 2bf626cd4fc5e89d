/*
 * Shows the withdrawal-record popup: Awake shrinks the background to zero scale and reports a show
 * event, and Start grows it back over 0.3 seconds, hides the row template, shows a banner ad and
 * requests the record list. When the GET succeeds, a row is cloned from the template for each
 * record. Closing removes the banner before hiding.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CashRecord : MonoBehaviour
{
    public CashRecord_item cashRecord_item;
    void Awake()
    {
        transform.Find("BgImage").DOScale(new Vector3(0, 0, 0), 0);
        BaseMgr<LSReportManager>.Instance().Report("withdrawal_record_pop_show");
    }

    void Start()
    {
        // The template stays inactive so that only its clones appear as rows.
        cashRecord_item.gameObject.SetActive(false);
        transform.Find("BgImage").DOScale(new Vector3(1, 1, 1), 0.3f);
        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ExitAction();
        });

        LSBannerAd.Instance.showBannerAd((res) =>
        {
            Debug.Log("Developer callback showBannerAd = " + res);
        });

        RequestListData();
    }
    public void ExitAction()
    {
        LSBannerAd.Instance.removeBannerAd();
        GameRoot.Instance.Hide(gameObject);
    }
    private void RequestListData()
    {
        MonoBaseMgr<NetworkTool>.Instance().GET<CashRecordListModel>(HttpManager.URL_WD_RECORD, null, (res, model) =>
        {             
            SetupSubUI(model.recordlist);
        }, (error) => {
        });
    }

    public void SetupSubUI(List<CashRecordModel> lists)
    {     
        foreach (var temp in lists)
        {
            // Clones go under the template's parent, so they lay out in the same container.
            CashRecord_item item = Instantiate(cashRecord_item, cashRecord_item.transform.parent).GetComponent<CashRecord_item>();
            item.Init(temp);
            item.gameObject.SetActive(true);
        }
    }


}
