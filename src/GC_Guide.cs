public sealed class GC_Guide : GameControll
{
    protected override void CalculateStar(int rank)
    {
        // Finishing the guide passes it.
        star = 3;
        PlayerManager.Instance.GuideEd = true;
    }
}
