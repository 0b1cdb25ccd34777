// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): ads load at once and print on standard output when shown or hidden.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }

    public class AdSize { public static readonly AdSize Banner = new AdSize(); }

    public enum AdPosition { Top, Bottom }

    public abstract class AdBase
    {
        readonly string kind;
        protected bool loaded;
        public readonly string AdUnitId;
        public event EventHandler<EventArgs> OnAdLoaded;
        protected AdBase(string kind, string adUnitId) { this.kind = kind; AdUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
        public bool IsLoaded() => loaded;
        protected void Print(string what) => Console.WriteLine("[ad] " + kind + " " + what);
    }

    public class BannerView : AdBase
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) : base("banner", adUnitId) { }
        public void Show() => Print("shown");
        public void Hide() => Print("hidden");
        public void Destroy() { loaded = false; Print("destroyed"); }
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId) : base("interstitial", adUnitId) { }
        // An interstitial shows once; a new one must be loaded for the next time.
        public void Show() { if (!loaded) return; loaded = false; Print("shown"); }
        public void Destroy() { loaded = false; Print("destroyed"); }
    }

    public class RewardedAd : AdBase
    {
        public event EventHandler<EventArgs> OnUserEarnedReward, OnAdClosed;
        public RewardedAd(string adUnitId) : base("rewarded video", adUnitId) { }
        // The video plays to its end here, so the reward is earned, then the ad closes.
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Print("shown");
            OnUserEarnedReward?.Invoke(this, EventArgs.Empty);
            Print("closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
