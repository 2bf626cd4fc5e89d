// Stand-in for the AnyThink banner API: a load is ready at once; a loaded banner is shown, hidden or cleaned.
using System.Collections.Generic;

namespace AnyThinkAds.Api
{
    public interface ATBannerAdListener
    {
        void onAdLoad(string placementId);
        void onAdLoadFail(string placementId, string code, string message);
        void onAdImpress(string placementId, ATCallbackInfo callbackInfo);
        void onAdClick(string placementId, ATCallbackInfo callbackInfo);
        void onAdAutoRefresh(string placementId, ATCallbackInfo callbackInfo);
        void onAdAutoRefreshFail(string placementId, string code, string message);
        void onAdClose(string placementId);
        void onAdCloseButtonTapped(string placementId, ATCallbackInfo callbackInfo);
    }

    public class ATBannerAd
    {
        public static readonly ATBannerAd Instance = new ATBannerAd();

        ATBannerAdListener listener;
        readonly ATPlacements placements = new ATPlacements();
        readonly HashSet<string> shown = new HashSet<string>();

        public void setListener(ATBannerAdListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// The size extras in pairs are ignored in this stub, while the AnyThink SDK sizes the
        /// banner from them.
        /// </summary>
        public void loadBannerAd(string placementId, Dictionary<string, object> pairs)
        {
            placements.Load(placementId);
            if (listener != null)
            {
                listener.onAdLoad(placementId);
            }
        }

        /// <summary>
        /// The position is ignored in this stub, unlike the AnyThink SDK, which places the banner
        /// at the named position.
        /// </summary>
        public void showBannerAd(string placementId, string position)
        {
            showBannerAd(placementId);
        }

        public void showBannerAd(string placementId)
        {
            if (!placements.IsReady(placementId) || shown.Contains(placementId))
            {
                return;
            }
            shown.Add(placementId);
            if (listener != null)
            {
                listener.onAdImpress(placementId, new ATCallbackInfo());
            }
        }

        public void hideBannerAd(string placementId)
        {
            shown.Remove(placementId);
        }

        public void cleanBannerAd(string placementId)
        {
            shown.Remove(placementId);
            placements.Take(placementId);
        }

        // Stand-in only: lets the host and tests see whether the banner is on screen.
        public bool isBannerShown(string placementId)
        {
            return shown.Contains(placementId);
        }
    }
}
