/*
 * Shows the reward toast: a background spinning once every 4 s without end, the award text set by
 * ShowModel, and the total balance from GameManager's homeInfo, read at start and again 2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PureRedToast : MonoBehaviour
{
    public Image bgImg;
    public Image contentBg;
    public Text moneyTxt;
    public Text allMoneyTxt;
    void Start()
    {
        Vector3 toValue = new Vector3(0, 0, -360);
        //无限次旋转
        bgImg.transform.DOLocalRotate(toValue, 4f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
        allMoneyTxt.text = MonoBaseMgr<GameManager>.Instance().homeInfo.balance + "元";
        LSBannerAd.Instance.showBannerAd((bool res)=>{
                Debug.Log ("Developer callback showBannerAd = " + res);
        });
        StartCoroutine(UpdateMoney());
    }

    /// <summary>
    /// The second read picks up a balance that changed after the toast opened.
    /// </summary>
    IEnumerator UpdateMoney()
    {
        yield return new WaitForSeconds(2f);
        allMoneyTxt.text = MonoBaseMgr<GameManager>.Instance().homeInfo.balance + "元";
    }
    public void ShowModel(TxtToastModel model)
    {
        moneyTxt.text = model.content;
    }

    public void ExitAction()
    {
        LSBannerAd.Instance.removeBannerAd();
        Destroy(gameObject);
    }

    /// <summary>
    /// RedPacket is opened before this toast removes its banner and destroys itself.
    /// </summary>
    public void CashAction()
    {
        GameRoot.Instance.ShowUI("RedPacket");
        ExitAction();
    }
    
}
