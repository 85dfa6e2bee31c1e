// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): the shared rewarded video.
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                    instance = new RewardBasedVideoAd();
                return instance;
            }
        }

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        bool loaded;

        public void LoadAd(AdRequest request, string adUnitId) { loaded = !MobileAds.NoFill; }

        public bool IsLoaded() { return loaded; }

        // Plays to the end: rewarded on the next frame, closed on the one after.
        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            AdEventRunner.Post(() =>
            {
                if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
                AdEventRunner.Post(() => { if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty); });
            });
        }
    }
}
