using UnityEngine;

using GoogleMobileAds.Api;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Persistent singleton that owns the banner and the interstitial: screens hide and show the banner,
/// the interstitial is shown when due, and after no-ads nothing is shown or requested any more.
/// </summary>
public class AdManager : MonoBehaviour
{
  public static AdManager Instance {get; set;}

  public string appId = "ca-app-pub-0000000000000000~0000000000"; //Placeholder ids.
  public string bannerAdUnitId = "ca-app-pub-0000000000000000/0000000001";
  public string interstitialAdUnitId = "ca-app-pub-0000000000000000/0000000002";

  public float interstitialMinInterval = 120f; //Minimum seconds of real time between two interstitials.
  public bool interstitialReady; //Decided by InterstitialTime.

  public BannerView bannerView;
  private InterstitialAd interstitial;
  private float lastInterstitialTime;
  private bool noAds;

  void Awake()
  {
    if (Instance != null && Instance != this)
    {
      Destroy(gameObject);
      return;
    }

    Instance = this;
    DontDestroyOnLoad(gameObject);

    MobileAds.Initialize(appId);

    // Screens hide the banner before any RequestBanner, so it exists from the start.
    bannerView = new BannerView(bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);

    // No-ads bought earlier, kept in prefs, holds from the start.
    if (ObscuredPrefs.HasKey("NAs") || ObscuredPrefs.GetInt("pNA", 0) != 0) {
      noAds = true;
      return;
    }

    // The first interstitial comes one full interval after the start.
    lastInterstitialTime = Time.realtimeSinceStartup;
    RequestInterstitial();
  }

  public void RequestBanner()
  {
    if (noAds) {
      return;
    }

    bannerView.Destroy();
    bannerView = new BannerView(bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
    bannerView.LoadAd(new AdRequest.Builder().Build());
    bannerView.Hide(); //Loaded but hidden until a screen shows it.
  }

  public void ShowBanner()
  {
    if (noAds) {
      return;
    }

    bannerView.Show();
  }

  /// <summary>
  /// No ads from now on: the banner is hidden and nothing is shown or requested any more.
  /// </summary>
  public void Na()
  {
    noAds = true;
    interstitialReady = false;
    bannerView.Hide();

    if (interstitial != null) {
      interstitial.Destroy();
      interstitial = null;
    }
  }

  /// <summary>
  /// An interstitial is due when one has loaded and the minimum interval of real time has passed
  /// since the last one.
  /// </summary>
  public void InterstitialTime()
  {
    interstitialReady = !noAds && interstitial != null && interstitial.IsLoaded()
      && Time.realtimeSinceStartup - lastInterstitialTime >= interstitialMinInterval;
  }

  /// <summary>
  /// Shows the interstitial and pauses time, environment sound and music;
  /// GameManager.ButtonCloseNextParkingZonePanel resumes them. Then the next one is loaded.
  /// </summary>
  public void ShowInterstitialNow()
  {
    if (noAds || interstitial == null || !interstitial.IsLoaded()) {
      return;
    }

    interstitial.Show();
    interstitialReady = false;
    lastInterstitialTime = Time.realtimeSinceStartup;

    Time.timeScale = 0f;
    if (SoundEnvironment.instance != null) {
      SoundEnvironment.instance.PauseBecauseOfInterstital();
    }
    if (MusicManager.instance != null) {
      MusicManager.instance.PauseBecauseOfInterstital();
    }

    RequestInterstitial();
  }

  private void RequestInterstitial()
  {
    if (interstitial != null) {
      interstitial.Destroy();
    }

    interstitial = new InterstitialAd(interstitialAdUnitId);
    interstitial.LoadAd(new AdRequest.Builder().Build());
  }
}
