/// <summary>
/// Run-wide state: the panel the Garage opens on, what the next rewarded video grants, and the
/// race in progress.
/// </summary>
public class GameMgr
{
    public static GameMgr Instance;
    public static BackPanel bp;
    public static AdGetType gt;
    public int tgcount;
    public GameControll gameControll;

    public GameMgr()
    {
        Instance = this;
    }
}
