/*
 * Banner ad wrapper living on a DontDestroyOnLoad GameObject created on first access to Instance.
 * Each load or show installs a new BannerCallbackLister that turns SDK events into one
 * Action<bool>, so only the most recent caller's callback hears results; removeBannerAd clears the
 * banner and immediately loads another, and hideBannerAd with reshowBannerAd toggle the one
 * already loaded.
 */
using System;
using System.Collections.Generic;
using AnyThinkAds.Api;
using UnityEngine;

public class LSBannerAd : MonoBehaviour
{
    private static LSBannerAd _instance;
    public static LSBannerAd GetInstance()
    {
        return LSBannerAd.Instance;
    }

    public static LSBannerAd Instance
    {
        get
        {
            // The check also catches a destroyed instance, since Unity objects compare equal to
            // null after destruction, so a new GameObject is made then.
            if (_instance == null)
            {
                GameObject go = new GameObject("LSBannerAd");
                _instance = go.AddComponent<LSBannerAd>();
                GameObject.DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    private BannerCallbackLister bannerCallback;
    /// <summary>
    /// Only load, load failure and close-button taps reach the callback, as true, false and true;
    /// the other events just log. The callback can therefore fire more than once, e.g. true on load
    /// and true again when the close button is tapped.
    /// </summary>
    private class BannerCallbackLister : ATBannerAdListener
    {
        private Action<bool> callback;
        public BannerCallbackLister(Action<bool> callback)
        {
            this.callback = callback;
        }

        public void onAdAutoRefresh(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onAdAutoRefresh :" + placementId);
        }

        public void onAdAutoRefreshFail(string placementId, string code, string message)
        {
            Debug.Log("Developer callback onAdAutoRefreshFail : " + placementId + "--code:" + code + "--msg:" + message);
        }

        public void onAdClick(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onAdClick :" + placementId);
        }

        public void onAdClose(string placementId)
        {
            Debug.Log("Developer callback onAdClose :" + placementId);
        }

        public void onAdImpress(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onAdImpress :" + placementId);
        }

        public void onAdLoad(string placementId)
        {
            callback(true);
            Debug.Log("Developer callback onAdLoad :" + placementId);
        }

        public void onAdLoadFail(string placementId, string code, string message)
        {
            callback(false);
            Debug.Log("Developer callback onAdLoadFail : : " + placementId + "--code:" + code + "--msg:" + message);
        }

        public void onAdCloseButtonTapped(string placementId, ATCallbackInfo callbackInfo)
        {
            callback(true);
            Debug.Log("Developer callback onAdCloseButtonTapped :" + placementId);
        }
    }




    // banner加载
    public void loadBannerAd(Action<bool> callback)
    {
        bannerCallback = new BannerCallbackLister(callback);
        ATBannerAd.Instance.setListener(bannerCallback);

        Dictionary<string, object> localInfo = new Dictionary<string, object>();
        // Requested size is the full screen width by 200, and the same width is passed again as
        // the inline adaptive width, with the current orientation.
        var bannerSize = new ATSize(Screen.width, 200, true);
        localInfo.Add(ATBannerAdLoadingExtra.kATBannerAdLoadingExtraBannerAdSizeStruct, bannerSize);
        localInfo.Add(ATBannerAdLoadingExtra.kATBannerAdLoadingExtraInlineAdaptiveWidth, bannerSize.width);
        localInfo.Add(ATBannerAdLoadingExtra.kATBannerAdLoadingExtraInlineAdaptiveOrientation, ATBannerAdLoadingExtra.kATBannerAdLoadingExtraInlineAdaptiveOrientationCurrent);
        // Loads under placementId_Native, as do all the show, hide and clean calls here.
        ATBannerAd.Instance.loadBannerAd(LSAdManager.placementId_Native, localInfo);
    }
    //显示banner广告
    public void showBannerAd(Action<bool> callback)
    {
        bannerCallback = new BannerCallbackLister(callback);
        ATBannerAd.Instance.setListener(bannerCallback);
        // Shows at the bottom position; reshowBannerAd calls show without a position.
        ATBannerAd.Instance.showBannerAd(LSAdManager.placementId_Native, ATBannerAdLoadingExtra.kATBannerAdShowingPisitionBottom);
    }

    //移除banner广告
    public void removeBannerAd()
    {
        ATBannerAd.Instance.cleanBannerAd(LSAdManager.placementId_Native);
        // Reloading right after cleaning keeps a banner ready, and replaces the listener with one
        // that only logs.
        loadBannerAd((res) =>
        {
            Debug.Log("loadBannerAd = " + res.ToString());
        });
    }

    //隐藏banner广告
    public void hideBannerAd()
    {
        ATBannerAd.Instance.hideBannerAd(LSAdManager.placementId_Native);
    }

    //使用加载的banner广告
    public void reshowBannerAd()
    {
        ATBannerAd.Instance.showBannerAd(LSAdManager.placementId_Native);
    }
}
