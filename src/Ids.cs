/*
 * Holds store, social and share links and package names as string constants, plus a static array
 * of store links built from them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Links to be used with game link / show rating panel / speech bubble stuffs.
/// </summary>
public static class Ids {

    public const string APP_STORE_LINK = "market://details?id=com.ixmelix.parking";
    public const string FACEBOOK_LINK = "http://www.facebook.com/Ixmelix";
    public const string FACEBOOK_SHARE_LINK = "https://play.google.com/store/apps/details?id=com.ixmelix.parking";
    public const string MORE_GAMES_LINK = "https://play.google.com/store/apps/dev?id=DEVELOPER_ID";
    public const string YOUTUBE_TRAILER_LINK = "";
    public const string YOUTUBE_SUBSCRIBE_LINK = "https://www.youtube.com/user/Ixmelix?sub_confirmation=1";
    public const string IXMELIX_WEBSITE_LINK = "http://www.ixmelix.example";
    /// <summary>
    /// Built at compile time from other constants. Blank lines separate the store page, developer
    /// page, social page and video channel parts of the share message.
    /// </summary>
    public const string SHARE_TEXT = "Play New Game Ixmelix Parking on Google Play for FREE \n\n" + FACEBOOK_SHARE_LINK + "\n\nIxmelix on Google Play \n" + MORE_GAMES_LINK + "\n\nIxmelix on Facebook \nhttps://www.facebook.com/Ixmelix\n\nIxmelix on YouTube \n" + YOUTUBE_SUBSCRIBE_LINK;
    /// <summary>
    /// This is a prefix only; each entry of the array below adds a package name to it.
    /// </summary>
    public const string MARKET_LINK = "market://details?id=";
    
    /// <summary>
    /// The array is static readonly and is filled when the type is initialized. It can use the
    /// package name constants declared below it, because C# constants do not depend on declaration
    /// order.
    /// </summary>
    public static readonly string[] gameLinksForSpeechBubbles = {
        MARKET_LINK + PACKAGE_NAME_BUBBLE_SHOOTER,
        MARKET_LINK + "com.ixmelix.amfohu",
        MARKET_LINK + "com.ixmelix.kidsmathnumberstubefree",
        MARKET_LINK + "com.ixmelix.loopjumpfree",
        MARKET_LINK + PACKAGE_NAME_MINI_GOLF,
        MARKET_LINK + "com.ixmelix.tiles",
        MARKET_LINK + "com.ixmelix.soccer2016"
    };

    public const string PACKAGE_NAME_MINI_GOLF = "com.ixmelix.dorfgolfing"; 
    public const string PACKAGE_NAME_BUBBLE_SHOOTER = "com.ixmelix.bubbleshooter";
   
}
