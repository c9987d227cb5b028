// Stand-in for the rest of the Google Mobile Ads SDK (GoogleMobileAds.Api), a plain ad stand-in
// written for this project: no network, an ad "loads" at once. A banner is not on screen until
// Show() is called. What a user would see changing prints one line with the prefix "[ad] ":
// a banner or interstitial requested, a banner shown or hidden, an interstitial shown.
// AdPosition lives in src/GoogleMobileAds/Api/AdPosition.cs, which this project cannot see (src
// references stubs, not the other way round), so BannerView takes the position as a System.Enum.
using System;

namespace GoogleMobileAds.Api
{
  public class AdRequest
  {
    private AdRequest() { }

    public class Builder
    {
      public AdRequest Build() => new AdRequest();
    }
  }

  public class AdFailedToLoadEventArgs : EventArgs { }

  public class CustomNativeEventArgs : EventArgs { }

  public static class MobileAds
  {
    public static void Initialize(string appId) { }
  }

  public class AdSize
  {
    public static readonly AdSize Banner = new AdSize();
  }

  public class BannerView
  {
    private bool loaded, shown, destroyed;

    public BannerView(string adUnitId, AdSize adSize, Enum position) { }

    public void LoadAd(AdRequest request)
    {
      if (destroyed) return;
      loaded = true;
      Console.WriteLine("[ad] banner requested");
    }

    /// <summary>Shows the loaded banner; without a loaded ad there is nothing to show.</summary>
    public void Show()
    {
      if (destroyed || !loaded || shown) return;
      shown = true;
      Console.WriteLine("[ad] banner shown");
    }

    public void Hide()
    {
      if (!shown) return;
      shown = false;
      Console.WriteLine("[ad] banner hidden");
    }

    public void Destroy()
    {
      Hide();
      destroyed = true;
      loaded = false;
    }
  }

  public class InterstitialAd
  {
    private bool loaded, destroyed;

    public InterstitialAd(string adUnitId) { }

    public void LoadAd(AdRequest request)
    {
      if (destroyed) return;
      loaded = true;
      Console.WriteLine("[ad] interstitial requested");
    }

    public bool IsLoaded() => loaded && !destroyed;

    /// <summary>An interstitial is shown once; the next one has to be loaded again.</summary>
    public void Show()
    {
      if (!IsLoaded()) return;
      loaded = false;
      Console.WriteLine("[ad] interstitial shown");
    }

    public void Destroy()
    {
      destroyed = true;
      loaded = false;
    }
  }
}
