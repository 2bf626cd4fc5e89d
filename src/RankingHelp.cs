/*
 * Shows the invitation ranking popup: it grows in, shows a banner, fetches the invite award list
 * and adds one row per entry by cloning the hidden template. Closing removes the banner and hides
 * the popup. A failed request is only logged, which leaves the list empty.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RankingHelp : MonoBehaviour
{
    public RankingHelp_item subItem;
    void Awake()
    {
        transform.Find("BgImage").DOScale(new Vector3(0f, 0f, 0f), 0.0f);
        BaseMgr<LSReportManager>.Instance().Report("invitationrank_pop_show");
    }

    void Start()
    {
        transform.Find("BgImage").DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.3f);
        subItem.gameObject.SetActive(false);
        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(() =>  {
            //关闭banner广告
            LSBannerAd.Instance.removeBannerAd();
            GameRoot.Instance.Hide(this.gameObject);
        });
        //展示banner广告
        LSBannerAd.Instance.showBannerAd((bool res)=>{
                Debug.Log ("Developer callback showBannerAd = " + res);
        });

        RequestData();
    }

    void RequestData()
    {
        MonoBaseMgr<NetworkTool>.Instance().GET<InviteDataModel>(HttpManager.URL_INVITE_AWARD, null, (string res, InviteDataModel model)=>{
            SetupSubUI(model);
        }, (string error)=>{
            Debug.Log(error);
        });
    }

    public void SetupSubUI(InviteDataModel model){
        // Each entry's id is overwritten with its 1-based position, so the third entry is shown
        // with id 3 whatever the server sent.
        int i = 1;
        foreach (var item in model.list)
        {
            item.id = i;
            RankingHelp_item item1 = GameObject.Instantiate(subItem,subItem.transform.parent).GetComponent<RankingHelp_item>();
            item1.Init(item);
            item1.gameObject.SetActive(true);
            i ++;
        }
    }
    
}
