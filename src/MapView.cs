/*
 * Drives the map screen. The player picks an episode from a horizontal row of buttons and then
 * either a level from a vertical list that slides in, or, for a locked episode, a paid exam race
 * shown in a pop-up window. Start records where the level list shows and hides and reads episode
 * names and locks from MapManager. After that, episode clicks rebuild the level rows from the
 * chosen episode's maps. episodeIndex is shared by the click handlers, ShowPanel and the exam
 * purchase, so it must be set before the exam button is pressed. Play begins by setting
 * MapManager.Instance.currentMap and activating Load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class MapView : PanelBase<MapView>
{
    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button btnBack;

    /// <summary>
    /// 免费氮气
    /// </summary>
    public Button btnGetNos;

    /// <summary>
    /// 免费钻石
    /// </summary>
    public Button btnGetDiamond;

    /// <summary>
    /// Opens the shop on tab 2, the same tab the exam purchase opens when coins are short.
    /// </summary>
    public Button btnGetCoins;

    /// <summary>
    /// 免费金币
    /// </summary>
    public Button btnGetFree;

    /// <summary>
    /// 设置按钮
    /// </summary>
    public Button btnSet;

    /// <summary>
    /// 等级进度按钮
    /// </summary>
    public Button btnRank;

    /// <summary>
    /// Opens the achievements view, with progress gathered in OnBtnLevelClick.
    /// </summary>
    public Button btnLevel;

    /// <summary>
    /// Wired to HideExamInfo, so it closes only the exam window and leaves the episode row as it
    /// is.
    /// </summary>
    public Button btnClose;

    /// <summary>
    /// 复杂
    /// </summary>
    public Button btnExam;

    /// <summary>
    /// mapButton
    /// </summary>
    public Button[] btnEpisodes;

    /// <summary>
    /// episode的name
    /// </summary>
    public Text[] txtEpisodeNames;

    /// <summary>
    /// episode锁
    /// </summary>
    public Image[] imgEpisodeLocked;

    /// <summary>
    /// 玩家钻石文本
    /// </summary>
    public Text txtPlayerTickets;

    /// <summary>
    /// 玩家金币文本
    /// </summary>
    public Text txtPlayerCoins;

    /// <summary>
    /// 玩家氮气文本
    /// </summary>
    public Text txtPlayerNos;

    /// <summary>
    /// Shows the episode's name in the exam window, filled by UpdateExamInfo.
    /// </summary>
    public Text txtExamName;

    /// <summary>
    /// Shows the episode's exam_level_name in the exam window.
    /// </summary>
    public Text txtLevelName;

    /// <summary>
    /// 复赛内容
    /// </summary>
    public Text txtExemDes;

    /// <summary>
    /// episode简介
    /// </summary>
    public Text txtDes;

    /// <summary>
    /// episode奖励
    /// </summary>
    public Text txtPrize;

    /// <summary>
    /// Title above the level list, set each time the rows are rebuilt.
    /// </summary>
    public Text txtEpisodeName;

    /// <summary>
    /// 图片装奖励，金币或钻石
    /// </summary>
    public Image imgPrize;

    /// <summary>
    /// 较复杂地图展示
    /// </summary>
    public Image imgExamMap;

    /// <summary>
    /// 复赛窗口
    /// </summary>
    public Image imgExam;

    public Image imgShowLevel;

    /// <summary>
    /// 白色盒子
    /// </summary>
    public Image imgScale;

    /// <summary>
    /// 当前episode标记
    /// </summary>
    public Image imgCurrentEpisode;

    /// <summary>
    /// 当前关卡标记
    /// </summary>
    public Image imgCurrentMap;

    /// <summary>
    /// The sliding panel that holds the level rows, moved between the two positions below.
    /// </summary>
    public Image imgLevelCotiner;

    /// <summary>
    /// 关卡容器位置
    /// </summary>
    private Vector3 imgLevelCotinerShowPos;

    /// <summary>
    /// Read from LevelCotinerHide in Start, while the show position is read from the panel's own
    /// layout position, so both must be set up in the scene.
    /// </summary>
    private Vector3 imgLevelCotinerHidePos;

    /// <summary>
    /// 关卡容器隐藏位置
    /// </summary>
    public RectTransform LevelCotinerHide;

    /// <summary>
    /// episode容器scrollrect
    /// </summary>
    public ScrollRect episodeScrollRect;

    /// <summary>
    /// 金币和钻石图片
    /// </summary>
    public Sprite[] coinAndDiamond;

    /// <summary>
    /// map缩略图
    /// </summary>
    public Sprite[] mapSprites;

    /// <summary>
    /// 较复杂地图展示图
    /// </summary>
    public Sprite[] examMapSprites;

    /// <summary>
    /// 金币图片
    /// </summary>
    public Sprite coin;

    /// <summary>
    /// 钻石图片
    /// </summary>
    public Sprite diamond;

    /// <summary>
    /// 上个界面
    /// </summary>
    public GameObject carContatiner;

    /// <summary>
    /// Activating this object is how both the exam purchase and a level pick hand off to loading.
    /// </summary>
    public GameObject Load;

    /// <summary>
    /// 游戏界面按钮容器位置
    /// </summary>
    public Transform centrePos;

    public Transform levelCentrePos;

    /// <summary>
    /// 大map按钮容器
    /// </summary>
    public Transform mapContainer;

    /// <summary>
    /// 小地图容器
    /// </summary>
    public RectTransform levelContainer;

    /// <summary>
    /// 地图内部点按的prefab
    /// </summary>
    public GameObject selectMap;

    /// <summary>
    /// 存放地图
    /// </summary>
    public List<GameObject> mapList = new List<GameObject>();

    /// <summary>
    /// 当前
    /// </summary>
    private int episodeIndex;


    public override void Awake()
    {
        base.Awake();
        // The shop buttons pass tab indexes 0 for diamonds, 2 for coins and 3 for nitro, and
        // OnOpenShowPanel forwards each index unchanged.
        RegisterBtn(btnBack, OnBtnBackClick);

        RegisterBtn(btnGetFree, OnBtnGetFreeCoinsClick);
        RegisterBtn(btnGetDiamond, OnOpenShowPanel, 0);
        RegisterBtn(btnGetCoins, OnOpenShowPanel, 2);
        RegisterBtn(btnGetNos, OnOpenShowPanel, 3);
        RegisterBtn(btnSet, OnBtnSetClick);
        RegisterBtn(btnRank, OnBtnRankClick);
        RegisterBtn(btnLevel, OnBtnLevelClick);
        RegisterBtn(btnClose, HideExamInfo);
        RegisterBtn(btnExam, OnBtnExamClick);

        // Each episode button passes its own array index, so btnEpisodes must be in the same order
        // as MapManager.Instance.Episodes.
        for (int i = 0; i < btnEpisodes.Length; i++)
        {
            RegisterBtn(btnEpisodes[i], OnBtnEpisodeClick, i);
        }
    }

    IEnumerator Start()
    {
        // Yielding a value that is not a yield instruction waits a single frame before MapManager
        // is read.
        yield return 1f;
        // txtEpisodeNames, imgEpisodeLocked and Episodes are indexed in parallel, so the other two
        // must be at least as long as txtEpisodeNames.
        for (int i = 0; i < txtEpisodeNames.Length; i++)
        {
            txtEpisodeNames[i].text = MapManager.Instance.Episodes[i].episode_name;
            imgEpisodeLocked[i].gameObject.SetActive(MapManager.Instance.Episodes[i].EpisodeLocked);
        }

        episodeIndex = MapManager.Instance.GetCurrentMapInEpisode();

        // The show position is captured before the panel is moved, then the panel is parked at the
        // hide position and deactivated until an unlocked episode is clicked.
        imgLevelCotinerShowPos = imgLevelCotiner.transform.localPosition;
        imgLevelCotinerHidePos = LevelCotinerHide.localPosition;
        imgLevelCotiner.transform.localPosition = imgLevelCotinerHidePos;
        imgLevelCotiner.gameObject.SetActive(false);
        imgExam.gameObject.SetActive(false);
    }

    /// <summary>
    /// 免费金币
    /// </summary>
    private void OnBtnGetFreeCoinsClick()
    {
        // Sets GameMgr.gt before asking GameManager for the free coins.
        GameMgr.gt = AdGetType.Coins;
        GameManager.GetFreeCoint();
    }

    /// <summary>
    /// 设置按钮
    /// </summary>
    private void OnBtnSetClick()
    {
        PanelBase<SetView>.Instance.ShowSeting();
        SoundManager.Instance.PlayAudio("click");
    }

    /// <summary>
    /// 获得金币钻石等游戏资源的地方
    /// </summary>
    /// <param name="i"></param>
    private void OnOpenShowPanel(int i)
    {
        SoundManager.Instance.PlayAudio("click");
        PanelBase<ShopView>.Instance.ShowShopPanel(i);
    }

    /// <summary>
    /// 通过视频获得赛车
    /// </summary>
    public void LoadGameByVideo()
    {
        Load.SetActive(true);
    }

    /// <summary>
    /// 地图返回按钮
    /// </summary>
    private void OnBtnBackClick()
    {
        SoundManager.Instance.PlayAudio("click");
        HidePanel();
        PanelBase<CarsView>.Instance.ShowPanel();
    }

    /// <summary>
    /// 排行榜
    /// </summary>
    private void OnBtnRankClick()
    {
        // Sends the highest passed level and the constant 1.
        GameManager.ShowLeaderboardsRequested(MapManager.Instance.PassMaxLevel(), 1);
    }

    /// <summary>
    /// 等级按钮
    /// </summary>
    private void OnBtnLevelClick()
    {
        // The last argument counts the owned cars whose level is CarLevel.SS.
        GameManager.ShowAchievementsRequested(MapManager.Instance.PassMaxLevel(),
        PlayerManager.Instance.UsedNos,
        PlayerManager.Instance.Getcoins,
        PlayerManager.Instance.UsedDia,
        CarManager.Instance.GetCarNumByCarlevel(CarLevel.SS));
    }

    /// <summary>
    /// 点击Episode
    /// </summary>
    /// <param name="i"></param>
    private void OnBtnEpisodeClick(int i)
    {
        // A locked episode does not list levels. It pushes the level list out of view and opens
        // the exam window instead, and UpdateExamInfo then sets episodeIndex to i.
        if (MapManager.Instance.Episodes[i].EpisodeLocked)
        {
            UIAnimation.Instance.TransfromPosition(imgLevelCotiner.rectTransform, imgLevelCotiner.rectTransform.localPosition, imgLevelCotinerHidePos, 0.2f);
            UIAnimation.Instance.ShowOrHideGameObject(imgLevelCotiner.gameObject, 0.2f, false);
            //此处加大地图显示
            imgExam.gameObject.SetActive(true);
            imgExamMap.transform.localScale = Vector3.zero;
            UIAnimation.Instance.TransfromScale(imgExamMap.rectTransform, Vector3.zero, Vector3.one, 0.2f, 0.2f);
            UpdateExamInfo(i);
        }
        else
        {
            SoundManager.Instance.PlayAudio("click");
            // Clicking the episode that is already listed while the panel is visible does nothing,
            // so rows are not rebuilt for no change.
            if (episodeIndex == i && imgLevelCotiner.gameObject.activeSelf)
                return;
            episodeIndex = i;
            //此处处理小地图滑动逻辑
            UIAnimation.Instance.TransfromPosition(imgLevelCotiner.rectTransform, imgLevelCotiner.rectTransform.localPosition, imgLevelCotinerHidePos, 0.2f);
            StartCoroutine(ShowSelectLevel(i));
            UIAnimation.Instance.TransfromPosition(imgLevelCotiner.rectTransform, imgLevelCotinerHidePos, imgLevelCotinerShowPos, 0.2f, 0.3f);
        }
        // Both branches have set episodeIndex to i by this point, so the marker always moves to
        // the clicked button.
        imgCurrentEpisode.transform.position = btnEpisodes[episodeIndex].transform.position;
    }

    /// <summary>
    /// 显示地图界面
    /// </summary>
    public void ShowPanel()
    {
        // The exam window is closed directly, and the level panel is parked off-screen but left
        // active, which is why OnBtnEpisodeClick also checks activeSelf.
        imgExam.gameObject.SetActive(false);
        UIGameObject.SetActive(true);
        carContatiner.SetActive(false);
        UpdateTopText();
        // Pops the white box from 90% to full scale over 0.3 s.
        UIAnimation.Instance.TransfromScale(imgScale.GetComponent<RectTransform>(), Vector3.one * 0.9f, Vector3.one, 0.3f);
        imgCurrentEpisode.transform.position = btnEpisodes[episodeIndex].transform.position;
        // Scrolls the episode row one frame later so that the marker just placed ends up under
        // UIGameObject's centre.
        StartCoroutine(SetMapContainerPos(UIGameObject.transform));
        imgLevelCotiner.transform.localPosition = imgLevelCotinerHidePos;
    }

    public void ShowPanelSelectedMap()
    {
        ShowPanel();
        // Acts like a click on the episode that holds the current map, so it lists that episode's
        // levels, or opens its exam window if the episode is locked.
        OnBtnEpisodeClick(MapManager.Instance.GetCurrentMapInEpisode());
    }

    /// <summary>
    /// 隐藏地图界面
    /// </summary>
    public void HidePanel()
    {
        UIGameObject.SetActive(false);
        carContatiner.SetActive(true);
        // Deactivating the level panel means the next click on the same episode after reopening
        // rebuilds its rows.
        imgLevelCotiner.gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新钻石和金币上的文本
    /// </summary>
    public void UpdateTopText()
    {
        txtPlayerCoins.text = PlayerManager.Instance.Coins.ToString();
        txtPlayerTickets.text = PlayerManager.Instance.Tickets.ToString();
        txtPlayerNos.text = PlayerManager.Instance.Nos.ToString();
    }

    /// <summary>
    /// 较大地图按钮
    /// </summary>
    private void OnBtnExamClick()
    {
        // exam_price_type true charges coins and false charges tickets, which are shown as
        // diamonds. The icon in UpdateExamInfo uses the same flag.
        if (MapManager.Instance.Episodes[episodeIndex].exam_price_type)
        {
            // A false result from GetCoins or GetTickets stops here with a prompt whose confirm
            // button opens the matching shop tab.
            if (PlayerManager.Instance.GetCoins(MapManager.Instance.Episodes[episodeIndex].exam_price) == false)
            {
                SoundManager.Instance.PlayAudio("wrong");
                MessageWindow.Instance.ShowMessageTangKuang(string.Format("Insufficient {0}, want to buy?", "Coins"), () => { PanelBase<ShopView>.Instance.ShowShopPanel(2); });
                return;
            }
        }
        else
        {
            if (PlayerManager.Instance.GetTickets(MapManager.Instance.Episodes[episodeIndex].exam_price) == false)
            {
                SoundManager.Instance.PlayAudio("wrong");
                MessageWindow.Instance.ShowMessageTangKuang(string.Format("Insufficient {0}, want to buy?", "Diamond"), () => { PanelBase<ShopView>.Instance.ShowShopPanel(0); });
                return;
            }
        }
        SoundManager.Instance.PlayAudio("start");
        // On success the exam map becomes the current map and loading is triggered through Load.
        MapManager.Instance.currentMap = MapManager.Instance.Episodes[episodeIndex].ExamMap;
        Load.gameObject.SetActive(true);
    }

    /// <summary>
    /// 隐藏较大地图界面
    /// </summary>
    private void HideExamInfo()
    {
        // Shrinks the exam map, then hides the whole window after 0.2 s.
        UIAnimation.Instance.TransfromScale(imgExamMap.rectTransform, Vector3.one, Vector3.zero, 0.2f, 0.2f);
        UIAnimation.Instance.ShowOrHideGameObject(imgExam.gameObject, 0.2f, false);
        SoundManager.Instance.PlayAudio("click");
    }

    /// <summary>
    /// 更新较大地图界面
    /// </summary>
    /// <param name="episodeId"></param>
    private void UpdateExamInfo(int episodeId)
    {
        // Storing the id here is what lets OnBtnExamClick charge and load this episode's exam.
        episodeIndex = episodeId;
        txtExamName.text = MapManager.Instance.Episodes[episodeId].episode_name;
        txtLevelName.text = MapManager.Instance.Episodes[episodeId].exam_level_name;
        StringBuilder builder = new StringBuilder();
        // Joins exam_des with newlines and no trailing one, so ["A","B","C"] becomes "A\nB\nC",
        // and an empty array gives an empty string.
        for (int i = 0; i < MapManager.Instance.Episodes[episodeId].exam_des.Length; i++)
        {
            if (i != MapManager.Instance.Episodes[episodeId].exam_des.Length - 1)
            {
                builder.Append(MapManager.Instance.Episodes[episodeId].exam_des[i] + "\n");
            }
            else
            {
                builder.Append(MapManager.Instance.Episodes[episodeId].exam_des[i]);
            }
        }
        txtExemDes.text = builder.ToString();
        txtDes.text = MapManager.Instance.Episodes[episodeId].ExamMap.des;
        // exam_sceneid indexes examMapSprites, so each exam scene needs a sprite at that position.
        imgExamMap.sprite = examMapSprites[MapManager.Instance.Episodes[episodeId].exam_sceneid];
        if (MapManager.Instance.Episodes[episodeIndex].exam_price_type)
        {
            imgPrize.sprite = coin;

        }
        else
        {
            imgPrize.sprite = diamond;
        }
        txtPrize.text = MapManager.Instance.Episodes[episodeIndex].exam_price.ToString();
    }

    IEnumerator SetMapContainerPos(Transform centre)
    {
        yield return 1f;
        // Moves the container by the horizontal gap between the centre and the marker. For
        // example, a centre at x 640 and a marker at x 900 give -260, so the row slides 260 left
        // and the marker lands at the centre.
        float distanceX = centre.transform.position.x - imgCurrentEpisode.transform.position.x;
        Vector3 form = mapContainer.transform.position;
        Vector3 to = mapContainer.transform.position + new Vector3(distanceX, 0, 0);
        float timer = 0f;
        float t = 0.2f;
        // timer / t can pass 1 on the last frame, and Vector3.Lerp clamps it, so the container
        // ends exactly at the target.
        while (timer < t)
        {
            timer += Time.deltaTime;
            mapContainer.transform.position = Vector3.Lerp(form, to, timer / t);
            yield return null;
        }
    }

    /// <summary>
    /// 展示选择map界面
    /// </summary>
    /// <param name="Episodeid"></param>
    /// <returns></returns>
    IEnumerator ShowSelectLevel(int Episodeid)
    {
        // Waits for the outgoing slide started by OnBtnEpisodeClick before rebuilding rows.
        yield return new WaitForSeconds(0.3f);
        ShowSelectGameMaps(Episodeid);
    }

    /// <summary>
    /// 产生角标
    /// </summary>
    /// <param name="Episodeid"></param>
    private void ShowSelectGameMaps(int Episodeid)
    {
        // The marker may be a child of an old row, and Destroy removes children too, so it is
        // moved onto the panel before the rows are destroyed.
        imgCurrentMap.transform.parent = imgLevelCotiner.transform;
        imgLevelCotiner.gameObject.SetActive(true);
        List<Map> maps = new List<Map>();
        // Copies every map of the episode except the last one in its list.
        for (int i = 0; i < MapManager.Instance.Episodes[Episodeid].maps.Count - 1; i++)
        {
            maps.Add(MapManager.Instance.Episodes[Episodeid].maps[i]);
        }
        for (int i = 0; i < mapList.Count; i++)
        {
            Destroy(mapList[i]);
        }
        mapList = new List<GameObject>();
        float rowHeight = 98.0f;
        // Sizes the scroll content at 98 units per row, so five maps give a height of 490.
        levelContainer.sizeDelta = new Vector2(levelContainer.sizeDelta.x, rowHeight * maps.Count);
        for (int i = 0; i < maps.Count; i++)
        {
            GameObject map = Instantiate(selectMap);
            // Parenting through transform.parent keeps world scale, so the local scale is reset to
            // one afterwards.
            map.transform.parent = levelContainer;
            map.transform.localScale = Vector3.one;
            MapSelelct mapSelect = map.GetComponent<MapSelelct>();
            Map m = maps[i];
            // sceneId indexes mapSprites, BestTime is formatted by Help.FormatSeconds, and
            // MapClick is handed in as the row's click callback.
            mapSelect.Init(m.Id, m.Locked, m.played, m.level_name, mapSprites[m.sceneId], m.scene_name, m.StarNum, Help.FormatSeconds(m.BestTime), MapClick);
            mapList.Add(map);
        }
        // currentMapIndexIn indexes the rows built above, so it must be less than maps.Count.
        imgCurrentMap.transform.parent = mapList[MapManager.Instance.Episodes[Episodeid].currentMapIndexIn].transform;
        imgCurrentMap.transform.localPosition = Vector3.zero;
        txtEpisodeName.text = MapManager.Instance.Episodes[Episodeid].episode_name;
        // Scrolls the list so the marked row lines up with the panel.
        StartCoroutine(SetLevelCotiner());
    }

    IEnumerator SetLevelCotiner()
    {
        // Waits one frame before reading the positions of the marker and the new rows.
        yield return 1f;
        // Shifts the content vertically by the gap between the panel and the marker. For example,
        // a panel at y 300 and a marker at y 100 move the content up by 200.
        float distanceY = imgLevelCotiner.transform.position.y - imgCurrentMap.transform.position.y;
        levelContainer.transform.position = levelContainer.transform.position + new Vector3(0, distanceY, 0);
    }

    private void MapClick(int id)
    {
        // id indexes MapManager.Instance.mapList, the full list of maps, not the episode's own
        // maps.
        MapManager.Instance.currentMap = MapManager.Instance.mapList[id];
        SoundManager.Instance.PlayAudio("start");
        // Load is activated inside the callback passed to GameManager.LoadGame rather than
        // directly here.
        GameManager.LoadGame(() => { Load.gameObject.SetActive(true); });
    }

}
