/*
 * Tests the ad API's factories, the advertisement wrapper and the null network. The factories
 * resolve services by a name that ignores case and fall back to null implementations for unknown
 * names. The wrapper must pass calls and placement tags through to its handler. Two recording
 * doubles are declared here: one keeps the parameters given to its Init, the other keeps the
 * placement tag of its last rewarded-video call.
 */
using System.Collections.Generic;
using WelbeVel.Ads.Api;
using Xunit;

/// <summary>
/// Implementing IAdNetworkInit is what makes the factory call Init with its extra arguments, as the
/// factory test checks.
/// </summary>
public class RecordingAdNetwork : IAdNetwork, IAdNetworkInit
{
    public object[] Parameters;
    public string Identifier { get { return "Recording"; } }
    public void Init(params object[] parameters) { Parameters = parameters; }
}

public class TagRecordingAdHandler : IAdHandler
{
    public string Tag;
    public string Identifier { get { return "TagRecording"; } }
    public void ShowInterstitialAd(System.Action onClosed, System.Action onFailed) { }
    public void ShowInterstitialAd(string tag, System.Action onClosed, System.Action onFailed) { }
    /// <summary>
    /// "(none)" marks the untagged overload, so a test can tell which overload the wrapper called.
    /// </summary>
    public void ShowRewardedVideoAd(System.Action onSucces, System.Action onClosed, System.Action onFailed) { Tag = "(none)"; }
    public void ShowRewardedVideoAd(string tag, System.Action onSucces, System.Action onClosed, System.Action onFailed) { Tag = tag; }
    public void ShowBannerAd() { }
    public void HideBannerAd() { }
    public void PreloadInterstitialAd() { }
    public void PreloadRewardedVideoAd() { }
}

public class WelbeVelTests
{
    [Fact]
    public void AdNetworkFactoryCreatesByNameAndPassesParametersToInit()
    {
        var factory = new AdNetworkFactory();
        // A known name and an unknown one both produce a NullAdNetwork.
        Assert.IsType<NullAdNetwork>(factory.GetService("NullAdNetwork", 1, "x"));
        Assert.IsType<NullAdNetwork>(factory.GetService("nosuchnetwork"));
        // An all-lowercase name still resolves the class declared above, and the arguments after
        // the name arrive unchanged in Init.
        var recording = Assert.IsType<RecordingAdNetwork>(factory.GetService("recordingadnetwork", 1, "x"));
        Assert.Equal(new object[] { 1, "x" }, recording.Parameters);
    }

    [Fact]
    public void AdHandlerFactoryCreatesByNameInAnyCaseAndFallsBackToNull()
    {
        var factory = new AdHandlerFactory();
        Assert.IsType<NullAdHandler>(factory.GetService("NULLADHANDLER"));
        Assert.IsType<NullAdHandler>(factory.GetService("nosuchhandler"));
    }

    [Fact]
    public void AdvertisementOverNullHandlerRunsClosedThenFailedBeforeReturning()
    {
        var ad = new WelbeVelAdvertisement(new NullAdHandler());
        var calls = new List<string>();
        ad.ShowInterstitialAd(() => calls.Add("closed"), () => calls.Add("failed"));
        // The null handler runs both callbacks before returning, closed first and then failed.
        Assert.Equal(new[] { "closed", "failed" }, calls);
        calls.Clear();
        ad.ShowRewardedVideoAd(() => calls.Add("success"), () => calls.Add("closed"), () => calls.Add("failed"));
        // The success callback is never run for a rewarded video.
        Assert.Equal(new[] { "closed", "failed" }, calls);
        ad.ShowBannerAd();
        ad.HideBannerAd();
    }

    [Fact]
    public void AdvertisementShowsTheRewardedVideoOfTheGivenPlacement()
    {
        var handler = new TagRecordingAdHandler();
        // Null callbacks are passed because this handler never calls them; only the forwarded tag
        // is checked.
        new WelbeVelAdvertisement(handler).ShowRewardedVideoAd("levelEnd", null, null, null);
        Assert.Equal("levelEnd", handler.Tag);
    }

    [Fact]
    public void NullAdNetworkReportsFailuresAndNothingAvailable()
    {
        var network = new NullAdNetwork();
        string fetchFailed = null, showFailed = null;
        network.OnInterstitialAdFetchFailed += s => fetchFailed = s;
        network.OnRewardedVideoAdShowFailed += s => showFailed = s;
        // Preloading and showing raise the failure events at once, each carrying the network's
        // identifier.
        network.PreloadInterstitialAd();
        network.ShowRewardedVideoAds();
        Assert.Equal("NullAdNetwork", fetchFailed);
        Assert.Equal("NullAdNetwork", showFailed);
        Assert.False(network.IsInterstitialAdAvailable());
        Assert.False(network.IsRewardedVideoAvailable());
    }
}
