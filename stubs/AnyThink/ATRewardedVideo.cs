// Stand-in for the AnyThink rewarded-video API: a load is ready at once, a show plays through to the reward
// unless the viewer closes it early (Engine.CloseNextVideoEarly).
using System.Collections.Generic;
using UnityEngine;

namespace AnyThinkAds.Api
{
    public interface ATRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string placementId);
        void onRewardedVideoAdLoadFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo);
        void onReward(string placementId, ATCallbackInfo callbackInfo);
    }

    public class ATRewardedVideo
    {
        public static readonly ATRewardedVideo Instance = new ATRewardedVideo();

        ATRewardedVideoListener listener;
        readonly ATPlacements placements = new ATPlacements();

        public void setListener(ATRewardedVideoListener listener)
        {
            this.listener = listener;
        }

        public void loadVideoAd(string placementId, Dictionary<string, string> pairs)
        {
            placements.Load(placementId);
            if (listener != null)
            {
                listener.onRewardedVideoAdLoaded(placementId);
            }
        }

        public bool hasAdReady(string placementId)
        {
            return placements.IsReady(placementId);
        }

        /// <summary>
        /// All callbacks, the reward included, fire inside this call before it returns, while in
        /// the SDK they arrive during playback and when the viewer closes the video.
        /// </summary>
        public void showAd(string placementId)
        {
            if (!placements.Take(placementId) || listener == null)
            {
                return;
            }
            // The listener that was set for this show hears the whole play, even if a callback sets another.
            ATRewardedVideoListener current = listener;
            ATCallbackInfo info = new ATCallbackInfo();
            bool watched = !Engine.CloseNextVideoEarly;
            Engine.CloseNextVideoEarly = false;
            current.onRewardedVideoAdPlayStart(placementId, info);
            if (watched)
            {
                current.onRewardedVideoAdPlayEnd(placementId, info);
                current.onReward(placementId, info);
            }
            current.onRewardedVideoAdPlayClosed(placementId, watched, info);
        }
    }
}
