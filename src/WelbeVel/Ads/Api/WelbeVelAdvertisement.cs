/*
 * Wraps an IAdHandler and passes every interstitial, rewarded, banner and preload call straight to
 * it, including its callbacks and tag. The handler is fixed in the constructor and is never
 * null-checked, so a null handler fails on the first call.
 */
using UnityEngine;

namespace WelbeVel.Ads.Api
{
    public class WelbeVelAdvertisement : IAdvertisement
    {
        private IAdHandler _adHandler;

        /// <summary>
        /// The handler cannot be replaced after construction.
        /// </summary>
        public WelbeVelAdvertisement(IAdHandler adHandler)
        {
            this._adHandler = adHandler;
        }

        /// <summary>
        /// Gives callers the handler itself, for example to subscribe to events it declares that
        /// this class does not expose.
        /// </summary>
        public IAdHandler AdHandler
        {
            get
            {
                return _adHandler;
            }
        }

        #region IInterstitialAd
        public void ShowInterstitialAd(System.Action onClosed, System.Action onFailed)
        {
            _adHandler.ShowInterstitialAd(onClosed, onFailed);
        }

        public void ShowInterstitialAd(string tag, System.Action onClosed, System.Action onFailed)
        {
            _adHandler.ShowInterstitialAd(tag, onClosed, onFailed);
        }
        #endregion
        #region IRewardedVideoAds
        public void ShowRewardedVideoAd(System.Action onSucces, System.Action onClosed, System.Action onFailed)
        {
            _adHandler.ShowRewardedVideoAd(onSucces, onClosed, onFailed);
        }

        /// <summary>
        /// The tag and all three callbacks pass through unchanged. What runs and when depends only
        /// on the handler; NullAdHandler, for instance, calls onClosed and onFailed but never
        /// onSucces.
        /// </summary>
        public void ShowRewardedVideoAd(string tag, System.Action onSucces, System.Action onClosed, System.Action onFailed)
        {
            _adHandler.ShowRewardedVideoAd(tag, onSucces, onClosed, onFailed);
        }
        #endregion
        #region IBannerAd
        public void ShowBannerAd()
        {
            _adHandler.ShowBannerAd();
        }

        public void HideBannerAd()
        {
            _adHandler.HideBannerAd();
        }
        #endregion
        #region Both
        /// <summary>
        /// Both preload calls take no tag.
        /// </summary>
        public void PreloadInterstitialAd()
        {
            _adHandler.PreloadInterstitialAd();
        }

        public void PreloadRewardedVideoAd()
        {
            _adHandler.PreloadRewardedVideoAd();
        }
        #endregion
    }
}
