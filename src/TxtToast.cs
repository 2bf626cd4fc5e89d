using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text pop-up: title, content and one button. The button runs the callback and closes; the close
/// button only closes.
/// Children: "BgImage" (scaled in), "BgImage/CloseBtn" (Button), "BgImage/TitleTxt" (Text),
/// "BgImage/ContentTxt" (Text), "BgImage/SureBtn" (Button) with "BgImage/SureBtn/Text" (Text),
/// "BgImage/RedImage" (Image, shown for type 1).
/// </summary>
public class TxtToast : MonoBehaviour
{
    private Action callBack;
    private Action<bool> resultCallBack;

    void Awake()
    {
        transform.Find("BgImage").DOScale(new Vector3(0, 0, 0), 0);
    }

    void Start()
    {
        transform.Find("BgImage").DOScale(new Vector3(1, 1, 1), 0.3f);
        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ExitAction();
        });
        transform.Find("BgImage/SureBtn").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SureAction();
        });
    }

    /// <summary>
    /// type 0 is a plain message, type 1 a red packet (shows the red packet image).
    /// </summary>
    public void ShowModel(TxtToastModel model)
    {
        transform.Find("BgImage/TitleTxt").GetComponent<Text>().text = model.title;
        transform.Find("BgImage/ContentTxt").GetComponent<Text>().text = model.content;
        transform.Find("BgImage/SureBtn/Text").GetComponent<Text>().text = model.btnTxt;
        transform.Find("BgImage/RedImage").gameObject.SetActive(model.type == 1);
    }

    public void ShowModel(TxtToastModel model, Action<bool> callBack)
    {
        ShowModel(model);
        resultCallBack = callBack;
    }

    public void CallBackAction(Action callBack)
    {
        this.callBack = callBack;
    }

    private void SureAction()
    {
        if (callBack != null)
        {
            callBack();
        }
        if (resultCallBack != null)
        {
            resultCallBack(true);
        }
        ExitAction();
    }

    public void ExitAction()
    {
        GameRoot.Instance.Hide(gameObject);
    }
}
