/// <summary>
/// One car's row in the results.
/// </summary>
public class OverRankInfoArgs
{
    public int rank;
    public string racername;
    public CarLevel cl;
    public string carname;
    /// <summary>
    /// The display form of timer, set by SetTime; it matches timer only if SetTime runs again after
    /// timer changes.
    /// </summary>
    public string time;
    public float timer;
    public bool isPlayer;
    public int lap;

    public OverRankInfoArgs(int rank, string racername, CarLevel cl, string carname, float timer, bool isPlayer, int lap)
    {
        this.rank = rank;
        this.racername = racername;
        this.cl = cl;
        this.carname = carname;
        this.timer = timer;
        this.isPlayer = isPlayer;
        this.lap = lap;
        // Fills time at construction so the row can be shown at once.
        SetTime();
    }

    public void SetTime()
    {
        // A timer of 75.25 gives 7525 hundredths, so "01:15:25".
        time = Help.FormatSeconds(timer);
    }
}
