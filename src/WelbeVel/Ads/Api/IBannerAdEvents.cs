/*
 * Banner load and error events, each passing one string.
 */
using System;

namespace WelbeVel.Ads.Api
{
    public interface IBannerAdEvents
    {
        event Action<string> OnBannerAdLoaded;
        event Action<string> OnBannerAdError;
    }
}
