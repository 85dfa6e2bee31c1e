using UnityEngine;
public sealed class GC_WeedOut : GameControll
{
    /// <summary>
    /// The lap the leader has reached; each new one knocks out the last car.
    /// </summary>
    int weedLap;

    public GC_WeedOut()
    {
        weedLap = Mathf.Max(GamePlay.Instance.currentLevel.startLap, 0);
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        if (over || activeCars.Count < 2)
        {
            return;
        }
        int leaderLap = weedLap;
        for (int i = 0; i < activeCars.Count; i++)
        {
            leaderLap = Mathf.Max(leaderLap, activeCars[i].lap);
        }
        if (leaderLap > weedLap)
        {
            weedLap = leaderLap;
            for (int i = 0; i < activeCars.Count; i++)
            {
                if (activeCars[i].rank == activeCars.Count)
                {
                    WeedOut(activeCars[i]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The car leaves the race with its rank and time; when it is the player's, the race is lost.
    /// </summary>
    void WeedOut(RCC_AICarController car)
    {
        activeCars.Remove(car);
        car.starttime = false;
        if (car == playerAICarControll)
        {
            GameOver();
            return;
        }
        car.carController.canControl = false;
    }

    protected override void CalculateStar(int rank)
    {
        // A car that is still racing at the end has passed: first place three stars, second two,
        // the rest one.
        if (activeCars.Contains(playerAICarControll))
        {
            star = rank == 1 ? 3 : rank == 2 ? 2 : 1;
            MapManager.Instance.currentMap.StarNum = star;
            PassCurrentMap();
        }

        Debug.Log(star);
    }
}
