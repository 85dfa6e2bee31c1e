/*
 * Base ad component for the interstitial subclass: init stores the instance in a static field,
 * starts the Mobile Ads SDK, then calls the virtual loadAdmob and loads the rewarded video. It
 * also owns the bottom banner and the rewarded video, which grants 5000 coins through
 * GameInterface.gameInterface. For interstitials, a show sets bShowAdmobIng and stores an action
 * via InitEvent. Whichever comes first, the ad-opened event or the two-second CheckTimeOut, clears
 * the flag and runs the action, and the other then finds the flag false and skips it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdmobAdsI : MonoBehaviour
{
    public static AdmobAdsI admobAds = null;

    public GoogleMobileAds.Api.RewardBasedVideoAd rewardBasedVideo;
    public static GoogleMobileAds.Api.BannerView _bannerView;
    public static bool bShowAdmobIng = false;
    //Event  

    protected System.Action OnEventTrg;
    public void init()
    {
        admobAds = this;
        GoogleMobileAds.Api.MobileAds.Initialize("APP ID：ca-app-pub-0000000000000000~0000000000");
        loadAdmob();
        loadAdMobRewardVideo();
    }
    #region
    public void showBanner()
    {
        // Any exception while creating or loading the banner is swallowed and may leave
        // _bannerView null, so the show and hide methods below check it before use.
        try
        {
            string adID = AdsIds.admobBannerId;
            _bannerView = new GoogleMobileAds.Api.BannerView(adID, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Bottom);
            GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
                .Build();
            _bannerView.LoadAd(request);
        }
        catch (System.Exception)
        {

        }
    }

    public void displayAdmobBanner()
    {
        if (_bannerView != null) _bannerView.Show();
    }
    public void hideAdmobBanner()
    {
        if (_bannerView != null) _bannerView.Hide();
    }
    #endregion

    #region
    public bool IsLoadedAdmobReward()
    {
        LogsLc.Log("IsLoadedAdmobReward");
        // A false result also starts a load, so a later check can succeed.
        if (rewardBasedVideo.IsLoaded())
        {
            return true;
        }
        else
        {
            loadAdMobRewardVideo();
        }
        return false;
    }

    public void loadAdMobRewardVideo()
    {
        // Handlers are attached only on the first call, when the shared instance is fetched; later
        // calls just request a load if none is ready, so the events are not subscribed twice.
        if (rewardBasedVideo == null)
        {
            LogsLc.Log("rewardBasedVideo null");
            rewardBasedVideo = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
                .Build();
            rewardBasedVideo.LoadAd(request, AdsIds.admobRewardId);
        }
        else if (!rewardBasedVideo.IsLoaded())
        {
            LogsLc.Log("Load rewardBasedVideo");
            GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
                .Build();
            rewardBasedVideo.LoadAd(request, AdsIds.admobRewardId);
        }

    }
    public void HandleRewardBasedVideoRewarded(object sender, System.EventArgs args)
    {
        LogsLc.Log("HandleRewardBasedVideoRewarded");
        GameInterface.gameInterface.AddCoins(5000);
        loadAdMobRewardVideo();
    }
    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        LogsLc.Log("HandleRewardBasedVideoClosed");
        loadAdMobRewardVideo();
    }
    public bool ShowAdMobRewardVideo()
    {
        // The time is stamped even when no video is loaded and false is returned.
        AdsFromResume.preTime = Time.time;
        LogsLc.Log("load AdMobRewardVideo");
        if (rewardBasedVideo.IsLoaded())
        {
            LogsLc.Log("AdMobRewardVideo show");
            AdsFromResume.bShowAdsFromResume = false;
            rewardBasedVideo.Show();
            loadAdMobRewardVideo();
            return true;
        }
        loadAdMobRewardVideo();
        return false;
    }
    #endregion

    public virtual void loadAdmob()
    {
    }
    /// <summary>
    /// The base version shows nothing and returns false; AdmobAds overrides it and calls this first
    /// to record the time.
    /// </summary>
    public virtual bool showAdMobInterstitial(System.Action action)
    {
        AdsFromResume.preTime = Time.time;
        return false;
    }
    public void InitEvent(System.Action action)
    {
        OnEventTrg = action;
    }

    protected IEnumerator CheckTimeOut()
    {
        float startTime = Time.time;
        // Polls every 0.2 s. With the flag still set, the first poll at or past 2 s, about 2.0 to
        // 2.2 s after the start, clears it and runs the action once. The loop ends early if
        // HandleOnAdOpened clears the flag first.
        while (bShowAdmobIng)
        {
            if (Time.time - startTime >= 2)
            {
                if (bShowAdmobIng && OnEventTrg != null)
                {
                    bShowAdmobIng = false;
                    LogsLc.Log("CheckTimeOut OnEventTrg");
                    OnEventTrg();
                    UnityEngine.Debug.Log("CheckTimeOut OnEventTrg");
                }
                break;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    public void HandleOnAdOpened(object sender, System.EventArgs args)
    {
        if (bShowAdmobIng && OnEventTrg != null)
        {
            bShowAdmobIng = false;
            LogsLc.Log("HandleOnAdOpened OnEventTrg");
            OnEventTrg();
            UnityEngine.Debug.Log("HandleOnAdOpened +OnEventTrg");
        }
    }
    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        LogsLc.Log("HandleOnAdClosed");
        // Virtual call; in AdmobAds it refills slot 1 only when no slot still holds a loaded ad.
        loadAdmob();
    }
}
