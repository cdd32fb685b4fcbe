/*
 * Plain stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), with no network: every
 * ad loads at once; a banner, an interstitial and a rewarded video report on the output what they
 * show.
 */
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom,
    }

    public class BannerView
    {
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.position = position;

        public void LoadAd(AdRequest request) => Console.WriteLine("AdMob banner: loaded at the " + position);

        public void Show() => Console.WriteLine("AdMob banner: shown");

        public void Hide() => Console.WriteLine("AdMob banner: hidden");
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Console.WriteLine("AdMob interstitial: loaded");
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Console.WriteLine("AdMob interstitial: shown");
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }

        public double Amount { get; set; }
    }

    // Show plays the video to its end: opening, started, one reward, closed.
    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable CS0067 // never raised: loads do not fail and nothing leaves the program
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        /// <summary>
        /// The ad loads at once and always succeeds, whereas the real SDK loads over the network
        /// and reports later.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        /// <summary>
        /// All four events are raised in a row inside Show, as if the video were watched to its
        /// end. The real ad raises them later, as the user acts.
        /// </summary>
        public void Show()
        {
            loaded = false;
            Console.WriteLine("AdMob rewarded video: played to its end");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
