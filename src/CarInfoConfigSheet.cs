[System.Serializable]
public class CarInfoConfigSheet
{
    public int carid;
    public string rate;
    // [0] currency (0 coins, 1 diamonds), [1] amount; the upgrade arrays add [2] the value.
    public int[] price;
    public int[] carMaxSpeed;
    public int[] carAcc;
    public int[] carBrake;
    public float[] carNos;
}
