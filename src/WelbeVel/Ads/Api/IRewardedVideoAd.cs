/*
 * Rewarded video control, each call with or without a tag: check availability, preload and show.
 * Showing takes no callbacks here.
 */
namespace WelbeVel.Ads.Api
{
    public interface IRewardedVideoAd
    {
        bool IsRewardedVideoAvailable();
        bool IsRewardedVideoAvailable(string tag);
        void PreloadRewardedVideoAd();
        void PreloadRewardedVideoAd(string tag);
        void ShowRewardedVideoAds();
        void ShowRewardedVideoAds(string tag);
    }
}
