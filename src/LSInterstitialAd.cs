/*
 * Wraps the AnyThink interstitial SDK behind a lazily created singleton that survives scene loads.
 * The SDK holds one listener at a time. Each load or show call installs a new
 * InterstitalCallbackLister around its own callback, so events go to the callback of the most
 * recent call. Loading always requests both the Interstitial and the Full placements. Showing
 * picks Full for type 1 and Interstitial for any other type; if that placement is not ready, it
 * reports false and starts a load. Closing an ad starts a fresh load, which swaps in a listener
 * with an empty callback.
 */
using AnyThinkAds.Api;
using System.Collections.Generic;
using UnityEngine;

public class LSInterstitialAd : MonoBehaviour
{
    private static LSInterstitialAd _instance;

    public static LSInterstitialAd Instance
    {
        get
        {
            // The first access creates the GameObject and marks it DontDestroyOnLoad, so later
            // scenes reuse the same instance.
            if (_instance == null)
            {
                GameObject go = new GameObject("LSInterstitialAd");
                _instance = go.AddComponent<LSInterstitialAd>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    public static LSInterstitialAd GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// Set by showInterstitialAd before showing, so onInterstitialAdShow can tell a forced show
    /// apart.
    /// </summary>
    private int type; // 0普通  1强制

    private InterstitalCallbackLister interstitalLister;


    /// <summary>
    /// The wrapped callback gets true on load and on close, and false on load failure or show
    /// failure. Play failures only log.
    /// </summary>
    private class InterstitalCallbackLister : ATInterstitialAdListener
    {
        private System.Action<bool> callback;
        public InterstitalCallbackLister(System.Action<bool> callback)
        {
            this.callback = callback;
        }
        public void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onInterstitialAdClick :" + placementId);
        }
        public void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo)
        {
            // The caller hears of the close before the reload below replaces this listener.
            callback(true);
            Debug.Log("Developer callback onInterstitialAdClose :" + placementId);
            LSInterstitialAd.Instance.loadInterstitialAd((res) => { });
        }

        public void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onInterstitialAdEndPlayingVideo :" + placementId);
        }

        public void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message)
        {
            Debug.Log("Developer callback onInterstitialAdFailedToPlayVideo :" + placementId+"--code:"+code+"--msg:"+message);
        }

        public void onInterstitialAdLoad(string placementId)
        {
            callback(true);
            Debug.Log("Developer callback onInterstitialAdLoad :" + placementId);
        }

        public void onInterstitialAdLoadFail(string placementId, string code, string message)
        {
            callback(false);
            Debug.Log("Developer callback onInterstitialAdLoadFail :" + placementId+"--code:"+code+"--msg:"+ message);
        }

        public void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onInterstitialAdShow :" + placementId);
            //这里特殊处理，展示强制视频成功后调用游戏动作
            if(LSInterstitialAd.Instance.type == 1) //强制视频类型
            {
                // Reached only for forced shows. Other code is told through PlayedRewardAndFull,
                // and the ad source price is reported.
                Messenger.Broadcast(MessageEventDef.PlayedRewardAndFull.ToString());
                BaseMgr<LSReportManager>.Instance().GameEventKeyReport("fullVideo", callbackInfo.adsource_price.ToString() ?? "", (model) => { });
            }
        }

        public void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onInterstitialAdStartPlayingVideo :" + placementId);
        }

        public void onInterstitialAdFailedToShow(string placementId)
        {
            callback(false);
            Debug.Log("Developer callback onInterstitialAdFailedToShow :" + placementId);
        }
    }

    public void loadInterstitialAd(System.Action<bool> callback)
    {
        interstitalLister = new InterstitalCallbackLister(callback);
        ATInterstitialAd.Instance.setListener(interstitalLister);
        Dictionary<string, string> map = new Dictionary<string, string>();
        map.Add("UseRewardedVideoAsInterstitial", "1");
        // Both placements load with the same map and report to the one listener, so the callback
        // can be called once for each placement.
        ATInterstitialAd.Instance.loadInterstitialAd(LSAdManager.placementId_Interstitial,map);
        ATInterstitialAd.Instance.loadInterstitialAd(LSAdManager.placementId_Full, map);
    }

    //0普通 1强制
    public void showInterstitialAd(int type,System.Action<bool> callback)
    {
        this.type = type;
        if (this.type == 1)
        {
            // Type 1 shows the Full placement after a report and a toast saying the video can be
            // closed after five seconds.
            if (ATInterstitialAd.Instance.hasInterstitialAdReady(LSAdManager.placementId_Full))
            {
                //强制视频报点
                BaseMgr<LSReportManager>.Instance().Report("force_fullvideo");
                LSMutualManager.Ins.Toast("视频5秒后可关闭");
                interstitalLister = new InterstitalCallbackLister(callback);
                ATInterstitialAd.Instance.setListener(interstitalLister);
                ATInterstitialAd.Instance.showInterstitialAd(LSAdManager.placementId_Full);
            }
            else
            {
                // When no ad is ready, the caller gets false and a background load starts.
                callback(false);
                loadInterstitialAd((res) => { });
            }
        }
        else
        {
            // Any type other than 1 is treated as normal and uses the Interstitial placement.
            if (ATInterstitialAd.Instance.hasInterstitialAdReady(LSAdManager.placementId_Interstitial))
            {
                interstitalLister = new InterstitalCallbackLister(callback);
                ATInterstitialAd.Instance.setListener(interstitalLister);
                ATInterstitialAd.Instance.showInterstitialAd(LSAdManager.placementId_Interstitial);
            }
            else
            {
                callback(false);
                loadInterstitialAd((res) => { });
            }
        }

    }
}
