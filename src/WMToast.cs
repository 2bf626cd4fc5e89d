/*
 * Coupon pop-up that shrinks BgImage to zero and plays the coupon voice clip on Awake. On Start it
 * scales BgImage to full size over 0.3 s, then fetches the take-away coupon data. It fills the
 * four texts and the two QR images from the waimaiImgUrl part of that answer.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Take-away coupon pop-up: the names and the two QR codes (ele.me, Meituan) from the server.
/// </summary>
public class WMToast : MonoBehaviour
{
    public Text nameTxt;
    public Text gzhTxt;
    public Text wxTxt;
    public Text mtTxt;
    public Image elmQRImg;
    public Image mtQRImg;

    void Awake()
    {
        transform.Find("BgImage").DOScale(new Vector3(0, 0, 0), 0);
        GameRoot.Instance.PlayVoiceAudio(GameRoot.Instance.conf.wmCoponClip);
    }

    void Start()
    {
        transform.Find("BgImage").DOScale(new Vector3(1, 1, 1), 0.3f);
        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            GameRoot.Instance.Hide(gameObject);
        });
        RequestData();
    }

    private void RequestData()
    {
        MonoBaseMgr<NetworkTool>.Instance().GET<WaimaiModel>(HttpManager.URL_WAIMAI_COUPON, null, (res, model) =>
        {
            SetupSubUI(model.waimaiImgUrl);
        }, (error) => {
            // On failure the fields keep their scene values and the error goes to the shared
            // network-error display.
            GameRoot.Instance.ShowNetWorkError(error);
        });
    }

    private void SetupSubUI(WaimaiDetailModel model)
    {
        nameTxt.text = model.name;
        gzhTxt.text = model.gzh;
        wxTxt.text = model.wx;
        mtTxt.text = model.mt;
        // The QR images load asynchronously from the given URLs, so they can appear after the
        // texts are set.
        AsyncImageDownload.Instance.SetAsyncImage(model.elmQR, elmQRImg);
        AsyncImageDownload.Instance.SetAsyncImage(model.mtQR, mtQRImg);
    }
}
