/*
 * Client that loads an ad for a request and raises events when loading fails or a custom native
 * template ad arrives.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
    }
}
