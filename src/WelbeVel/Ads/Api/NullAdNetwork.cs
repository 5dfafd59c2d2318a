/*
 * Acts as an ad network that never has an ad. Its availability checks return false. Preload calls
 * raise the matching fetch-failed event and show calls raise the show-failed event, each with
 * "NullAdNetwork" as the argument. Each tagless overload forwards with string.Empty. The banner
 * events and the available, show, hide and result events are never raised.
 */
using System;

namespace WelbeVel.Ads.Api
{
    public class NullAdNetwork : IAdNetwork, IInterstitialAd, IRewardedVideoAd, IBannerAd, IAdNetworkInit, IInterstitialAdEvents, IRewardedVideoAdEvents, IBannerAdEvents
    {
        public string Identifier { get { return "Null"; } }

        /// <summary>
        /// AdNetworkFactory.GetService calls Init because this type implements IAdNetworkInit. The
        /// parameters are ignored.
        /// </summary>
        public void Init(params object[] parameters)
        {
        }

        #region IBannerAd
        public event Action<string> OnBannerAdError;
        public event Action<string> OnBannerAdLoaded;

        public void DestroyBannerAd()
        {
        }

        public void HideBannerAd()
        {
        }

        /// <summary>
        /// Every availability check in this class returns false, with or without a tag.
        /// </summary>
        public bool IsBannerAdAvailable()
        {
            return false;
        }

        public void ShowBannerAd()
        {
        }
        #endregion
        #region IInterstitialAd
        public event Action<string> OnInterstitialAdAvailable;
        public event Action<string> OnInterstitialAdFetchFailed;
        public event Action<string> OnInterstitialAdHide;
        public event Action<string> OnInterstitialAdShow;
        public event Action<string> OnInterstitialAdShowFailed;

        public bool IsInterstitialAdAvailable()
        {
            return false;
        }

        public bool IsInterstitialAdAvailable(string tag)
        {
            return false;
        }

        public void PreloadInterstitialAd()
        {
            PreloadInterstitialAd(string.Empty);
        }

        public void PreloadInterstitialAd(string tag)
        {
            // The event is null when nothing has subscribed, so the check avoids a
            // NullReferenceException.
            if (OnInterstitialAdFetchFailed != null)
                OnInterstitialAdFetchFailed("NullAdNetwork");
        }

        public void ShowInterstitialAd()
        {
            ShowInterstitialAd(string.Empty);
        }

        public void ShowInterstitialAd(string tag)
        {
            // Failure is reported through the event only. No exception is thrown and nothing is
            // returned.
            if (OnInterstitialAdShowFailed != null)
                OnInterstitialAdShowFailed("NullAdNetwork");
        }
        #endregion
        #region IRewardedVideoAd
        public event Action<string> OnRewardedVideoAdAvailable;
        public event Action<string> OnRewardedVideoAdFetchFailed;
        public event Action<string> OnRewardedVideoAdHide;
        public event Action<string> OnRewardedVideoAdResultComplete;
        public event Action<string> OnRewardedVideoAdShow;
        public event Action<string> OnRewardedVideoAdShowFailed;

        public bool IsRewardedVideoAvailable()
        {
            return false;
        }

        public bool IsRewardedVideoAvailable(string tag)
        {
            return false;
        }

        public void PreloadRewardedVideoAd()
        {
            PreloadRewardedVideoAd(string.Empty);
        }

        public void PreloadRewardedVideoAd(string tag)
        {
            // A fetch failure is reported even though no fetch is attempted.
            if (OnRewardedVideoAdFetchFailed != null)
                OnRewardedVideoAdFetchFailed("NullAdNetwork");
        }

        public void ShowRewardedVideoAds()
        {
            ShowRewardedVideoAds(string.Empty);
        }

        /// <summary>
        /// The rewarded result event is never raised, so subscribers waiting for a reward receive
        /// nothing.
        /// </summary>
        public void ShowRewardedVideoAds(string tag)
        {
            if (OnRewardedVideoAdShowFailed != null)
                OnRewardedVideoAdShowFailed("NullAdNetwork");
        }
        #endregion
    }
}
