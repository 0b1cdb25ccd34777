/*
 * Persistent ad entry point with two routes: the Show and Hide methods pass calls to
 * Singleton<AdsManager>, while RequestBanner and RequestInterstitial build Google Mobile Ads
 * objects directly and show each one as soon as its load event fires. The first copy to wake stays
 * the instance across scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Diagnostics;
using GoogleMobileAds.Api;
using TalroDor.Ads;

public class AdManager : MonoBehaviour {


    public static AdManager instance;
    public bool isRewardedLoaded;
    public static bool isRewardedGive;
    public RectTransform rectOfSprite;
    private BannerView bannerView;
    private bool isBannerLoaded = false;
    private InterstitialAd interstitial;
    public int adSpriteSpace = 10;

    private void Awake()
    {
        // A second copy arriving with a new scene destroys itself and leaves the first one as the
        // instance.
        if(FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this);
        instance = this;
    }

    /// <summary>
    /// Only logs; no ad setup happens here.
    /// </summary>
    public void InitAllAds()
    {
        UnityEngine.Debug.Log("All ads inited.");

    }

    public void ShowInterstitial()
    {
        // Asks the shared manager whether an interstitial is ready and skips the call otherwise.
        if (Singleton<AdsManager>.instance.IsReadyInterstitial())
        {
            Singleton<AdsManager>.instance.ShowInterstitial();
        }
    }

    public void ShowBanner()
    {
        Singleton<AdsManager>.instance.ShowBanner();
    }

    public void HideBanner()
    {
        Singleton<AdsManager>.instance.HideBanner();
    }


    public void RequestBanner()
    {
        // Once a banner has loaded, later requests do nothing; calls made before the first load
        // finishes each build a new BannerView.
        if (isBannerLoaded == true)
        {
            return;
        }
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleOnAdLoaded;
        
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);

    }

    public void RequestInterstitial()
    {
        
        string adUnitId = "ca-app-pub-0000000000000000/1111111111";

        // A new interstitial is built on every call, and loading one also shows it through
        // HandleOnInterstitialLoaded.
        interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleOnInterstitialLoaded;

        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    private void HandleOnInterstitialLoaded(object sender, EventArgs args)
    {
        ShowInterstitalAdmob();
    }

    public void ShowInterstitalAdmob()
    {
        // Needs RequestInterstitial to have run first, since interstitial is null until then.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        print("OnAdLoaded event received.");
        isBannerLoaded = true;
        bannerView.Show();
    }
}
