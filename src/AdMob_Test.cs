using System;
using UnityEngine;
#if UNITY_IPHONE || UNITY_ANDROID
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
#endif

public class AdMob_Test : MonoBehaviour {

    private void Start () {
        #if UNITY_IPHONE || UNITY_ANDROID
        RequestBanner ();

        RequestInterstitial ();
        RequestRewardBasedVideo ();
#else
			Debug.Log ("AdMob_Test.Start - not under mobile platform");
#endif
    }

#if UNITY_IPHONE || UNITY_ANDROID

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    private void RequestBanner () {

#if UNITY_EDITOR
        string adUnitId = "unexpected_platform";
#elif UNITY_ANDROID
			string adUnitId = "ADMOB_ANDROID_BANNER_AD_UNIT_ID";
#elif UNITY_IPHONE
			string adUnitId = "ADMOB_IOS_BANNER_AD_UNIT_ID";
#else
			string adUnitId = "unexpected_platform";
#endif


        bannerView = new BannerView (adUnitId, AdSize.Banner, AdPosition.Top);

        // Called when an ad request has successfully loaded.
        this.bannerView.OnAdLoaded += this.HandleOnAdLoaded;
        // Called when an ad request failed to load.
        this.bannerView.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        // Called when an ad is clicked.
        this.bannerView.OnAdOpening += this.HandleOnAdOpened;
        // Called when the user returned from the app after an ad click.
        this.bannerView.OnAdClosed += this.HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.bannerView.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;
        AdRequest request = new AdRequest.Builder ().Build ();
        this.bannerView.LoadAd (request);
        this.bannerView.Show ();
    }

    private void RequestInterstitial () {
#if UNITY_EDITOR
        string adUnitId = "unexpected_platform";
#elif UNITY_ANDROID
			string adUnitId = "ADMOB_ANDROID_INTERSTITIAL_AD_UNIT_ID";
#elif UNITY_IPHONE
			string adUnitId = "ADMOB_IOS_INTERSTITIAL_AD_UNIT_ID";
#else
			string adUnitId = "unexpected_platform";
#endif

        interstitial = new InterstitialAd (adUnitId);
        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += this.HandleOnAdLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        // Called when an ad is clicked.
        this.interstitial.OnAdOpening += this.HandleOnAdOpened;
        // Called when the user returned from the app after an ad click.
        this.interstitial.OnAdClosed += this.HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;
        AdRequest request = new AdRequest.Builder ().Build ();
        this.interstitial.LoadAd (request);
    }

    private void RequestRewardBasedVideo () {
#if UNITY_EDITOR
        string adUnitId = "unexpected_platform";
#elif UNITY_ANDROID
			string adUnitId = "ADMOB_ANDROID_REWARDED_AD_UNIT_ID";
#elif UNITY_IPHONE
			string adUnitId = "ADMOB_IOS_REWARDED_AD_UNIT_ID";
#else
			string adUnitId = "unexpected_platform";
#endif

        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
        this.rewardBasedVideo.LoadAd (new AdRequest.Builder ().Build (), adUnitId);

    }

    public void ShowInterstitial () {
        if (this.interstitial.IsLoaded ()) {
            this.interstitial.Show ();
            RequestInterstitial ();
        } else {
            MonoBehaviour.print ("Interstitial is not ready yet");
            RequestInterstitial ();
        }
    }

    public void ShowRewardBasedVideo () {
        if (this.rewardBasedVideo.IsLoaded ()) {
            this.rewardBasedVideo.Show ();
            RequestRewardBasedVideo ();
        } else {
            MonoBehaviour.print ("Reward based video ad is not ready yet");
            RequestRewardBasedVideo ();
        }
    }

    #region BannerView callback handlers
    public void HandleOnAdLoaded (object sender, EventArgs args) {
        MonoBehaviour.print ("HandleAdLoaded event received.");
    }

    public void HandleOnAdFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
        MonoBehaviour.print ("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleOnAdOpened (object sender, EventArgs args) {
        MonoBehaviour.print ("HandleAdOpened event received");
    }

    void HandleOnAdClosed (object sender, EventArgs args) {
        MonoBehaviour.print ("HandleAdClosed event received");
    }

    public void HandleOnAdLeavingApplication (object sender, EventArgs args) {
        MonoBehaviour.print ("HandleAdLeftApplication event received");
    }
    #endregion

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded (object sender, EventArgs args) {
        MonoBehaviour.print ("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
        MonoBehaviour.print ("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened (object sender, EventArgs args) {
        MonoBehaviour.print ("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted (object sender, EventArgs args) {
        MonoBehaviour.print ("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed (object sender, EventArgs args) {
        MonoBehaviour.print ("HandleRewardBasedVideoClosed event received");
    }

    public void HandleRewardBasedVideoRewarded (object sender, Reward args) {
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print (
            "HandleRewardBasedVideoRewarded event received for "
            + amount.ToString () + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication (object sender, EventArgs args) {
        MonoBehaviour.print ("HandleRewardBasedVideoLeftApplication event received");
    }
    #endregion
#endif
}
