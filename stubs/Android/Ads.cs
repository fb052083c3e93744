// Stands in for the Google Mobile Ads service (Android.Gms.Ads): a rewarded video and an
// interstitial that load at once and "show" without any real ad or video. ADS_NO_FILL=1 in the
// environment makes every load come back empty, as when the service has no ad to give.
using System;

namespace Android.Gms.Ads
{
    public interface IRewardItem
    {
    }

    public class RewardItem : IRewardItem
    {
    }

    public interface IRewardedVideoAdListener
    {
        void OnRewarded(IRewardItem reward);
        void OnRewardedVideoAdClosed();
    }

    public interface IRewardedVideoAd
    {
        IRewardedVideoAdListener RewardedVideoAdListener { get; set; }
        bool IsLoaded { get; }
        void LoadAd(AdRequest request);
        void Show();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }

        // True when the service has an ad to give.
        internal static bool Fill
        {
            get { return Environment.GetEnvironmentVariable("ADS_NO_FILL") != "1"; }
        }
    }

    public static class MobileAds
    {
        public static IRewardedVideoAd GetRewardedVideoAdInstance(Android.App.Activity context)
        {
            return new RewardedVideoAd();
        }

        private class RewardedVideoAd : IRewardedVideoAd
        {
            public IRewardedVideoAdListener RewardedVideoAdListener { get; set; }
            public bool IsLoaded { get; private set; }

            public void LoadAd(AdRequest request)
            {
                if (AdRequest.Fill)
                {
                    IsLoaded = true;
                }
            }

            public void Show()
            {
                if (!IsLoaded)
                {
                    return;
                }
                Console.WriteLine("Rewarded video shown");
                IsLoaded = false;
                RewardedVideoAdListener?.OnRewarded(new RewardItem());
                RewardedVideoAdListener?.OnRewardedVideoAdClosed();
            }
        }
    }

    public class InterstitialAd
    {
        public bool IsLoaded { get; private set; }

        public InterstitialAd(Android.App.Activity context)
        {
        }

        public void LoadAd(AdRequest request)
        {
            IsLoaded = AdRequest.Fill;
        }

        public void Show()
        {
            if (!IsLoaded)
            {
                return;
            }
            Console.WriteLine("Interstitial shown");
            IsLoaded = false;
        }
    }
}
