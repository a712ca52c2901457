// Stand-in for the Google Mobile Ads plugin's runtime types (src/GoogleMobileAds holds the rest of its API).
// No ad server is rebuilt: every ad loads at once; a shown interstitial or rewarded video stays open until the host
// lets it finish (AdsHost.Finish), which rewards the video and closes them, each raising the plugin's events.
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(), SmartBanner = new AdSize();
    }

    // The stand-in's common part of the ad types: loading, showing, closing and their events.
    public abstract class Ad
    {
        protected bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected static void raise(object sender, EventHandler<EventArgs> handler)
        {
            if (handler != null) handler(sender, EventArgs.Empty);
        }

        protected void load()
        {
            loaded = true;
            raise(this, OnAdLoaded);
        }

        protected bool open()
        {
            if (!loaded || AdsHost.Showing.Contains(this)) return false;
            AdsHost.Showing.Add(this);
            raise(this, OnAdOpening);
            return true;
        }

        internal virtual void close()
        {
            if (!AdsHost.Showing.Remove(this)) return;
            loaded = false;
            raise(this, OnAdClosed);
        }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request)
        {
            load();
            open();
        }

        public void Show() { open(); }

        public void Hide() { AdsHost.Showing.Remove(this); }

        public void Destroy() { Hide(); }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { load(); }

        public bool IsLoaded() { return loaded; }

        public void Show() { open(); }

        public void Destroy() { AdsHost.Showing.Remove(this); }
    }

    public class RewardBasedVideoAd : Ad
    {
        static RewardBasedVideoAd instance;

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { load(); }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (open()) raise(this, OnAdStarted);
        }

        internal override void close()
        {
            if (!AdsHost.Showing.Contains(this)) return;
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 });
            base.close();
        }

        internal static void Reset() { instance = null; }
    }
}

namespace GoogleMobileAds
{
    // Stand-in only: what the host does in place of the player and the ad server.
    public static class AdsHost
    {
        // The ads on screen: banners, and interstitials and videos shown and not yet finished.
        public static readonly List<Ad> Showing = new List<Ad>();

        // The player watches each interstitial and video on screen to the end and closes it.
        public static void Finish()
        {
            foreach (Ad ad in Showing.ToArray())
                if (!(ad is BannerView)) ad.close();
        }

        // A fresh start of the app: no ad on screen, a new rewarded video object.
        public static void Reset()
        {
            Showing.Clear();
            RewardBasedVideoAd.Reset();
        }
    }
}
