/*
 * Static entry points that the game calls at flow changes and for platform services. The service
 * methods pass straight through to U3dCall. The flow methods record a GameStateLc in
 * GameLc.gameState and ask AdsManager for a full-screen ad, passing the caller's action as the
 * continuation. When PlayerManager.Instance.RemoveAds is set, every flow method runs the action at
 * once and returns without changing the state.
 */
using UnityEngine;

public class GameManager
{
    public static bool bUnityRank = true;

    public static void SetbUnityRank(bool bur)
    {
        bUnityRank = bur;
    }
    public static void SetGameState(GameStateLc gs)
    {
        GameLc.gameState = gs;
    }

    public static void SetPackage(string pn)
    {
        GameLc.packageName = pn;
    }
    public static bool CheckPackage()
    {
        return U3dCall.CheckPackage();
    }
    public static void RateGame()
    {
        U3dCall.RateGame();
    }
    public static void ShareOther()
    {
        U3dCall.ShareOther();
    }
    public static void OpenDownload(string pName)
    {
        U3dCall.OpenDownload(pName);
    }
    public static void ShowLeaderboardsRequested(int maxlevel, int type)
    {
        Debug.Log("ShowLeaderboardsRequested");
        U3dCall.ShowLeaderboardsRequested(maxlevel, type);
    }
    public static void ShowAchievementsRequested(int cv1, int cv2, int cv3, int cv4, int cv5)
    {
        Debug.Log("ShowAchievementsRequested");
        U3dCall.ShowAchievementsRequested(cv1, cv2, cv3, cv4, cv5);
    }
    //*******************************************
    public static void GameStart()
    {
        SetGameState(GameStateLc.MENU);
        Debug.Log("Lc++GameStart");
    }

    public static void LoadGame(System.Action action)
    {
        // The action runs here rather than through an ad, so the caller continues without waiting;
        // the game state is left unchanged.
        if(PlayerManager.Instance.RemoveAds)
        {
            action?.Invoke();
            return;
        }
        SetGameState(GameStateLc.GAMEPLAY);
        Debug.Log("Lc++LoadGame");
        // Whether and when the action runs on this path is up to AdsManager.ShowFullAds.
        AdsManager.ShowFullAds(action);
        // The banner is hidden after the full-screen request, when entering gameplay.
        AdsManager.HideBanner();
    }
    public static void GamePause(System.Action action)
    {
        if(PlayerManager.Instance.RemoveAds)
        {
            action?.Invoke();
            return;
        }
        SetGameState(GameStateLc.PAUSE);
        Debug.Log("Lc++GamePause");

        AdsManager.ShowFullAds(action);
    }
    public static void GameOver(System.Action action)
    {

        if(PlayerManager.Instance.RemoveAds)
        {
            action?.Invoke();
            return;
        }
        SetGameState(GameStateLc.GAMEOVER);
        Debug.Log("Lc++GameOver");
        AdsManager.ShowFullAds(action);
    }
    
    public static void BackMenu(System.Action action)
    {
        if(PlayerManager.Instance.RemoveAds)
        {
            action?.Invoke();
            return;
        }

        // Unlike the other flow methods, returning to the menu shows no full-screen ad; the action
        // runs right after the state change.
        SetGameState(GameStateLc.MENU);
        Debug.Log("Lc++ExitMenu");
        action?.Invoke();
    }
    public static void ExitGame(System.Action action)
    {
        if(PlayerManager.Instance.RemoveAds)
        {
            action?.Invoke();
            return;
        }
        SetGameState(GameStateLc.EXIT);
        Debug.Log("Lc++ExitGame");

        AdsManager.ShowFullAds(action);
    }

    public static void MoreGame(System.Action action)
    {
        if(PlayerManager.Instance.RemoveAds)
        {
            action?.Invoke();
            return;
        }
        SetGameState(GameStateLc.MORE);
        Debug.Log("Lc++MoreGame");
        AdsManager.ShowFullAds(action);
    }
    /// <summary>
    /// There is no RemoveAds check, so the free-coins path runs either way.
    /// </summary>
    public static void GetFreeCoint()
    {
        Debug.Log("Lc++GetFreeCoint");
        AdsManager.GetFreeCoins();
    }
    //*******************************************
}
