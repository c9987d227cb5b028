using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // GoogleMobileAds.Common.IMobileAdsClient.
    public interface IMobileAdsClient
    {
        // GoogleMobileAds.MobileAds.Initialize implementation.
        void Initialize(string appId);

        // GoogleMobileAds.MobileAds.SetApplicationVolume implementation.
        void SetApplicationVolume(float volume);

        // GoogleMobileAds.MobileAds.SetApplicationMuted implementation.
        void SetApplicationMuted(bool muted);
    }
}
