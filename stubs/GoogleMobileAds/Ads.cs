// Stand-in for the Google Mobile Ads plugin (an ad service: plain stand-in): only what the game's scripts call.
// Nothing is fetched: a load just marks the ad loaded. A banner is shown while its ad is loaded and it is
// not hidden (a new banner is not hidden); an interstitial, once shown, counts the showing and is closed at once
// (OnAdClosed), after which it needs a new load. What the phone shows is reported on the player's output
// (Application.report): a banner coming on or off the screen through Show / Hide / Destroy (a load alone is not:
// on the device its answer comes later, after the game has hidden or shown the banner), and each interstitial shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static bool Initialized { get; private set; }
        public static void Initialize(string appId) { Initialized = true; }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        bool visible = true, onScreen;

        public bool IsLoaded { get; private set; }
        public bool IsShown { get { return IsLoaded && visible; } }
        public bool IsDestroyed { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { if (!IsDestroyed) IsLoaded = true; }
        public void Show() { visible = true; Report(); }
        public void Hide() { visible = false; Report(); }

        public void Destroy()
        {
            IsDestroyed = true;
            IsLoaded = false;
            Report();
        }

        void Report()
        {
            if (IsShown == onScreen) return;
            onScreen = IsShown;
            Application.report(onScreen ? "ad banner shown" : "ad banner hidden");
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public int ShownCount { get; private set; }
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }
        // The ad is let go: no longer loaded, its handlers dropped.
        public void Destroy() { loaded = false; OnAdClosed = null; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            ShownCount++;
            Application.report("ad interstitial shown");
            // Handlers run inside Show, before it returns; in the real plugin OnAdClosed comes
            // later, only when the player closes the ad.
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
