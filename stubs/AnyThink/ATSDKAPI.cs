// Stand-in for the AnyThink (TopOn) ad SDK for Unity: SDK start-up and the shared callback types.
using System.Collections.Generic;

namespace AnyThinkAds.Api
{
    public interface ATSDKInitListener
    {
        void initSuccess();
        void initFail(string message);
    }

    public class ATSDKAPI
    {
        public static void initSDK(string appId, string appKey, ATSDKInitListener listener)
        {
            if (listener != null)
            {
                listener.initSuccess();
            }
        }

        public static void setLogDebug(bool isDebug)
        {
        }
    }

    // What the SDK tells about one shown ad.
    public class ATCallbackInfo
    {
        public double adsource_price = 10;
    }

    public class ATSize
    {
        public int width;
        public int height;
        public bool usesPixel;

        public ATSize(int width, int height, bool usesPixel = false)
        {
            this.width = width;
            this.height = height;
            this.usesPixel = usesPixel;
        }
    }

    public class ATBannerAdLoadingExtra
    {
        public const string kATBannerAdLoadingExtraBannerAdSizeStruct = "banner_ad_size_struct";
        public const string kATBannerAdLoadingExtraInlineAdaptiveWidth = "inline_adaptive_width";
        public const string kATBannerAdLoadingExtraInlineAdaptiveOrientation = "inline_adaptive_orientation";
        public const int kATBannerAdLoadingExtraInlineAdaptiveOrientationCurrent = 0;
        public const string kATBannerAdShowingPisitionBottom = "bottom";
    }

    // Ready placements of one ad kind: a load makes a placement ready, a show uses it up.
    class ATPlacements
    {
        readonly HashSet<string> ready = new HashSet<string>();

        public void Load(string placementId) { ready.Add(placementId); }
        public bool IsReady(string placementId) { return ready.Contains(placementId); }
        public bool Take(string placementId) { return ready.Remove(placementId); }
    }
}
