using UnityEngine;
public sealed class GC_Classics : GameControll
{
    protected override void CalculateStar(int rank)
    {
        // First place gives three stars, second two and third one; below third the race is lost.
        if (rank <= 3)
        {
            star = 4 - rank;
            MapManager.Instance.currentMap.StarNum = star;
            PassCurrentMap();
        }

        Debug.Log(star);
    }
}
