using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    ///  <summary> 
    /// Represents a custom native template ad format. The asset keys that are guaranted to be present
    /// in this ad format are:
    /// "MainImage", "3:2 Image", "Logo", "Icon", "Headline", "Body", "CallToAction",
    /// "Advertiser", "Price" and "Store".
    ///  </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Returns the ID of the native ad format that the custom native ad adheres to. It is specified
        /// through the dashboard when creating a new ad unit id.
        /// </summary>
        /// <returns>The template identifier.</returns>
        string GetTemplateId();

        // Returns the image file for an image asset as a byte array, identifiable by the given key.
        //
        // For more details on what assets are available, see the following link:
        // https://developers.google.com/mobile-ads-sdk/docs/dfp/ios/native/click
        byte[] GetImageByteArray(string key);

        // Returns a list of available asset names as a string.
        List<string> GetAvailableAssetNames();

        // Gets the string value of an asset.
        string GetText(string key);

        // Let the Google Mobile Ads SDK handle the click.
        void PerformClick(string assetName);

        // Record the impression of the native ad.
        void RecordImpression();
    }
}
