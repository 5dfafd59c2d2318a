/*
 * Stands in as an ad handler that never shows an ad. Interstitial and rewarded requests call their
 * callbacks at once, before returning, and every other method does nothing. The declared events
 * are never raised here.
 */
using System;

namespace WelbeVel.Ads.Api
{
    public class NullAdHandler : IAdHandler, IBannerAdEvents, IInterstitialAdEvents, IRewardedVideoAdEvents
    {
        /// <summary>
        /// The factory's null identifier comes from the type name, not from this property.
        /// </summary>
        public string Identifier { get { return "Null"; } }

        #region IBannerAdEvents
        public event Action<string> OnBannerAdLoaded;
        public event Action<string> OnBannerAdError;
        #endregion

        #region IInterstitialAdEvents 
        public event Action<string> OnInterstitialAdAvailable;
        public event Action<string> OnInterstitialAdShow;
        public event Action<string> OnInterstitialAdHide;
        public event Action<string> OnInterstitialAdShowFailed;
        public event Action<string> OnInterstitialAdFetchFailed;
        #endregion

        #region IRewardedVideoAdEvents 
        public event Action<string> OnRewardedVideoAdAvailable;
        public event Action<string> OnRewardedVideoAdShow;
        public event Action<string> OnRewardedVideoAdHide;
        public event Action<string> OnRewardedVideoAdShowFailed;
        public event Action<string> OnRewardedVideoAdFetchFailed;
        public event Action<string> OnRewardedVideoAdResultComplete;
        #endregion

        #region IInterstitialAd
        public void ShowInterstitialAd(Action onClosed, Action onFailed)
        {
            // Like the rewarded overload below, the tagless call forwards with an empty tag, and
            // the tag is then ignored.
            ShowInterstitialAd(string.Empty, onClosed, onFailed);
        }

        public void ShowInterstitialAd(string tag, Action onClosed, Action onFailed)
        {
            // Both callbacks run, onClosed first and then onFailed. A caller that treats each one
            // as the end of the ad will react twice.
            if (onClosed != null)
                onClosed();
            if (onFailed != null)
                onFailed();
        }
        #endregion
        
        #region IRewardedVideoAd
        public void ShowRewardedVideoAd(Action onSucces, Action onClosed, Action onFailed)
        {
            ShowRewardedVideoAd(string.Empty, onSucces, onClosed, onFailed);
        }

        public void ShowRewardedVideoAd(string tag, Action onSucces, Action onClosed, Action onFailed)
        {
            // onSucces is never called, so no reward is granted.
            if (onClosed != null)
                onClosed();
            if (onFailed != null)
                onFailed();
        }
        #endregion

        #region IBanner
        /// <summary>
        /// These banner and preload methods have empty bodies.
        /// </summary>
        public void ShowBannerAd() { /* NULL */ }
        public void HideBannerAd() { /* NULL */ }
        #endregion

        #region Both
        public void PreloadInterstitialAd() { /* NULL */ }
        public void PreloadRewardedVideoAd() { /* NULL */ }

        #endregion
    }
}
