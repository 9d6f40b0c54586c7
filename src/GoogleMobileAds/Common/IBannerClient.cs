using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Defines a banner ad.
    internal interface IBannerClient
    {
        // An event for when the ad is loading.
        event EventHandler<EventArgs> OnAdLoaded;

        // An event for when the ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // An event for when the ad opens an overlay that covers the screen.
        event EventHandler<EventArgs> OnAdOpening;

        // An event for when the ad returns from an overlay that covers the screen.
        event EventHandler<EventArgs> OnAdClosed;

        // An event for when the ad will leave the application (e.g. to go to the browser).
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Create a banner with the given ad unit ID and banner size.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Loads a new ad for display.
        void LoadAd(AdRequest request);

        // Shows the banner ad if it is hidden.
        void ShowBannerView();

        // Hides the banner ad.         
        void HideBannerView();   

        // Long-lived native objects associated with the BannerView. 
        // Usually, these should be main-thread-only.
        void DestroyBannerView();
    }
}
