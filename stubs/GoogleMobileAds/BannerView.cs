// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): banner ad.
namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public bool Loaded, Visible;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        // A loaded banner shows itself, as the SDK's does.
        public void LoadAd(AdRequest request) { Loaded = Visible = !MobileAds.NoFill; }

        public void Show() { Visible = true; }

        public void Hide() { Visible = false; }
    }
}
