/*
 * Runs the seven-day phone-bill sign-in panel. Start shows a banner, pulses the sign button and
 * fetches the sign list; SetupSubUI then fills six day rows, the seventh-day slot, the balance and
 * the button state. Signing plays a rewarded video, and after a watched video RequestData posts
 * the claim and fetches the list again, so the panel redraws in its new state. The close button
 * opens PassCash first when GameManager.isLaunched is false.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PhonePacket : MonoBehaviour
{
    public GameObject phonePacket_Item;

    public Image itemImageSeven;
    public Text titleTxtSeven;
    public Text contentTxtSeven;
    public Button signVideoBtn;

    public Text phoneTxt;
    
    Sequence seq;
    void Awake()
    {
        transform.Find("BgImage").DOScale(new Vector3(0f, 0f, 0f), 0.0f);

        BaseMgr<LSReportManager>.Instance().Report("phonebill_pop_show");
        GameRoot.Instance.PlayVoiceAudio(GameRoot.Instance.conf.phoneMoneyClip);
    }

    void Start()
    {
        phonePacket_Item.gameObject.SetActive(false);
        // This loop pulses the sign button between 0.9 and 1.1 scale, taking 0.8 s in each
        // direction, and repeats until today is claimed.
        seq = DOTween.Sequence();
        // The zero-length first tween snaps the scale to 0.9 at the start of each loop, so one
        // loop lasts 1.6 s.
        Tweener t1 = signVideoBtn.gameObject.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0);
        seq.Append(t1);
        Tweener t2 = signVideoBtn.gameObject.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.8f);
        seq.Append(t2);
        Tweener t3 = signVideoBtn.gameObject.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.8f);
        seq.Append(t3);
        seq.SetLoops(-1);

        transform.Find("BgImage").DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.3f);
        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(() =>  {
            if (!MonoBaseMgr<GameManager>.Instance().isLaunched) {
                GameRoot.Instance.ShowUI("PassCash");
            }
            //关闭banner广告
            LSBannerAd.Instance.removeBannerAd();

            GameRoot.Instance.Hide(this.gameObject);
        });
        //展示banner广告
        LSBannerAd.Instance.showBannerAd((bool res)=>{
                Debug.Log ("Developer callback showBannerAd = " + res);
        });
        RequestSignList();
    }

    public void RequestSignList()
    {
        MonoBaseMgr<NetworkTool>.Instance().GET<PhonePacketModel>(HttpManager.URL_SIGN_LIST, null, (string res, PhonePacketModel model)=>{
            SetupSubUI(model);
        }, (string error)=>{
            GameRoot.Instance.ShowNetWorkError(error);
        });
    }

    /// <summary>
    /// With fewer than seven entries the panel is left untouched, balance included. Entries 0 to 5
    /// become rows, and entry 6 fills the separate seventh-day slot, which shows its id as the day
    /// number and its awardNum in yuan.
    /// </summary>
    void SetupSubUI(PhonePacketModel model){
        if (model.signVOS.Count < 7) {
            return;
        }
        phoneTxt.text = model.phoneBalance + "元";
        List<PhonePacketItemModel> subList = model.signVOS.GetRange(0, 6);
        // Every child under the row parent is hidden first, including the template and any rows
        // from an earlier call, so a refresh after signing shows only the six new rows.
        for (int i = 0; i < phonePacket_Item.transform.parent.childCount; i++) {
            phonePacket_Item.transform.parent.GetChild(i).gameObject.SetActive(false);
        }
        foreach (var subModel in subList)
        {
            PhonePacket_item item = GameObject.Instantiate(phonePacket_Item, phonePacket_Item.transform.parent).GetComponent<PhonePacket_item>();
            item.Init(subModel);
            item.gameObject.SetActive(true);
        }
        titleTxtSeven.text = "第" + model.signVOS[6].id.ToString() + "天";
        contentTxtSeven.text = model.signVOS[6].awardNum.ToString() + "元";

        // receiveStatus 1 means today can be claimed. Otherwise the button is disabled and its
        // pulse stops.
        if (model.receiveStatus == 1) {
            signVideoBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/phone_sign");
            signVideoBtn.enabled = true;
        }else{
            signVideoBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/phone_tomorrow");
            // Disabling the Button component stops taps, and killing the sequence ends the pulse
            // at whatever scale it had reached.
            signVideoBtn.enabled = false;
            seq.Kill();
        }
    }

    public void SignWithVideo()
    {
        BaseMgr<LSReportManager>.Instance().Report("phonebill_sign_button_video");
        BaseMgr<LSReportManager>.Instance().Report("phonebill_sign_click");
        LSRewardAd.Instance.showVideo(true,(bool res)=>{
         if (res) {
                // The video result is handled on the main thread through Loom before any network
                // or UI work starts.
                Loom.QueueOnMainThread((param) =>
                {
                    RequestData();
                }, null);
            }
          });
    }

    void RequestData()
    {
        // The video view is reported with an empty callback, and the claim POST does not wait for
        // it.
        BaseMgr<LSReportManager>.Instance().GameReport("video", null, 1, (VideoResultModel model)=>{
        });
        MonoBaseMgr<NetworkTool>.Instance().POST<BaseModel>(HttpManager.URL_SIGN_RECEIVE, null, (string res, BaseModel model)=>{
            RequestSignList();
        }, (string error)=>{
            GameRoot.Instance.ShowNetWorkError(error);
        });
    }

    /// <summary>
    /// 话费兑换
    /// </summary>
    public void CashPhoneAction()
    {
        GameRoot.Instance.ShowUI("PhoneConvert");
    }
    
}
