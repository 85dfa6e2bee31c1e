/*
 * Time-limited mode: setup loads the map's pass time into the info panel, and CalculateStar grades
 * the finish by how far alltime overruns it.
 */
using UnityEngine;
public sealed class GC_LimitTime : GameControll
{
    float passTime;
    public GC_LimitTime()
    {
        passTime = MapManager.Instance.currentMap.passtimer;
        PanelBase<GameInfoView>.Instance.ShowLimitTime(passTime);
        PanelBase<GameInfoView>.Instance.txtLap.gameObject.SetActive(true);
        PanelBase<GameInfoView>.Instance.DestroySomeThing();
    }
    protected override void CalculateStar(int rank)
    {
        // For example, a limit of 60 and an alltime of 70 give an overrun of 10, so 2 stars.
        var overrun = alltime - passTime;

        if (overrun <= 0)
        {
            star = 3;
            MapManager.Instance.currentMap.StarNum = 3;
        }
        else if (overrun <= 15)
        {
            star = 2;
            MapManager.Instance.currentMap.StarNum = 2;
        }
        else if (overrun <= 30)
        {
            star = 1;
            MapManager.Instance.currentMap.StarNum = 1;
        }

        // Past 30 seconds over, star and StarNum are not assigned here.
        Debug.Log(star);

        PassCurrentMap();
    }
}
