using GoogleMobileAds.Api;

namespace ZALVALIX
{
    public static class FAdsK
    {
        const string AdUnitId = "interstitial";
        static InterstitialAd interstitial;

        /// <summary>
        /// Shows an interstitial, loading one first when none is ready. Returns whether it showed.
        /// </summary>
        public static bool ShowAds()
        {
            if (interstitial == null || !interstitial.IsLoaded())
            {
                interstitial = new InterstitialAd(AdUnitId);
                interstitial.LoadAd(new AdRequest.Builder().Build());
            }
            if (!interstitial.IsLoaded()) return false;
            interstitial.Show();
            return true;
        }
    }
}
