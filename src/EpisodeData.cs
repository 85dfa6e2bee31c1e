/// <summary>
/// An episode as its exam row gives it; exam_price_type true means coins.
/// </summary>
public class EpisodeData
{
    public string episode_name;
    public bool exam_price_type;
    public int exam_price;
    public string[] exam_des;
    public int exam_sceneid;
    public string exam_scene_name;
    public string exam_level_name;
    public int advice_car;
}
