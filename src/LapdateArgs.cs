/// <summary>
/// One lap of the player's: its time, the nos used and the crashes in it.
/// </summary>
public class LapdateArgs
{
    public int lap;
    public float time;
    public int useNosNum;
    public int crashNum;

    public LapdateArgs(int lap, float time, int useNosNum, int crashNum)
    {
        this.lap = lap;
        this.time = time;
        this.useNosNum = useNosNum;
        this.crashNum = crashNum;
    }
}
