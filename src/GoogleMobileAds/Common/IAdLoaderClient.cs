using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    ///  <summary>
    ///  The AdLoader class is used to load different types of native ad formats.
    ///  Initialize an AdLoader's list of
    ///  <type>NativeAdType</type> types.
    ///  </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Raised when a custom native template ad has loaded. OnAdFailedToLoad is raised instead
        /// when the request fails.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Initiates a network request for native ads with the specified configurations.
        /// </summary>
        /// <param name="request">Request.</param>
        void LoadAd(AdRequest request);
    }
}
