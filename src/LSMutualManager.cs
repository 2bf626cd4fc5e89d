using System;
using UnityEngine;

/// <summary>
/// The second ad network and the device toast, reached through the Android activity. Lives on
/// the object named "LSMutualManager" (kept across scenes), which receives the video answer by
/// UnitySendMessage.
/// </summary>
public class LSMutualManager : MonoBehaviour
{
    public static LSMutualManager Ins;

    //广告列表中本渠道的配置
    public LSAdItemModel itemModel;

    private Action<bool> videoCallback;

    private void Awake()
    {
        // The Launching scene is loaded again after a logout; the kept object stays the one.
        if (Ins != null && Ins != this)
        {
            Destroy(gameObject);
            return;
        }
        Ins = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        RequestAdList();
    }

    //请求广告配置
    private void RequestAdList()
    {
        NetworkTool.Instance().GET<LSAdModel>(HttpManager.URL_AD_LIST, null, (string res, LSAdModel model) =>
        {
            Debug.Log("URL_AD_LIST = " + res);
            if (model != null && model.list != null && model.list.Count > 0)
            {
                itemModel = model.list[0];
            }
        }, (string error) =>
        {
            Debug.Log("URL_AD_LIST error = " + error);
        });
    }

    public void Toast(string text)
    {
        CallingNativeMethods.GetActivity().Call("Toast", text);
    }

    public void ShowSplashActivity()
    {
        CallingNativeMethods.GetActivity().Call("ShowSplashActivity");
    }

    public void YlbShowVideo(Action<bool> callback)
    {
        videoCallback = callback;
        CallingNativeMethods.GetActivity().Call("YlbShowVideo", itemModel.slotId);
    }

    //安卓回调 "1" 成功  "0" 失败
    public void YlbVideoResult(string result)
    {
        Debug.Log("YlbVideoResult = " + result);
        if (videoCallback != null)
        {
            videoCallback(result == "1");
        }
    }
}
