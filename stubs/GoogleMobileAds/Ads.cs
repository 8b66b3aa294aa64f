// Stand-in for the Google Mobile Ads SDK: no ad network is reached. Ads load and show on later
// frames, as the real SDK raises its events, and say so in the log; a switch that only tests set
// makes every load fail.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static bool FailLoads;

        public static void SetiOSAppPauseOnBackground(bool pause) { }

        public static void Initialize(string appId) => Debug.Log("[Ads] initialized " + appId);

        internal static void Load(string what, Action loaded, Action<AdFailedToLoadEventArgs> failed) => StandIn.Later(() =>
        {
            Debug.Log("[Ads] " + what + (FailLoads ? " failed to load" : " loaded"));
            if (FailLoads) failed(new AdFailedToLoadEventArgs { Message = "No fill" });
            else loaded();
        });
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            public List<string> TestDevices { get; } = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                TestDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs { }

    public class BannerView
    {
        readonly string unitId;

        public BannerView(string adUnitId, AdSize size, AdPosition position) => unitId = adUnitId;

        public void LoadAd(AdRequest request) => MobileAds.Load("banner " + unitId, () => Debug.Log("[Ads] banner shown"), e => { });

        public void Hide() => Debug.Log("[Ads] banner hidden");

        public void Destroy() => Debug.Log("[Ads] banner destroyed");
    }

    // What the two full-screen ads share: a load that ends on a later frame in OnAdLoaded or
    // OnAdFailedToLoad. A destroyed ad raises nothing more.
    public abstract class FullScreenAd
    {
        protected bool loaded, destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected void Load(string what) => MobileAds.Load(what, () =>
        {
            if (destroyed) return;
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }, e =>
        {
            if (!destroyed) OnAdFailedToLoad?.Invoke(this, e);
        });

        public bool IsLoaded() => loaded;
    }

    public class InterstitialAd : FullScreenAd
    {
        readonly string unitId;

        public InterstitialAd(string adUnitId) => unitId = adUnitId;

        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request) => Load("interstitial " + unitId);

        // The player closes it on the next frame.
        public void Show()
        {
            loaded = false;
            Debug.Log("[Ads] interstitial " + unitId + " shown");
            StandIn.Later(() =>
            {
                Debug.Log("[Ads] interstitial closed");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy() => destroyed = true;
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        static RewardBasedVideoAd instance = new RewardBasedVideoAd();

        public static RewardBasedVideoAd Instance => instance;

        public event EventHandler<EventArgs> OnAdOpening, OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load("reward video " + adUnitId);

        // It opens on the next frame and is watched to the end on the one after; a shown ad has
        // to be loaded again.
        public void Show()
        {
            loaded = false;
            StandIn.Later(() =>
            {
                Debug.Log("[Ads] reward video opened");
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                StandIn.Later(() =>
                {
                    Debug.Log("[Ads] reward video watched");
                    OnAdRewarded?.Invoke(this, new Reward());
                    OnAdClosed?.Invoke(this, EventArgs.Empty);
                });
            });
        }
    }
}
