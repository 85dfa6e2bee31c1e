/// <summary>
/// One map row as GameDataGet reads it.
/// </summary>
public class MapData
{
    public int episodeid;
    public bool isexam;
    public string episode_name;
    public string level_name;
    public string scene_name;
    public string desc;
    public int mode;
    public int sceneid;
    public int levelindex;
    public int lap;
    public float passtimer;
    public int record;
    public int first_price;
    public int[] price;
    /// <summary>
    /// Here the unlock price is a bool and one int, where MapInfoConfigSheet keeps an int array.
    /// </summary>
    public bool level_unlock_price_type;
    public int level_unlock_price;
    public int advice_car;
    /// <summary>
    /// The AI cars are held as aicount plus aiids here, where the sheet has aiInfoId.
    /// </summary>
    public int aicount;
    public int[] aiids;
}
