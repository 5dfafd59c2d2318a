using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The scene's ad mediation object, kept across scenes. Show plays the loaded rewarded video, or
/// requests one when none is loaded; a shown video's close requests the next. Listeners wait for
/// rewardBasedVideo's events.
/// </summary>
public class CG_MediationHandler : MonoBehaviour
{
    public static CG_MediationHandler Instance;
    public string rewardedAdUnitId;
    public RewardBasedVideoAd rewardBasedVideo;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdClosed += (sender, args) => RequestRewardBasedVideo();
    }

    public void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, rewardedAdUnitId);
    }

    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            RequestRewardBasedVideo();
        }
    }
}
