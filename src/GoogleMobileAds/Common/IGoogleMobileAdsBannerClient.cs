using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
  // Platform-specific banner view client.
  internal interface IGoogleMobileAdsBannerClient {

    // Creates a banner view for the given ad unit, size and position.
    void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

    // Requests an ad for the banner view.
    void LoadAd(AdRequest request);

    // Shows the banner view.
    void ShowBannerView();

    // Hides the banner view.
    void HideBannerView();

    // Destroys the banner view.
    void DestroyBannerView();

  }
}
