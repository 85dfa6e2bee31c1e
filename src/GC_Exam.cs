using UnityEngine;
public sealed class GC_Exam : GameControll
{
    protected override void CalculateStar(int rank)
    {
        // An exam is passed only in first place, with three stars; that opens its episode.
        if (rank == 1)
        {
            star = 3;
            MapManager.Instance.currentMap.StarNum = 3;
            PassCurrentMap();
        }

        Debug.Log(star);
    }
}
