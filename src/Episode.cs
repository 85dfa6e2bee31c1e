using System.Collections.Generic;

/// <summary>
/// One episode: its maps in config order, the last being its exam, and the exam's terms. The
/// lock is saved under STR_EPISODELOCKED + id and defaults to locked.
/// </summary>
public class Episode
{
    public const string STR_EPISODELOCKED = "STR_EPISODELOCKED";

    public int id;
    public List<Map> maps;
    public string episode_name;
    public bool exam_price_type;
    public int exam_price;
    public string[] exam_des;
    public int exam_sceneid;
    public string exam_level_name;
    private bool episodeLocked;

    public Episode(int id, List<Map> maps)
    {
        this.id = id;
        this.maps = maps;
        EpisodeData data = GameDataGet.Instance.GetEpisodeData(id);
        episode_name = data.episode_name;
        exam_price_type = data.exam_price_type;
        exam_price = data.exam_price;
        exam_des = data.exam_des;
        exam_sceneid = data.exam_sceneid;
        exam_level_name = data.exam_level_name;
        episodeLocked = PreviewLabs.PlayerPrefs.GetBool(STR_EPISODELOCKED + id, true);
    }

    public Map ExamMap
    {
        get { return maps[maps.Count - 1]; }
    }

    public bool EpisodeLocked
    {
        get { return episodeLocked; }
        set
        {
            episodeLocked = value;
            PreviewLabs.PlayerPrefs.SetBool(STR_EPISODELOCKED + id, value);
        }
    }

    /// <summary>
    /// Index of MapManager's current map when it is one of this episode's levels; otherwise of
    /// the furthest open level, the exam left out; 0 when none is open.
    /// </summary>
    public int currentMapIndexIn
    {
        get
        {
            int index = maps.IndexOf(MapManager.Instance.currentMap);
            if (index >= 0 && index < maps.Count - 1)
            {
                return index;
            }
            for (int i = maps.Count - 2; i > 0; i--)
            {
                if (!maps[i].Locked)
                {
                    return i;
                }
            }
            return 0;
        }
    }
}
