/*
 * Wraps a banner, an interstitial and a rewarded video from the Google Mobile Ads API in a scene
 * singleton. Awake registers the instance through Singleton, then creates and requests all three
 * ads. The show methods show an ad only once it has loaded, and afterwards request a fresh object
 * in its place. Callers can check IsReadyInterstitial first, or get false back from the rewarded
 * callback.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace TalroDor.Ads
{
    /// <summary>
    /// Banner, interstitial and rewarded video. Each is loaded when the component wakes, and a
    /// shown interstitial or video is replaced by a newly loaded one.
    /// </summary>
    public class AdsManager : Singleton<AdsManager>
    {
        private const string bannerId = "ca-app-pub-0000000000000000/2222222222";
        private const string interstitialId = "ca-app-pub-0000000000000000/3333333333";
        private const string rewardedId = "ca-app-pub-0000000000000000/4444444444";
        private BannerView banner;
        private InterstitialAd interstitial;
        private RewardedAd rewarded;

        protected override void Awake()
        {
            base.Awake();
            // The banner exists only once Awake has run, and ShowBanner and HideBanner use it
            // without a null check. It sits at the bottom of the screen.
            banner = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
            banner.LoadAd(new AdRequest.Builder().Build());
            LoadInterstitial();
            LoadRewardedVideo();
        }

        private void LoadInterstitial()
        {
            interstitial = new InterstitialAd(interstitialId);
            interstitial.LoadAd(new AdRequest.Builder().Build());
        }

        private void LoadRewardedVideo()
        {
            rewarded = new RewardedAd(rewardedId);
            rewarded.LoadAd(new AdRequest.Builder().Build());
        }

        public bool IsReadyInterstitial()
        {
            return interstitial != null && interstitial.IsLoaded();
        }

        public void ShowInterstitial()
        {
            if (!IsReadyInterstitial())
            {
                return;
            }
            interstitial.Show();
            // A new interstitial is requested right after Show, so IsReadyInterstitial returns
            // false until that one has loaded.
            LoadInterstitial();
        }

        public void ShowBanner()
        {
            if (banner.IsLoaded())
            {
                banner.Show();
            }
        }

        public void HideBanner()
        {
            banner.Hide();
        }

        /// <summary>
        /// onEnd gets true when the video was watched to its end; false when none could be shown.
        /// </summary>
        public void ShowRewardedVideo(Action<bool> onEnd)
        {
            // The local copy keeps both handlers on the video being shown, even though the close
            // handler's LoadRewardedVideo replaces the field.
            RewardedAd video = rewarded;
            if (video == null || !video.IsLoaded())
            {
                onEnd?.Invoke(false);
                return;
            }
            // earned is set by the reward event before the ad closes, so onEnd reports true only
            // when a reward came in during this showing.
            bool earned = false;
            video.OnUserEarnedReward += (sender, args) => earned = true;
            video.OnAdClosed += (sender, args) =>
            {
                LoadRewardedVideo();
                onEnd?.Invoke(earned);
            };
            video.Show();
        }
    }
}
