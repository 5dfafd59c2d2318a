/*
 * Banner control: show, hide, destroy, and whether one is available.
 */
namespace WelbeVel.Ads.Api
{
    public interface IBannerAd
    {
        void DestroyBannerAd();
        void HideBannerAd();
        bool IsBannerAdAvailable();
        void ShowBannerAd();
    }
}
