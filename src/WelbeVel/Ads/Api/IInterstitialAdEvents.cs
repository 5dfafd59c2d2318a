/*
 * Events over an interstitial's life: available, shown, hidden, show failed and fetch failed. Each
 * passes one string.
 */
using System;

namespace WelbeVel.Ads.Api
{
    public interface IInterstitialAdEvents
    {
        event Action<string> OnInterstitialAdAvailable;
        event Action<string> OnInterstitialAdShow;
        event Action<string> OnInterstitialAdHide;
        event Action<string> OnInterstitialAdShowFailed;
        event Action<string> OnInterstitialAdFetchFailed;
    }
}
