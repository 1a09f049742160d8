using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
  // Platform-specific interstitial ad client.
  internal interface IGoogleMobileAdsInterstitialClient {

    // Creates an interstitial ad for the given ad unit.
    void CreateInterstitialAd(string adUnitId);

    // Requests an interstitial ad.
    void LoadAd(AdRequest request);

    // Tells whether the interstitial ad has finished loading.
    bool IsLoaded();

    // Shows the interstitial ad.
    void ShowInterstitial();

    // Destroys the interstitial ad.
    void DestroyInterstitial();

  }
}
