/// <summary>
/// A finished race as the results panel shows it.
/// </summary>
public class OverArgs
{
    public OverRankInfoArgs[] carsArgs;
    public LapdateArgs[] lapdates;
    public int star;
    public int currentmapid;
    public bool isExam;
    public string episodeName;
    public int rank;

    public bool winorlose;
    /// <summary>
    /// 破纪录
    /// </summary>
    public bool hasBestTime;
    public float besttime;
    /// <summary>
    /// 与最好时间的差, below 0 when faster
    /// </summary>
    public float time;
    public int fristPassAward;
    public int passAward;
    public int record;

    public OverArgs(OverRankInfoArgs[] carsArgs, LapdateArgs[] lapdates, int star, int currentmapid, bool isExam, string episodeName, int rank)
    {
        this.carsArgs = carsArgs;
        this.lapdates = lapdates;
        this.star = star;
        this.currentmapid = currentmapid;
        this.isExam = isExam;
        this.episodeName = episodeName;
        this.rank = rank;
    }

    /// <summary>
    /// pass: the map had a time before; besttime: that time; time: this run's time less it.
    /// A win on a map with no time before earns firstPrice and its time is the best; a win that
    /// beats the best earns record.
    /// </summary>
    public void SetInfo(bool pass, float besttime, float time, int firstPrice, int record)
    {
        winorlose = star > 0;
        hasBestTime = pass && time < 0;
        this.besttime = pass ? besttime : time;
        this.time = pass ? time : 0;
        fristPassAward = winorlose && !pass ? firstPrice : 0;
        this.record = winorlose && hasBestTime ? record : 0;
    }
}
