/// <summary>
/// Shared by the ad code: whether the next resume may show an ad, and when an ad was last tried.
/// </summary>
public class AdsFromResume
{
    public static bool bShowAdsFromResume = true;
    public static float preTime;
}
