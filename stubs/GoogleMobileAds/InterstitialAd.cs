// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): full-screen ad.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        bool loaded;
        readonly int start = MobileAds.starts;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = !MobileAds.NoFill; }

        public bool IsLoaded() { return loaded && start == MobileAds.starts; }

        // Releases the ad: it no longer reports loaded or raises its events.
        public void Destroy() { loaded = false; OnAdOpening = null; OnAdClosed = null; }

        // Opens on the next frame and is closed by the viewer on the one after.
        public void Show()
        {
            if (!IsLoaded())
                return;
            loaded = false;
            AdEventRunner.Post(() =>
            {
                if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
                AdEventRunner.Post(() => { if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty); });
            });
        }
    }
}
