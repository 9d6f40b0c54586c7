/*
 * Contract for a platform native-ad loader: LoadAd takes a request, and the outcome comes back
 * through either the failure event or the custom-template-loaded event.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IAdLoaderClient
    {
        // Occurs when a native ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> onCustomNativeTemplateAdLoaded;
        // Loads a new ad for display.
        void LoadAd(AdRequest request);
    }
}
