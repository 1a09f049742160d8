using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
  // This interface is defined to allow different platforms to implement their own
  // IAdListener classes. The public AdListener class acts a proxy and delegates
  // to an IAdListener instance. A similar pattern is used for AdLoader, AdRequest,
  // and the ad types.
  internal interface IAdListener {

    // Called when an ad is received.
    void FireAdLoaded();

    // Called when an ad request failed.
    void FireAdFailedToLoad(string message);

    // Called when an ad opened an overlay that covers the screen.
    void FireAdOpened();

    // Called when an ad is in the process of leaving the application.
    void FireAdClosing();

    // Called when an ad is closed and control is returned to the application.
    void FireAdClosed();

    // Called when an ad action will cause the user to leave the application.
    void FireAdLeftApplication();

  }
}
