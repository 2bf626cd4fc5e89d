// Stand-in for the AnyThink interstitial API: a load is ready at once, a show plays through and closes.
using System.Collections.Generic;

namespace AnyThinkAds.Api
{
    public interface ATInterstitialAdListener
    {
        void onInterstitialAdLoad(string placementId);
        void onInterstitialAdLoadFail(string placementId, string code, string message);
        void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdFailedToShow(string placementId);
        void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message);
    }

    public class ATInterstitialAd
    {
        public static readonly ATInterstitialAd Instance = new ATInterstitialAd();

        ATInterstitialAdListener listener;
        readonly ATPlacements placements = new ATPlacements();

        public void setListener(ATInterstitialAdListener listener)
        {
            this.listener = listener;
        }

        public void loadInterstitialAd(string placementId, Dictionary<string, string> pairs)
        {
            placements.Load(placementId);
            if (listener != null)
            {
                listener.onInterstitialAdLoad(placementId);
            }
        }

        public bool hasInterstitialAdReady(string placementId)
        {
            return placements.IsReady(placementId);
        }

        /// <summary>
        /// Every callback fires inside this call, before it returns, unlike the SDK, where they
        /// arrive as the ad plays and the viewer closes it.
        /// </summary>
        public void showInterstitialAd(string placementId)
        {
            if (!placements.Take(placementId) || listener == null)
            {
                return;
            }
            ATInterstitialAdListener current = listener;
            ATCallbackInfo info = new ATCallbackInfo();
            current.onInterstitialAdShow(placementId, info);
            current.onInterstitialAdStartPlayingVideo(placementId, info);
            current.onInterstitialAdEndPlayingVideo(placementId, info);
            current.onInterstitialAdClose(placementId, info);
        }
    }
}
