using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    ///  <summary> 
    ///  Represents the positions you can place a banner advertisements in. 
    ///  </summary>
    public enum AdPosition
    {
        /// <summary>Place the banner ad at the top of the screen.</summary>
        Top,

        /// <summary>Place the banner ad at the bottom of the screen.</summary>
        Bottom,

        /// <summary>Place the banner ad on the top left of the screen.</summary>
        TopLeft,

        /// <summary>Place the banner ad on the top right of the screen.</summary>
        TopRight,

        /// <summary>Place the banner ad on the bottom left of the screen.</summary>
        BottomLeft,

        /// <summary>Place the banner ad on the bottom right of the screen.</summary>
        BottomRight,

        /// <summary>Place the banner ad in the center of the screen.</summary>
        Center
    }
}
