using System.Collections.Generic;

/// <summary>
/// Every map of the config (mapList, by row) and the episodes built from them. On a first run
/// the first episode and its first level are opened.
/// </summary>
public class MapManager
{
    public static MapManager Instance;
    public List<Map> mapList;
    public Episode[] Episodes;
    public Map currentMap;

    public MapManager()
    {
        Instance = this;
        mapList = new List<Map>();
        for (int i = 0; i < GameDataGet.Instance.MapCount; i++)
        {
            mapList.Add(new Map(i));
        }
        Episodes = new Episode[GameDataGet.Instance.EpisodeCount];
        for (int i = 0; i < Episodes.Length; i++)
        {
            Episodes[i] = new Episode(i, mapList.FindAll(m => m.episodeid == i));
        }
        if (Episodes[0].EpisodeLocked)
        {
            UnLockedEpisode(0);
        }
        // Starts on the furthest open level.
        currentMap = mapList[0];
        for (int i = 0; i < mapList.Count; i++)
        {
            if (!mapList[i].Locked && !mapList[i].isexam)
            {
                currentMap = mapList[i];
            }
        }
    }

    /// <summary>
    /// Opens episode i and its first level.
    /// </summary>
    public void UnLockedEpisode(int i)
    {
        Episodes[i].EpisodeLocked = false;
        Episodes[i].maps[0].Locked = false;
    }

    /// <summary>
    /// After a passed race: opens what follows the current map and makes it current. After a
    /// level that is the next level; after an episode's last level the next episode; after an
    /// exam its own episode. Nothing follows the last episode's last level.
    /// </summary>
    public void UnLockedNextEpisodeOrNextMap()
    {
        Episode episode = Episodes[currentMap.episodeid];
        int index = episode.maps.IndexOf(currentMap);
        if (currentMap.isexam)
        {
            UnLockedEpisode(episode.id);
            currentMap = episode.maps[0];
        }
        else if (index < episode.maps.Count - 2)
        {
            currentMap = episode.maps[index + 1];
            currentMap.Locked = false;
        }
        else if (episode.id + 1 < Episodes.Length)
        {
            UnLockedEpisode(episode.id + 1);
            currentMap = Episodes[episode.id + 1].maps[0];
        }
    }

    /// <summary>
    /// Index in Episodes of the episode that holds the current map.
    /// </summary>
    public int GetCurrentMapInEpisode()
    {
        return currentMap.episodeid;
    }

    /// <summary>
    /// The highest levelindex among maps won with at least one star; 0 before any win.
    /// </summary>
    public int PassMaxLevel()
    {
        int max = 0;
        for (int i = 0; i < mapList.Count; i++)
        {
            if (mapList[i].StarNum > 0 && mapList[i].levelindex > max)
            {
                max = mapList[i].levelindex;
            }
        }
        return max;
    }

    /// <summary>
    /// The most stars won on any one map, so 3 once some map has three stars.
    /// </summary>
    public int OneMapThreeStar()
    {
        int max = 0;
        for (int i = 0; i < mapList.Count; i++)
        {
            if (mapList[i].StarNum > max)
            {
                max = mapList[i].StarNum;
            }
        }
        return max;
    }
}
