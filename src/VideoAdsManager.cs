/*
 * While enabled, listens to the shared rewardBasedVideo and turns its load and reward events into
 * OnVideoAvailable and OnVideoComplete. OnEnable also requests a video, so a successful load
 * raises OnVideoAvailable. ShowRewardedAd plays a loaded video or asks for one. With no
 * CG_MediationHandler instance, enabling does nothing and ShowRewardedAd throws
 * NullReferenceException.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Hands the rewarded video of CG_MediationHandler on to a level: the scene wires OnVideoAvailable
/// and OnVideoComplete to the level's VideoAdAvailable() and VideoAdComplete().
/// </summary>
public class VideoAdsManager : MonoBehaviour
{
    public UnityEvent OnVideoAvailable;
    public UnityEvent OnVideoComplete;

    void OnEnable()
    {
        if (CG_MediationHandler.Instance != null)
        {
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdLoaded += RewardedVideoAdAvailable;
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded += RewardedVideoAdResultComplete;
            CG_MediationHandler.Instance.RequestRewardBasedVideo();
        }
    }

    void OnDisable()
    {
        if (CG_MediationHandler.Instance != null)
        {
            // Removed again, so a disabled manager no longer raises its events.
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdLoaded -= RewardedVideoAdAvailable;
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded -= RewardedVideoAdResultComplete;
        }
    }

    public void ShowRewardedAd()
    {
        CG_MediationHandler.Instance.ShowRewardBasedVideo();
    }

    void RewardedVideoAdAvailable(object sender, EventArgs adTag)
    {
        OnVideoAvailable.Invoke();
    }

    void RewardedVideoAdResultComplete(object sender, EventArgs adTag)
    {
        OnVideoComplete.Invoke();
    }
}
