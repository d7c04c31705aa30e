// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api; the ad service is not here): an ad
// loads at once when requested and, when shown, closes at once; a rewarded video rewards before it closes.
using System;

namespace GoogleMobileAds.Api
{
    /// For tests: while set, every load fails.
    public static class MobileAds
    {
        public static bool FailLoads;
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }

    /// What both ad kinds share: a load that answers at once, and the closing.
    public abstract class AdBase
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        protected bool loaded;

        protected void Load()
        {
            loaded = !MobileAds.FailLoads;
            if (loaded)
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else
                Fail("No fill");
        }

        protected void Fail(string message)
        {
            OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        protected void Close()
        {
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// Single-use, as the SDK's: once shown, it loads no other ad.
    public class InterstitialAd : AdBase
    {
        bool shown;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            if (shown)
                Fail("Interstitial object has been used");
            else
                Load();
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            shown = true;
            Close();
        }

        public void Destroy()
        {
        }
    }

    public class RewardBasedVideoAd : AdBase
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load();
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward());
            Close();
        }
    }
}
