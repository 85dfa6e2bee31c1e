/// <summary>
/// Serializable map row kept in MapInfoConfigSheetSerializableSet.MapInfoConfigs; unlike MapData it
/// holds the unlock price as an array, the AI cars as aiInfoId, and exam cost and text.
/// </summary>
[System.Serializable]
public class MapInfoConfigSheet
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
    // [0] currency (0 coins, 1 diamonds), [1] amount.
    public int[] level_unlock_price;
    public int advice_car;
    public int[] aiInfoId;
    public int[] exam_cost;
    public string[] exam_des;
}
