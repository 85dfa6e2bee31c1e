using System;

/// <summary>
/// Ad moments over AdmobAdsI.admobAds. A full ad runs the action once, when it opens or times
/// out; with none loaded the action runs at once.
/// </summary>
public class AdsManager
{
    public static void ShowFullAds(Action action)
    {
        if (!AdmobAdsI.admobAds.showAdMobInterstitial(action))
        {
            action?.Invoke();
        }
    }

    public static void HideBanner()
    {
        AdmobAdsI.admobAds.hideAdmobBanner();
    }

    /// <summary>
    /// Shows the rewarded video; its reward reaches GameInterface.AddCoins.
    /// </summary>
    public static void GetFreeCoins()
    {
        AdmobAdsI.admobAds.ShowAdMobRewardVideo();
    }
}
