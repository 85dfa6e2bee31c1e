/// <summary>
/// Ad unit ids (placeholders).
/// </summary>
public class AdsIds
{
    public static string admobFullId = "ca-app-pub-0000000000000000/0000000001";
    public static string admobBannerId = "ca-app-pub-0000000000000000/0000000002";
    public static string admobRewardId = "ca-app-pub-0000000000000000/0000000003";
}
