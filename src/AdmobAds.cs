/*
 * Shows interstitial ads from three statically shared slots, trying interstitial, then
 * interstitial2, then interstitial0, and after a show it refills a different slot so another ad is
 * ready for the next call. Unity's Awake runs the inherited init, which reaches loadAdmob and so
 * loads the first slot unless a slot is already loaded. A successful show sets the shared
 * bShowAdmobIng flag and starts the base CheckTimeOut watchdog. The inherited HandleOnAdOpened or
 * the watchdog then runs the caller's action.
 */
using UnityEngine;

public class AdmobAds : AdmobAdsI
{

    void Awake()
    {
        init();
    }
    public override void loadAdmob()
    {
        loadAdMobInterstitial();
    }
    static GoogleMobileAds.Api.InterstitialAd interstitial0 = null;
    static GoogleMobileAds.Api.InterstitialAd interstitial = null;
    static GoogleMobileAds.Api.InterstitialAd interstitial2 = null;

    public override bool showAdMobInterstitial(System.Action action)
    {
        base.showAdMobInterstitial(action);
        // Cleared first so that a true left over from an earlier call does not count as a show
        // when no slot is ready.
        AdmobAdsI.bShowAdmobIng = false;
        if (interstitial.IsLoaded())
        {
            AdsFromResume.bShowAdsFromResume = false;
            interstitial.Show();

            // The slot just shown is not reloaded here; slot 2 is refilled instead, while showing
            // slot 2 or slot 0 refills slot 1.
            loadAdMobInterstitial2();
            AdmobAdsI.bShowAdmobIng = true;
        }
        else if (interstitial2 != null && interstitial2.IsLoaded())
        {
            AdsFromResume.bShowAdsFromResume = false;
            interstitial2.Show();
            loadAdMobInterstitial1();
            AdmobAdsI.bShowAdmobIng = true;
        }
        else if (interstitial0 != null && interstitial0.IsLoaded())
        {

            AdsFromResume.bShowAdsFromResume = false;
            interstitial0.Show();

            loadAdMobInterstitial1();
            AdmobAdsI.bShowAdmobIng = true;
        }
        else
        {
            // With nothing loaded, only slot 0 is requested, so this call shows nothing and
            // returns false.
            loadAdMobInterstitial0();
            AdmobAdsI.bShowAdmobIng = false;
        }

        InitEvent(action);
        if (bShowAdmobIng)
        {
            // Stopping the coroutine by name first keeps a single watchdog running when shows come
            // in quick succession.
            StopCoroutine("CheckTimeOut");
            StartCoroutine("CheckTimeOut");
        }

        return AdmobAdsI.bShowAdmobIng;
    }



    public void loadAdMobInterstitial()
    {
        if (!CheckInterstitialLoaded())
            loadAdMobInterstitial1();
    }
    public void loadAdMobInterstitial1()
    {
        // Each call destroys the old ad object and builds a fresh one, so handlers are attached to
        // the new one only.
        if (interstitial != null) interstitial.Destroy();
        interstitial = new GoogleMobileAds.Api.InterstitialAd(AdsIds.admobFullId);
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        interstitial.OnAdOpening += HandleOnAdOpened;
        interstitial.OnAdClosed += HandleOnAdClosed;
    }
    public void loadAdMobInterstitial2()
    {
        if (interstitial2 != null) interstitial2.Destroy();
        interstitial2 = new GoogleMobileAds.Api.InterstitialAd(AdsIds.admobFullId);
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        interstitial2.LoadAd(request);
        interstitial2.OnAdOpening += HandleOnAdOpened;
        interstitial2.OnAdClosed += HandleOnAdClosed;
    }
    public void loadAdMobInterstitial0()
    {
        if (interstitial0 != null) interstitial0.Destroy();
        interstitial0 = new GoogleMobileAds.Api.InterstitialAd(AdsIds.admobFullId);
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        interstitial0.LoadAd(request);
        interstitial0.OnAdOpening += HandleOnAdOpened;
        interstitial0.OnAdClosed += HandleOnAdClosed;
    }

    /// <summary>
    /// True if any of the three slots holds a loaded ad; loadAdMobInterstitial uses this to skip a
    /// new request while one is ready.
    /// </summary>
    public bool CheckInterstitialLoaded()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            return true;
        }
        if (interstitial2 != null && interstitial2.IsLoaded())
        {
            return true;
        }
        if (interstitial0 != null && interstitial0.IsLoaded())
        {
            return true;
        }
        return false;
    }
}
