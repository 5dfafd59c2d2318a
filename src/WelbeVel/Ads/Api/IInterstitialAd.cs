/*
 * Interstitial control, each call with or without a tag: check availability, preload and show,
 * with no callbacks.
 */
namespace WelbeVel.Ads.Api
{
    public interface IInterstitialAd
    {
        bool IsInterstitialAdAvailable();
        bool IsInterstitialAdAvailable(string tag);
        void PreloadInterstitialAd();
        void PreloadInterstitialAd(string tag);
        void ShowInterstitialAd();
        void ShowInterstitialAd(string tag);
    }
}
