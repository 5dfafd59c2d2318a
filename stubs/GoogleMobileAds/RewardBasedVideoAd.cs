// Stand-in for the Google Mobile Ads rewarded video service (not the service: no network, no ads).
// Like the real service it answers on a later frame of the player loop, never inside the call:
// a load ends in OnAdLoaded; Show of a loaded video ends in OnAdRewarded, then OnAdClosed, and uses
// the video up.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdRewarded;

        public bool IsLoaded() { return loaded; }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            EngineHost.nextFrame.Add(() =>
            {
                loaded = true;
                Raise(OnAdLoaded);
            });
        }

        public void Show()
        {
            if (!loaded) { return; }
            loaded = false;
            EngineHost.nextFrame.Add(() =>
            {
                Raise(OnAdRewarded);
                Raise(OnAdClosed);
            });
        }

        void Raise(EventHandler<EventArgs> handler)
        {
            if (handler != null) { handler(this, EventArgs.Empty); }
        }

        internal void Clear()
        {
            loaded = false;
            OnAdLoaded = null;
            OnAdFailedToLoad = null;
            OnAdClosed = null;
            OnAdRewarded = null;
        }
    }
}
