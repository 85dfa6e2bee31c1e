using UnityEngine;

/// <summary>
/// The phone's store, share and game-service calls; on this host the store opens by address and
/// the rest is logged.
/// </summary>
public class U3dCall
{
    public static bool CheckPackage()
    {
        return Application.identifier == GameLc.packageName;
    }

    public static void RateGame()
    {
        Application.OpenURL("market://details?id=" + GameLc.packageName);
    }

    public static void ShareOther()
    {
        Debug.Log("Share: https://play.google.com/store/apps/details?id=" + GameLc.packageName);
    }

    public static void OpenDownload(string pName)
    {
        Application.OpenURL("market://details?id=" + pName);
    }

    public static void ShowLeaderboardsRequested(int maxlevel, int type)
    {
        Debug.Log("Leaderboard " + type + ": " + maxlevel);
    }

    public static void ShowAchievementsRequested(int cv1, int cv2, int cv3, int cv4, int cv5)
    {
        Debug.Log("Achievements: " + cv1 + " " + cv2 + " " + cv3 + " " + cv4 + " " + cv5);
    }
}
