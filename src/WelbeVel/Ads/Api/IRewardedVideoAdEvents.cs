/*
 * Rewarded video events: the same five as for interstitials, plus OnRewardedVideoAdResultComplete.
 * Each passes one string.
 */
using System;

namespace WelbeVel.Ads.Api
{
    public interface IRewardedVideoAdEvents
    {
        event Action<string> OnRewardedVideoAdAvailable;
        event Action<string> OnRewardedVideoAdShow;
        event Action<string> OnRewardedVideoAdHide;
        event Action<string> OnRewardedVideoAdShowFailed;
        event Action<string> OnRewardedVideoAdFetchFailed;
        event Action<string> OnRewardedVideoAdResultComplete;
    }
}
