/*
 * Runs the phone-bill panel: on open it shows a banner ad and loads the user's phone balance and
 * bound number, then lets the user bind or unbind a number and request a phone-bill exchange.
 * phoneModel holds the last server reply, and each bind or unbind success calls RequestData again,
 * so the model, texts and button sprite follow the server. The close button removes the banner
 * before hiding the panel.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PhoneConvert : MonoBehaviour
{
    public Text phoneTxt;
    public InputField inputTxt;
    public Button bindBtn;

    public PhoneModel phoneModel;
    private void Awake()
    {
        // Zero scale here lets Start's 0.3 s tween grow the panel from nothing.
        transform.Find("BgImage").DOScale(new Vector3(0f, 0f, 0f), 0.0f);
        BaseMgr<LSReportManager>.Instance().Report("phonebill_pop2_show");
    }

    void Start()
    {
        transform.Find("BgImage").DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.3f);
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

    /// <summary>
    /// On success the balance gets a 元 suffix and the input field is filled with the bound number;
    /// a null or empty phone shows the bind sprite, and any other value shows the unbind sprite.
    /// Failures go to ShowNetWorkError and leave the old values in place.
    /// </summary>
    public void RequestData()
    {
        MonoBaseMgr<NetworkTool>.Instance().GET<PhoneModel>(HttpManager.URL_GET_USER_PHONE, null, (string res, PhoneModel model)=>{
            phoneModel = model;
            phoneTxt.text = model.phoneBalance + "元";
            inputTxt.text = model.phone;
            if (model.phone == null || model.phone.Length == 0) {
                bindBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/phone_bind_btn");
            }else{
                bindBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Toast/phone_unbind_btn");
            }
        }, (string error)=>{
            GameRoot.Instance.ShowNetWorkError(error);
        });
    }

    /// <summary>
    /// Only the length is checked: exactly 11 characters pass, so a 10-character input is rejected
    /// and any 11 characters, digits or not, are accepted.
    /// </summary>
    bool isPhoneNum(string num){
        if (num.Length == 11) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// phoneModel is null until the first RequestData succeeds, and until then the tap does
    /// nothing. Bind or unbind is chosen from the server state, not from the input field.
    /// </summary>
    public void BindPhoneAction()
    {
        BaseMgr<LSReportManager>.Instance().Report("phonebill_bindphone_click");
        if (phoneModel == null) return;
        if (phoneModel.phone == null || phoneModel.phone.Length == 0) {
            if (!isPhoneNum(inputTxt.text)) {
                GameRoot.Instance.ShowToast("请输入正确的手机号");
                return;
            }
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["phone"] = inputTxt.text;
            // Success fetches the model again first, so the next tap sees a bound phone and takes
            // the unbind path.
            MonoBaseMgr<NetworkTool>.Instance().POST<BaseModel>(HttpManager.URL_BIND_PHONE, parameters, (string res, BaseModel model)=>{
                RequestData();
                GameRoot.Instance.ShowToast("绑定成功");
            }, (string error)=>{
                GameRoot.Instance.ShowNetWorkError(error);
            });
        }else{
            MonoBaseMgr<NetworkTool>.Instance().GET<BaseModel>(HttpManager.URL_DE_BIND_PHONE, null, (string res, BaseModel model)=>{
                RequestData();
                GameRoot.Instance.ShowToast("解绑成功");
            }, (string error)=>{
                GameRoot.Instance.ShowNetWorkError(error);
            });
        }
    }

    /// <summary>
    /// The three carrier buttons differ only in their log line; CashPhoneData posts no parameters,
    /// so the server gets the same request from each.
    /// </summary>
    public void CashAction1()
    {
        Debug.Log("移动");
        CashPhoneData();
    }

    public void CashAction2()
    {
        Debug.Log("电信");
        CashPhoneData();
    }

    public void CashAction3()
    {
        Debug.Log("联通");
        CashPhoneData();
    }

    public void CashPhoneData()
    {
        MonoBaseMgr<NetworkTool>.Instance().POST<RedCashResult>(HttpManager.URL_PHONE_EXCHANGE, null, (string res, RedCashResult model)=>{
            GameRoot.Instance.ShowToast(model.msg);
         }, (string error)=>{
             GameRoot.Instance.ShowNetWorkError(error);
         });
    }

    
}
