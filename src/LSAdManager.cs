/*
 * Ad setup singleton: Init starts the ad SDK with the app id and key, turns on its debug logging,
 * and preloads the rewarded, banner and interstitial ads through their own managers, logging each
 * load result. RequestToponAvg posts a JSON body to an average-eCPM endpoint and stores the
 * returned avg in toponEcpm; the classes below are the serializable shapes of the ad responses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AnyThinkAds.Api;
using LitJson;

public class LSAdManager : MonoBaseMgr<LSAdManager>
{
    //应用Id
    public static string lsAdAppId = "YOUR_APP_ID";
    //广告配置Key
    public static string lsAdAppKey = "YOUR_APP_KEY";
    //开屏
    public static string placementId_Splash = "YOUR_SPLASH_PLACEMENT_ID";
    //视频
    public static string placementId_Reward = "YOUR_REWARD_PLACEMENT_ID";
    //原生
    public static string placementId_Native = "YOUR_NATIVE_PLACEMENT_ID";
    //插屏
    public static string placementId_Interstitial = "YOUR_INTERSTITIAL_PLACEMENT_ID";

    public static string placementId_Full = "YOUR_FULL_PLACEMENT_ID";

    /// <summary>
    /// Stays 0 until a RequestToponAvg response arrives; a failed request leaves the previous
    /// value.
    /// </summary>
    public int toponEcpm;
    public void Init()
    {
        ATSDKAPI.initSDK(lsAdAppId, lsAdAppKey, new LSAdInit());
        ATSDKAPI.setLogDebug(true);
        LSRewardAd.Instance.loadVideo(res =>
        {
            Debug.Log("预加载激励广告  =" + res.ToString());
        });
        LSBannerAd.Instance.loadBannerAd(res =>
        {
            Debug.Log("预加载banner广告  =" + res.ToString());
        });
        LSInterstitialAd.Instance.loadInterstitialAd(res =>
        {
            Debug.Log("预加载插屏广告和全屏广告  =" + res.ToString());
        });
    }

    //请求平均ecpm
    public void RequestToponAvg(string str)
    {
        Debug.Log("Enter RequestToponAvg");
        Loom.QueueOnMainThread((parm) =>
        {

            Debug.Log("111 RequestToponAvg");
            // The POST body is the caller's str passed through unchanged; the success callback
            // reads model.avg, the error callback only logs.
            NetworkTool.Instance().PostBodyJson<LSAdResultModel>(HttpManager.URL_TOPON_AVG, null, str, (string res, LSAdResultModel model) =>
            {
                Debug.Log("URL_TOPON_AVG = " + res);
                toponEcpm = model.avg;
            }, (string error) =>
            {
                Debug.Log("URL_TOPON_AVG = " + error);
            });
            Debug.Log("222 RequestToponAvg");
        }, null);
    }
}

public class LSAdInit : ATSDKInitListener
{
    /// <summary>
    /// These listener methods only log, and Init does not wait on either of them before starting
    /// the preloads.
    /// </summary>
    public void initFail(string message) { Debug.Log("初始化广告失败"); }
    public void initSuccess() { Debug.Log("初始化广告成功"); }
}
//广告聚合请求的返回model
[Serializable]
public class LSAdModel
{
    public List<LSAdItemModel> list;
}

[Serializable]
public class LSAdItemModel
{
    //广告渠道Id
    public int id;
    //包名
    public string pkg;
    //广告渠道
    public string appId;
    //广告位id
    public string slotId;
    //ecpm
    public int ecpm;
    //排序号--聚合使用算法
    public int sort;
    //备注
    public string remark;
}

[Serializable]
public class LSAdResultModel
{
    public int avg;
}
