using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the ad format of native adverts.
    /// </summary>
    public enum NativeAdType {
        /// The native ad format where assets are defined in a dictionary.
        CustomTemplate
    }
}
