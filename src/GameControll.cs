/*
 * Runs one race for the player's car against AI cars. CreateControl picks a mode subclass;
 * GameStart spawns the AI cars and the player's car into cars and activeCars, InitPlayer loads the
 * player's car stats and fuel, LoadMaps wires HUD, camera and input, and GameRacing releases every
 * car once the countdown ends. Each LateUpdate recomputes every active car's distance and rank,
 * updates the rank and lap HUD, spawns lap banners, and calls GameOver once the player's lap
 * reaches the map's lap count. PlayerUseFull and the two UseFullInGame overloads share the boost
 * state: a fuel boost fed by drifting and a nitro boost drawn from the player's stock. GameOver
 * runs once, hands the player's car to its AI, builds ranked results in Settlement and shows them
 * through a coroutine on the results panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Shared race state lives in public fields that several methods coordinate: over gates LateUpdate
/// and makes GameOver run once; useFull is true while either boost runs, with usefulltime marking
/// the fuel boost and usenostime the nitro boost; decliningrate is 0 when idle, 1 for the fuel
/// boost and 2 for nitro, and also scales camera shake. fullTime is the fuel level, kept at or
/// below playerCarControll.initialFuel by AddFull and the drift refill.
/// </summary>
public class GameControll
{
    /// <summary>
    /// 是否结束了
    /// </summary>
    public bool over;

    /// <summary>
    /// 是否开始了
    /// </summary>
    public bool start;

    /// <summary>
    /// 是否使用了氮气
    /// </summary>
    public bool useFull;

    /// <summary>
    /// 小星星的个数，2星，3星，4星，5星
    /// </summary>
    public int star;

    /// <summary>
    /// 使用氮气的时间
    /// </summary>
    public float useFullTime;

    /// <summary>
    /// 大氮气的个数
    /// </summary>
    public int useNosNum;

    /// <summary>
    /// 碰撞次数
    /// </summary>
    public int collisionNum;

    /// <summary>
    /// 每圈的用时
    /// </summary>    
    public float time;
    
    /// <summary>
    /// 用小氮气
    /// </summary>
    public bool usefulltime;

    /// <summary>
    /// 用大氮气
    /// </summary>
    public bool usenostime;

    /// <summary>
    /// 总共的油
    /// </summary>
    public float fullTime;

    /// <summary>
    /// 大氮气的时间
    /// </summary>
    public float nosTime;

    /// <summary>
    /// 油消耗速度
    /// </summary>
    public int decliningrate;

    /// <summary>
    /// 相机的最大fov
    /// </summary>
    public float cameraMaxFov;
    
    /// <summary>
    /// 顺时针还是逆时针
    /// </summary>
    public bool isForward;

    /// <summary>
    /// 分,秒,毫秒,总毫秒用于UI显示
    /// </summary>
    public int minute;
    /// <summary>
    /// Whole seconds, 0 to 59; CalculateAndUpdateTime resets it to 0 and increments minute on
    /// reaching 60.
    /// </summary>
    public int second;
    /// <summary>
    /// Fraction of the current second in the range 0 to 1, not milliseconds; it is carried into
    /// second once it reaches 1 and shown as hundredths.
    /// </summary>
    public float millisecond;
    /// <summary>
    /// Race total in seconds, filled only by GameOver as minute * 60 + second + millisecond, e.g. 1
    /// min 5 s and 0.25 gives 65.25; Settlement uses it as the player's time.
    /// </summary>
    public float alltime;

    /// <summary>
    /// 记录上一个名次
    /// </summary>    
    protected int rankTemp;

    /// <summary>
    /// 记录上一圈
    /// </summary>    
    protected int lapTemp;

    /// <summary>
    /// 玩家车控制器
    /// </summary>
    public RCC_CarControllerV3 playerCarControll;

    /// <summary>
    /// 玩家车正常时的AI组件
    /// </summary>
    public RCC_AICarController playerAICarControll;

    /// <summary>
    /// AIwaypoints容器
    /// </summary>
    public RCC_AIWaypointsContainer PlayerAiWay;

    /// <summary>
    /// 所有的车
    /// </summary>
    public List<RCC_AICarController> cars;

    /// <summary>
    /// 正在运行的车
    /// </summary>
    public List<RCC_AICarController> activeCars;

    /// <summary>
    /// 每圈的记录
    /// </summary>
    public List<LapdateArgs> lapdates;

    /// <summary>
    /// 径向模糊
    /// </summary>
    public RadialBlurEffect2 fbp;

    /// <summary>
    /// 玩家那辆车停的概率
    /// </summary>
    private float probability0;

    /// <summary>
    /// 第1名超越的那辆车停的概率
    /// </summary>
    private float probability1;

    /// <summary>
    /// 第1名的概率
    /// </summary>
    private float probability2;

    /// <summary>
    /// 语音音频
    /// </summary>
    protected string[] rank_UpMusicName = new string[2] { "voice/voice_yeah", "voice/voice_wow"};
    /// <summary>
    /// Chosen at random when the player's rank number grows, i.e. the player dropped back; the
    /// array above is used when it shrinks.
    /// </summary>
    protected string[] rank_DownMusicName = new string[3] { "voice/voice_hey", "voice/voice_ola", "voice/voice_uoh" };
    /// <summary>
    /// Picked from by UseFullInGame() when the fuel boost starts, on roughly 70% of starts.
    /// </summary>
    protected string[] small_NosMusicName = new string[2] { "voice/voice_yaho", "voice/perfect" };
    /// <summary>
    /// Picked from by UseFullInGame(bool) when the nitro boost starts.
    /// </summary>
    protected string[] big_NosMusicName = new string[3] { "voice/voice_yaho", "voice/voice_yahaho", "voice/gogogo" };

    /// <summary>
    /// 上一次播放的音频时间
    /// </summary>
    private float lastPlyaAuidoTime;

    /// <summary>
    /// 当前地图
    /// </summary>
    public int currentMapid;
    /// <summary>
    /// 火箭
    /// </summary>
    private bool fireactive;
    /// <summary>
    /// 第2圈前
    /// </summary>
    private bool cratelap2;
    /// <summary>
    /// 第3圈前
    /// </summary>
    private bool cratelap3;
    /// <summary>
    /// 终点线前
    /// </summary>
    private bool cratefinsih;

    /// <summary>
    /// time
    /// </summary>
    public float txtUpdateTimer;
    /// <summary>
    /// Mirrors whether the follow marker on the car ahead is shown, so RankChangeGetFrontOne calls
    /// SetActive only when the player gains or loses first place.
    /// </summary>
    private bool uifollowtarget = true;
    /// <summary>
    /// Separator appended after the minute and second text.
    /// </summary>
    public string m = ":";
    /// <summary>
    /// Format string giving at least two digits, e.g. 5 becomes "05"; used for minute, second and
    /// hundredths.
    /// </summary>
    public string mm = "00";
    /// <summary>
    /// Three-digit format for the speed readout, e.g. 87 becomes "087".
    /// </summary>
    public string mmm = "000";

    /// <summary>
    /// Reads the current map and level from MapManager and GamePlay, so both must be set before a
    /// controller is built.
    /// </summary>
    public GameControll()
    {
        over = false;
        currentMapid = MapManager.Instance.currentMap.Id;
        isForward = GamePlay.Instance.currentLevel.isForward;
        lapdates = new List<LapdateArgs>();

        // Clock, lap counters and boost flags start from zero; lapTemp is set again from the
        // level's start lap in GameStart.
        star = 0;
        minute = 0;
        second = 0;
        millisecond = 0;
        alltime = 0;
        lapTemp = 0;
        collisionNum = 0;
        useNosNum = 0;
        time = 0;
        txtUpdateTimer = 0;

        usefulltime = false;
        usenostime = false;

        int examrate = 1;
        // Exam maps double every AI boost chance used in AiNos.
        if (MapManager.Instance.currentMap.isexam)
        {
            examrate = 2;
        }
        //计算概率，第1名占35%，被超过的比他名次高的那辆车35%，玩家自己那辆35%
        probability0 = 35 * examrate;
        // AiNos uses probability0 for the AI car in rank 6, probability1 for rank 2 and
        // probability2 for rank 1; each is a percent compared with Random.Range(0, 100), so 35
        // means a 35% chance per 13-second check and 70 on exam maps.
        probability1 = 35 * examrate;
        probability2 = 35 * examrate;
    }

    #region Static

    /// <summary>
    /// 创建gamecontroll
    /// </summary>
    /// <param name="guideScene"></param>    
    public static GameControll CreateControl(bool guideScene, GameMode gm)
    {
        // Guide scenes always get GC_Guide; otherwise the guide panel is disabled and the subclass
        // is picked by mode.
        if (guideScene)
        {
            return new GC_Guide();
        }
        else
        {
            PanelBase<GuideView>.Instance.enabled = false;
            switch (gm)
            {
                case GameMode.Classics:
                    return new GC_Classics();
                case GameMode.LimitTime:
                    return new GC_LimitTime();
                case GameMode.WeedOut:
                    return new GC_WeedOut();
                case GameMode.Exam:
                    return new GC_Exam();
            }
        }
        // Reached only when guideScene is false and gm matches no case, so callers get null.
        return null;
    }
    #endregion

    #region Function
    /// <summary>
    /// 开始
    /// </summary>
    public virtual void GameStart(RCC_AIWaypointsContainer[] points, Transform[] aiSpawnPoint)
    {
        //初始化对象池
        PoolManager.Instance.InitAllPool();

        // Counts one more play each time a race is started; GameStart must run before InitPlayer,
        // LoadMaps and GameRacing, which all read playerCarControll or cars.
        PlayerManager.Instance.PlayNum++;
        // The player always follows the first waypoint container; AI cars pick one at random
        // below.
        PlayerAiWay = points[0];

        cars = new List<RCC_AICarController>();
        activeCars = new List<RCC_AICarController>();

        // Collects the spawned AI controllers; it becomes cars once the loop ends.
        List<RCC_AICarController> c = new List<RCC_AICarController>();
        List<string> names = new List<string>();
        names.Add("Kátia");
        names.Add("Larissa");
        names.Add("Lila");
        names.Add("Luciana");
        names.Add("Victória");
        names.Add("Renata");
        names.Add("Rafaela");
        names.Add("Paula");
        names.Add("Nara");
        names.Add("Mariana");
        names.Add("Mariá");
        names.Add("Luiza");
        names.Add("Marcela");
        names.Add("Flavia");
        names.Add("Graziele");
        names.Add("Daniela");
        names.Add("Camila");
        names.Add("Bianca");
        names.Add("Andréia");
        names.Add("Julia");

        names.Add("Kulkarni");
        names.Add("Patel");
        names.Add("Patil");
        names.Add("Pawar");
        names.Add("Parekh");
        names.Add("Soni");
        names.Add("Tambe");
        names.Add("Nazareth");
        names.Add("Sen");
        names.Add("Saxena");

        // Drops random entries until one name per AI car remains, so names[i] in the spawn loop
        // gives each AI a distinct name; e.g. 7 AI cars keep 7 of the 30 names.
        while (names.Count > MapManager.Instance.currentMap.aiCars.Length)
        {
            names.RemoveAt(UnityEngine.Random.Range(0, names.Count));
        }

        for (int i = 0; i < MapManager.Instance.currentMap.aiCars.Length; i++)
        {
            // AI car i spawns at aiSpawnPoint[i], so the spawn array needs at least as many
            // entries as the map has AI cars.
            var ai = GameObject.Instantiate(GameContext.gameContext.GetAICarByName(MapManager.Instance.currentMap.aiCars[i].carname)
                ,aiSpawnPoint[i].position, aiSpawnPoint[i].rotation);
            RCC_AICarController rcc = ai.GetComponent<RCC_AICarController>();
            rcc.waypointsContainer = points[UnityEngine.Random.Range(0, points.Length)];

            //是否自动禁用检测
            rcc.isRaycast = UnityEngine.Random.Range(0, 10) > 2;

            var temp = MapManager.Instance.currentMap.aiCars[i];
            rcc.SetAiInfo(names[i], temp.carname, temp.cl, temp.maxspeed, temp.acc);
            

            c.Add(rcc);
        }

        // The player takes the level's spawn slot at index 7, so the level needs at least eight
        // spawn points.
        GamePlay.Instance.currentLevel.playerSpawnPoint = GamePlay.Instance.currentLevel.aiSpawnPoint[7];

        var player = GameObject.Instantiate(GameContext.gameContext.prefabs[CarManager.Instance.currentCar.ID].gameObject,
        GamePlay.Instance.currentLevel.playerSpawnPoint.position, GamePlay.Instance.currentLevel.playerSpawnPoint.rotation);

        playerCarControll = player.GetComponent<RCC_CarControllerV3>();
        playerAICarControll = player.GetComponent<RCC_AICarController>();

        // Starting lapTemp at the same value stops UpdateRankAndLapView from counting a finished
        // lap on the first frame.
        playerAICarControll.lap = GamePlay.Instance.currentLevel.startLap;
        lapTemp = GamePlay.Instance.currentLevel.startLap;

        playerAICarControll.SetAiInfo("You", CarManager.Instance.currentCar.carname, CarManager.Instance.currentCar.carRate, CarManager.Instance.currentCar.CurrentMaxSpeed, CarManager.Instance.currentCar.CurrentAcc);

        player.GetComponent<PlayShare>().SetCubeMap(GamePlay.Instance.cm);
        playerAICarControll.waypointsContainer = points[0];
        playerAICarControll.currentRankWaypoint = GamePlay.Instance.currentLevel.currentRankWayPoint;

        // Every waypoint container is given the player's transform as its target.
        for (int i = 0; i < points.Length; i++)
        {
            points[i].target = playerAICarControll.transform;
        }

        cars = c;

        // AI drive controllers stay disabled during the countdown; GameRacing enables them.
        for (int i = 0; i < cars.Count; i++)
        {
            cars[i].carController.enabled = false;
        }

        // The player is appended last, so cars[cars.Count - 2] below is the last AI spawned.
        cars.Add(playerAICarControll);

        playerCarControll.enabled = false;
        playerCarControll.rigid.isKinematic = false;

        fbp = RCC_Camera.Instance.cam.GetComponent<RadialBlurEffect2>();

        // activeCars starts as the same set as cars; it is the list ranked each frame and scanned
        // by AiNos and RankChangeGetFrontOne.
        for (int i = 0; i < cars.Count; i++)
        {
            activeCars.Add(cars[i]);
            cars[i].SetRankWayPoint(GamePlay.Instance.rankWay, GamePlay.Instance.currentLevel.isForward, GamePlay.Instance.currentLevel.startLap, GamePlay.Instance.currentLevel.startRank, GamePlay.Instance.currentLevel.startRank, GamePlay.Instance.currentLevel.currentRankWayPoint);
        }

        // The last-known rank starts at the car count, i.e. last place, so a better rank on the
        // first ranking pass counts as a gain.
        rankTemp = activeCars.Count;

        PanelBase<GameInfoView>.Instance.uifollowTarget.SetPlayer(playerCarControll.transform, RCC_Camera.Instance.cam);

        // With only the player racing there is no car ahead to mark, so the marker is hidden.
        if (activeCars.Count > 1)
        {
            PanelBase<GameInfoView>.Instance.uifollowTarget.SetTarget(cars[cars.Count - 2]);
            PanelBase<GameInfoView>.Instance.uifollowTarget.gameObject.SetActive(true);
        }
        else
        {
            PanelBase<GameInfoView>.Instance.uifollowTarget.gameObject.SetActive(false);
        }

        names = null;
    }

    /// <summary>
    /// 初始化玩家的信息，布置update信息
    /// </summary>
    public void InitPlayer()
    {
        // Clears boost state; decliningrate 0 is what UseFullInGame() requires before starting the
        // fuel boost.
        start = false;
        useFull = false;
        decliningrate = 0;

        // PlayerUseFull restores the saved max speed, engine torque and max RPM after each boost ends.
        playerCarControll.initialBrakeTorque = CarManager.Instance.currentCar.CurrentBrake;
        // Boosts add to maxspeed, engineTorque and maxEngineRPM, so keeping the base values here
        // stops repeated boosts from stacking.
        playerCarControll.initialFuel = CarManager.Instance.currentCar.CurrentFuel;
        playerCarControll.initialEngineTorque = CarManager.Instance.currentCar.CurrentAcc;
        playerCarControll.initialMaxSpeed = CarManager.Instance.currentCar.CurrentMaxSpeed;
        playerCarControll.initialMaxEngingeRPM = playerCarControll.maxEngineRPM;

        playerCarControll.brakeTorque = playerCarControll.initialBrakeTorque;
        playerCarControll.engineTorque = playerCarControll.initialEngineTorque;
        playerCarControll.maxspeed = playerCarControll.initialMaxSpeed;

        playerCarControll.gasInput = 1.0f;
        // The race starts with a full fuel tank.
        fullTime = playerCarControll.initialFuel;

        // Marks the fuel-ready indicator as shown; UseFullInGame() hides it and the drift refill
        // shows it again once fuel passes 1.
        imgfullGLactive = true;
        PanelBase<GameView>.Instance.ShowOrHideColorAAni(imgfullGLactive);
    }

    /// <summary>
    /// 载入地图
    /// </summary>
    public virtual void LoadMaps()
    {
        // Needs InitPlayer to have run, since the fuel bar below divides fullTime by initialFuel,
        // and GameStart for the car count.
        PanelBase<PauseView>.Instance.SetController();
        PanelBase<PauseView>.Instance.SetCamera();

        PanelBase<PauseView>.Instance.Init();

        // Shows the player's nitro stock as text, e.g. 3 gives "X3".
        PanelBase<GameInfoView>.Instance.txtNos.text = "X" + PlayerManager.Instance.Nos;
        PanelBase<GameInfoView>.Instance.Show(1, cars.Count, MapManager.Instance.currentMap.lap);

        // Routes input, camera follow and camera mode to the player's car.
        InputSystem.Instance.carController = playerCarControll;
        RCC_Camera.Instance.playerCar = playerCarControll.transform;
        RCC_Camera.Instance.GetPlayerCar();
        RCC_Camera.Instance.InitCameraType(SetManager.Instance.CameraType);
        
        // Reads fullTime through GameMgr.Instance.gameControll rather than through this instance.
        PanelBase<GameInfoView>.Instance.imgFuel.fillAmount = GameMgr.Instance.gameControll.fullTime / playerCarControll.initialFuel;
        
        PanelBase<GameView>.Instance.InitInGameScene();        
        // Unloads assets nothing references once scene setup is done.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 倒数结束开始游戏
    /// </summary>
    public virtual void GameRacing()
    {
        // Called when the countdown ends: every car, the player's included, gets its AI component,
        // drive controller and start flag enabled.
        RCC_Camera.Instance.cam.enabled = true;

        for (int i = 0; i < cars.Count; i++)
        {
            cars[i].enabled = true;
            cars[i].carController.enabled = true;
            cars[i].starttime = true;
        }

        // The player's AI component is switched back off right away so the player's input drives;
        // GameOver turns it on again.
        playerAICarControll.enabled = false;

        playerCarControll.rigid.isKinematic = false;

        PanelBase<GameInfoView>.Instance.Show();
        PanelBase<GameView>.Instance.ShowPanel();


        // Shows the rank computed so far before the first LateUpdate changes it.
        PanelBase<GameInfoView>.Instance.txtRank.text = playerAICarControll.rank.ToString();
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public virtual void GameOver()
    {
        // Only the first call does anything.
        if (over)
        {
            return;
        }
        // Set first, so a GameOver reached again from inside this one (a lap counted by the rank
        // update below) returns at once.
        over = true;
        start = false;

        //之前的记录
        float prevBestTime = MapManager.Instance.currentMap.BestTime;
        // A stored best time of exactly 0 means the map has no earlier record.
        bool pass = !(prevBestTime == 0);
        //总时间
        alltime = minute * 60;
        // Builds the race total in seconds from the clock fields.
        alltime += second;
        alltime += millisecond;

        CalcuCarsDisAndRank();       
        // CalculateStar receives the player's final rank; this class leaves star at 0 because its
        // CalculateStar is empty.
        CalculateStar(playerAICarControll.rank);        

        // After the finish the player's car is handed to its AI component, aimed at the next
        // ranking waypoint, so it keeps driving under the results screen.
        playerCarControll.AIController = true;
        playerAICarControll.enabled = true;
        playerAICarControll.nextWaypoint = playerAICarControll.nextRankWaypoint;

        // Hides the race HUD and stops input and the GamePlay component.
        PanelBase<GameInfoView>.Instance.UIGameObject.SetActive(false);
        PanelBase<GameView>.Instance.Hide();
        InputSystem.Instance.enabled = false;
        GamePlay.Instance.enabled = false;


        //显示结算界面
        OverArgs oa = Settlement();
        // The third argument is the gap to the old best, e.g. 65.25 s against a 70 s best gives
        // -4.75; with no record the gap equals alltime.
        oa.SetInfo(pass, prevBestTime, alltime - prevBestTime, MapManager.Instance.currentMap.first_price, MapManager.Instance.currentMap.record);
        // A result with one or more stars takes award[star - 1] and unlocks the next content, so
        // award needs an entry for each star count.
        if (oa.star > 0)
        {
            oa.passAward = MapManager.Instance.currentMap.award[oa.star - 1];
            MapManager.Instance.UnLockedNextEpisodeOrNextMap();
        }

        // The coroutine runs on the OverView panel because this class has no base type and cannot
        // start coroutines itself.
        PanelBase<OverView>.Instance.StartCoroutine(ShowOverPanel(oa));
    }

    /// <summary>
    /// 计算所有的车的位置信息矫正
    /// </summary>
    public virtual void LateUpdate()
    {
        // Once the race is over, ranks and the wrong-way check stop updating.
        if (!over)
        {
            CalcuCarsDisAndRank();
            CheckDir();
        }
    }

    /// <summary>
    /// Adds ft to the fuel and caps it at the tank size, e.g. tank 10, fuel 8, ft 5 gives 10, then
    /// refreshes the fuel bar.
    /// </summary>
    public void AddFull(int ft)
    {
        fullTime += ft;
        //时间大于最大加油时间
        if (fullTime > playerCarControll.initialFuel)
            fullTime = playerCarControll.initialFuel;
        PanelBase<GameInfoView>.Instance.imgFuel.fillAmount = fullTime / playerCarControll.initialFuel;
    }

    /// <summary>
    /// 计算所有的车到前个点的距离,并且计算名次
    /// </summary>
    public void CalcuCarsDisAndRank()
    {
        // isForward selects the forward or backward distance and rank methods to match the track
        // direction.
        if (isForward)
        {
            // All distances are updated before any rank is computed, so each car is ranked against
            // this frame's distances of the others.
            for (int i = 0; i < activeCars.Count; i++)
            {
                activeCars[i].CalculateForwardDis();
            }
            for (int i = 0; i < activeCars.Count; i++)
            {
                activeCars[i].CalculateRankForward(activeCars);
            }
        }
        else
        {
            for (int i = 0; i < activeCars.Count; i++)
            {
                activeCars[i].CalculateBackDis();
            }
            for (int i = 0; i < activeCars.Count; i++)
            {
                activeCars[i].CalculateRankBack(activeCars);
            }
        }
        // The HUD update may call GameOver, which runs this whole method once more from inside;
        // lapTemp is already updated by then, so no lap is recorded twice.
        UpdateRankAndLapView();
        RankChangeGetFrontOne();
    }
    #region 辅助方法
    /// <summary>
    /// 刷新显示名次和圈数
    /// </summary>
    void UpdateRankAndLapView()
    {
        // A rank change updates the HUD every time, but a voice line plays at most once every 3
        // seconds and then only on a 70% roll.
        if (rankTemp != playerAICarControll.rank)
        {
            if (Time.time - lastPlyaAuidoTime > 3)
            {
                lastPlyaAuidoTime = Time.time;
                if (UnityEngine.Random.Range(0, 10) > 2)
                {
                    // A smaller number means the player moved up.
                    if (playerAICarControll.rank < rankTemp)
                    {

                        SoundManager.Instance.PlayAudioUninterrupted(rank_UpMusicName[UnityEngine.Random.Range(0, rank_UpMusicName.Length)], true);
                    }
                    else
                    {
                        SoundManager.Instance.PlayAudioUninterrupted(rank_DownMusicName[UnityEngine.Random.Range(0, rank_DownMusicName.Length)], true);
                    }
                }
            }

            rankTemp = playerAICarControll.rank;
            PanelBase<GameInfoView>.Instance.txtRank.text = rankTemp.ToString();
            PanelBase<GameInfoView>.Instance.ShowRankChange(rankTemp);
        }
        // lapTemp holds the last lap seen, so a differing lap means the player crossed the line.
        if (lapTemp != playerAICarControll.lap)
        {
            // Built before lapTemp changes, so it records the 1-based number of the lap just
            // finished with that lap's time, nitro uses and collisions; e.g. going from lap 0 to 1
            // records lap 1.
            LapdateArgs la = new LapdateArgs(lapTemp + 1, time, useNosNum, collisionNum);
            //圈数改变
            lapTemp = playerAICarControll.lap;
            //刚开始不算
            if (lapTemp == 0)
            {
                // A change to lap 0 stores nothing and leaves the per-lap counters running.
                return;
            }
            // Per-lap counters restart for the new lap.
            collisionNum = 0;
            useNosNum = 0;
            time = 0;

            lapdates.Add(la);

            // Laps are held 0-based and shown 1-based.
            PanelBase<GameInfoView>.Instance.txtLap.text = (lapTemp + 1).ToString();

            // The race ends when the lap count reaches the map's laps, e.g. on a 3-lap map lap
            // values 1 and 2 continue and 3 ends it.
            if (lapTemp >= MapManager.Instance.currentMap.lap)
            {
                GameOver();
            }
        }
        // On 1-, 2- and 3-lap maps an overlay prefab is spawned once when the player's next
        // ranking waypoint is the level's showEndPos; maps with other lap counts get none.
        if (MapManager.Instance.currentMap.lap == 1)
        {

            // One-lap maps also enable the level's fire start object once, alongside the FINISH
            // prefab.
            if (!fireactive)
            {
                if (isForward)
                {
                    if (playerAICarControll.nextRankWaypoint == GamePlay.Instance.currentLevel.showEndPos)
                    {                        
                        fireactive = true;
                        GamePlay.Instance.currentLevel.fireStartPos.SetActive(true);
                    }
                }
                else
                {
                    if (playerAICarControll.nextRankWaypoint == GamePlay.Instance.currentLevel.showEndPos)
                    {
                        fireactive = true;
                        GamePlay.Instance.currentLevel.fireStartPos.SetActive(true);
                    }
                }
            }
            if(!cratefinsih)
            {
                if (playerAICarControll.nextRankWaypoint == GamePlay.Instance.currentLevel.showEndPos)
                {
                    GamePlay.Instance.CrateobjInGO(GamePlay.Instance.prefabsFINISH);
                    cratefinsih = true;
                }
            }
            
        }
        else if (MapManager.Instance.currentMap.lap == 2)
        {
            //第2圈的时候加载
            if (playerAICarControll.lap == 0)
            {
                // Each flag makes its prefab spawn only once per race.
                if (!cratelap2)
                {
                    if (playerAICarControll.nextRankWaypoint == GamePlay.Instance.currentLevel.showEndPos)
                    {
                        GamePlay.Instance.CrateobjInGO(GamePlay.Instance.prefabsLAP2);
                        cratelap2 = true;
                    }
                }
            }
            else if (playerAICarControll.lap == 1)
            {
                if (!cratefinsih)
                {
                    if (playerAICarControll.nextRankWaypoint == GamePlay.Instance.currentLevel.showEndPos)
                    {                        
                        GamePlay.Instance.CrateobjInGO(GamePlay.Instance.prefabsFINISH);
                        cratefinsih = true;
                    }
                }
            }
        }
        else if(MapManager.Instance.currentMap.lap == 3)
        {
            // Lap values are 0-based: approaching the line on lap 0 shows LAP2, on lap 1 LAP3, on
            // lap 2 FINISH.
            if (playerAICarControll.lap == 0)
            {
                if (!cratelap2)
                {
                    if (playerAICarControll.nextRankWaypoint == GamePlay.Instance.currentLevel.showEndPos)
                    {
                        GamePlay.Instance.CrateobjInGO(GamePlay.Instance.prefabsLAP2);
                        cratelap2 = true;
                    }
                }
            }
            else if (playerAICarControll.lap == 1)
            {
                if (!cratelap3)
                {
                    if (playerAICarControll.nextRankWaypoint == GamePlay.Instance.currentLevel.showEndPos)
                    {
                        GamePlay.Instance.CrateobjInGO(GamePlay.Instance.prefabsLAP3);
                        cratelap3 = true;
                    }
                }
            }
            else if (playerAICarControll.lap == 2)
            {
                if(!cratefinsih)
                {
                    if (playerAICarControll.nextRankWaypoint == GamePlay.Instance.currentLevel.showEndPos)
                    {                        
                        GamePlay.Instance.CrateobjInGO(GamePlay.Instance.prefabsFINISH);
                        cratefinsih = true;
                    }
                }
            }
        }        
    }


    /// <summary>
    /// 名次产生改变，瞄准前一名的车
    /// </summary>
    void RankChangeGetFrontOne()
    {
        // The leader has no car ahead, so the marker hides; otherwise it targets the car whose
        // rank is one better, e.g. rank 4 targets rank 3.
        if (playerAICarControll.rank == 1)
        {
            if (uifollowtarget)
            {
                PanelBase<GameInfoView>.Instance.uifollowTarget.gameObject.SetActive(false);
                uifollowtarget = false;
            }
        }
        else
        {
            if (!uifollowtarget)
            {
                PanelBase<GameInfoView>.Instance.uifollowTarget.gameObject.SetActive(true);
                uifollowtarget = true;
            }
            // Takes the first car found with that rank; if none matches, the marker keeps its last
            // target.
            for (int i = 0; i < activeCars.Count; i++)
            {
                if (activeCars[i].rank == playerAICarControll.rank - 1)
                {
                    PanelBase<GameInfoView>.Instance.uifollowTarget.SetTarget(activeCars[i]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 游戏结算
    /// </summary>
    public virtual OverArgs Settlement()
    {
        // Collects one record per car and orders them by rank for the results screen.
        List<OverRankInfoArgs> ranks = new List<OverRankInfoArgs>();
        // order is indexed by rank - 1, so ranks must be 1 to cars.Count with no repeats for every
        // slot to be filled.
        OverRankInfoArgs[] order = new OverRankInfoArgs[cars.Count];

        StringBuilder sb = new StringBuilder();

        //获取车数据
        for (int i = 0; i < cars.Count; i++)
        {
            OverRankInfoArgs ri;
            // The player's time comes from alltime set in GameOver; AI cars report their own
            // alltime.
            if (cars[i] != playerAICarControll)
            {
                ri = new OverRankInfoArgs(cars[i].rank, cars[i].racername, cars[i].cl, cars[i].carname, cars[i].alltime, cars[i].isPlayer, cars[i].lap);
            }
            else
            {
                ri = new OverRankInfoArgs(cars[i].rank, cars[i].racername, cars[i].cl, cars[i].carname, alltime, cars[i].isPlayer, cars[i].lap);
            }            
            ranks.Add(ri);
            sb.Append(ri.rank + "_");
        }
        //======================================================
        for (int i = 0; i < ranks.Count; i++)
        {
            // Places each record at its finishing position.
            order[ranks[i].rank - 1] = ranks[i];
        }

        //名次在玩家后面的ai赛车，全部都会模拟一段时间过去，使总时间变大===================================
        int index = 0;
        // Finds the player's position in the ranked order.
        for (int i = 0; i < order.Length; i++)
        {
            if (order[i].isPlayer)
            {
                index = i;
                break;
            }
        }
        if (index < order.Length)
        {
            for (int i = index + 1; i < order.Length; i++)
            {
                // Each AI car behind the player gains i * 0.6 s, e.g. with the player 3rd, index 3
                // gains 1.8 s and index 4 gains 2.4 s.
                order[i].timer += i * 0.6f;
                order[i].SetTime();
            }
        }
        //=============================================
        return new OverArgs(order, lapdates.ToArray(), star, MapManager.Instance.currentMap.Id, MapManager.Instance.currentMap.isexam, MapManager.Instance.Episodes[MapManager.Instance.GetCurrentMapInEpisode()].episode_name, playerAICarControll.rank);
    }

    /// <summary>
    /// Lowers drag so the car coasts, shows the win or lose banner, and after 1.5 seconds passes
    /// the detail display to GameManager.GameOver as a callback.
    /// </summary>
    IEnumerator ShowOverPanel(OverArgs oa)
    {
        playerCarControll.rigid.drag = 0.05f;
        PanelBase<OverView>.Instance.ShowSuccess(oa.winorlose);
        yield return new WaitForSeconds(1.5f);

        GameManager.GameOver(() =>
        {
            PanelBase<OverView>.Instance.ShowSomeThing(oa);
        });
    }

    /// <summary>
    /// Empty here, so star stays 0 unless a subclass overrides it.
    /// </summary>
    protected virtual void CalculateStar(int rank)
    { }

    /// <summary>
    /// 通过当前地图(将最好时间保存,如果是考试地图,直接全部解锁)
    /// </summary>
    protected void PassCurrentMap()
    {
        // Exam maps unlock their own episode unless the map belongs to the last episode; other
        // maps store alltime as the best time.
        if (MapManager.Instance.currentMap.isexam)
        {
            if (!MapManager.Instance.Episodes[MapManager.Instance.Episodes.Length - 1].maps.Contains(MapManager.Instance.currentMap))
            {
                MapManager.Instance.UnLockedEpisode(MapManager.Instance.currentMap.episodeid);
            }            
        }
        else
        {
            MapManager.Instance.currentMap.BestTime = alltime;
        }
    }
    #endregion

    /// <summary>
    /// 计算并且更新一局游戏的所用时间,并且更新ui计时
    /// </summary>
    public virtual void CalculateAndUpdateTime()
    {
        // Advances the clock by the frame time; at most one second is carried per call, e.g. 0.98
        // plus 0.03 gives 0.01 and one more second.
        millisecond += Time.deltaTime;
        if (millisecond >= 1)
        {
            millisecond--;
            second++;
            if (second >= 60)
            {
                minute++;
                second = 0;
                // The minute text changes only on rollover, the second text once per second.
                PanelBase<GameInfoView>.Instance.txtMinute.text = minute.ToString(mm) + m;
            }
            PanelBase<GameInfoView>.Instance.txtSecond.text = second.ToString(mm) + m;
        }
        txtUpdateTimer += Time.deltaTime;
        // Hundredths and speed text update about ten times per second instead of every frame.
        if (txtUpdateTimer > 0.1f)
        {
            // Shows hundredths, e.g. 0.437 becomes "44" after rounding.
            PanelBase<GameInfoView>.Instance.txtMilliSecond.text = (millisecond* 100).ToString(mm);
            txtUpdateTimer = 0;
            // Speed text shows CurrentSpeed scaled by 1.5 in three digits.
            PanelBase<GameInfoView>.Instance.txtCurrentSpeed.text = (playerCarControll.CurrentSpeed * 1.5f).ToString(mmm);
        }
    }
    #endregion

    #region 氮气
    /// <summary>
    /// While useFull is set this drains the active boost and pulls camera FOV toward cameraMaxFov;
    /// once both boosts have ended it restores the car and camera; with no boost it eases FOV back
    /// to 60 and refills fuel while drifting.
    /// </summary>
    public void PlayerUseFull()
    {
        if (useFull)
        {
            // Only one flag is ever set, since each start method refuses while a boost runs, so
            // the fuel branch being first decides nothing in practice.
            if (usefulltime)
            {
                // Camera shake applies only with the rear left wheel grounded, speed above 100 and
                // the third-person camera.
                if (playerCarControll.RearLeftWheelCollider.isGrounded && playerCarControll.CurrentSpeed > 100 && RCC_Camera.Instance.cameraMode == RCC_Camera.CameraMode.TPS)
                {
                    // t ramps the shake from 0 to 1 over half a second.
                    t += Time.deltaTime * 2;
                    t = Mathf.Clamp01(t);
                    // Shake is a random pitch of up to 0.3 * decliningrate degrees, scaled by t
                    // and by speed over maxspeed; e.g. the nitro boost at full ramp and top speed
                    // gives up to ±0.6.
                    temp2.x = UnityEngine.Random.Range(-.3f * decliningrate, .3f * decliningrate) * t;
                    RCC_Camera.Instance.cam.transform.localEulerAngles = temp2 * playerCarControll.CurrentSpeed / playerCarControll.maxspeed;
                }

                useFullTime += Time.deltaTime;
                // Fuel drains at decliningrate, 1 unit per second for this boost.
                fullTime -= Time.deltaTime * decliningrate;

                // FOV eases toward the target set when the boost started.
                RCC_Camera.Instance.maximumFOV = Mathf.Lerp(RCC_Camera.Instance.maximumFOV, cameraMaxFov, Time.deltaTime * 5f);
                //油量减少
                PanelBase<GameInfoView>.Instance.imgFuel.fillAmount = fullTime / playerCarControll.initialFuel;
                //出界处理
                if (fullTime <= 0)
                {
                    // An empty tank ends the fuel boost; the restore step below then runs this
                    // same frame.
                    usefulltime = false;
                }
            }
            else if (usenostime)
            {
                if (playerCarControll.RearLeftWheelCollider.isGrounded && playerCarControll.CurrentSpeed > 100 && RCC_Camera.Instance.cameraMode == RCC_Camera.CameraMode.TPS)
                {
                    t += Time.deltaTime * 2;
                    t = Mathf.Clamp01(t);
                    temp2.x = UnityEngine.Random.Range(-.3f * decliningrate, .3f * decliningrate) * t;
                    RCC_Camera.Instance.cam.transform.localEulerAngles = temp2 * playerCarControll.CurrentSpeed / playerCarControll.maxspeed;
                }

                useFullTime += Time.deltaTime;
                // Nitro time falls one per second from 8, and its gauge shows nosTime / 8.
                nosTime -= Time.deltaTime;

                //氮气减少
                PanelBase<GameInfoView>.Instance.imgNostime.fillAmount = nosTime / 8;

                RCC_Camera.Instance.maximumFOV = Mathf.Lerp(RCC_Camera.Instance.maximumFOV, cameraMaxFov, Time.deltaTime * 5f);
                //出界处理
                if (nosTime <= 0)
                {
                    // When nitro remains in stock, the gauge is refilled and its ready animation
                    // played.
                    usenostime = false;

                    //只有当有氮气的时候
                    if(PlayerManager.Instance.Nos > 0)
                    {
                        PanelBase<GameInfoView>.Instance.imgNostime.fillAmount = 1;
                        PanelBase<GameInfoView>.Instance.FullAAni.StartShow(true);
                    }                    
                }
            }

            // With neither boost running, the start methods' bonuses are undone by restoring the
            // base values kept in InitPlayer, and flames, blur, sound and camera speed are reset.
            if (!(usenostime || usefulltime))
            {
                t = 0;
                useFull = false;
                fbp.enabled = false;
                decliningrate = 0;

                playerCarControll.maxspeed = playerCarControll.initialMaxSpeed;
                playerCarControll.engineTorque = playerCarControll.initialEngineTorque;
                playerCarControll.maxEngineRPM = playerCarControll.initialMaxEngingeRPM;

                // Camera speed returns to 150 from the 100 set when a boost starts.
                RCC_Camera.Instance.speedf = 150;

                playerCarControll.Flame1.SetActive(false);
                playerCarControll.Flame2.SetActive(false);

                useFullTime = 0;
                playerCarControll.NOSSound.Stop();
            }
        }
        else
        {
            // No boost: FOV eases back to 60.
            RCC_Camera.Instance.maximumFOV = Mathf.Lerp(RCC_Camera.Instance.maximumFOV, 60, Time.deltaTime * 5f);
            //增油的方法
            if (playerCarControll.driftingNow && fullTime < playerCarControll.initialFuel)
            {
                // Drifting refills 2 fuel units per second until the tank is full.
                fullTime += Time.deltaTime * 2;
                PanelBase<GameInfoView>.Instance.imgFuel.fillAmount = fullTime / playerCarControll.initialFuel;
                //充满油
                if(!imgfullGLactive)
                {
                    if(fullTime > 1)
                    {
                        // The ready indicator reappears once fuel passes 1, the minimum
                        // UseFullInGame() accepts.
                        imgfullGLactive = true;
                        PanelBase<GameView>.Instance.ShowOrHideColorAAni(true);
                    }
                }
            }
        }        
    }

    /// <summary>
    /// Does nothing here.
    /// </summary>
    public void UseFullInGuide()
    { }

    /// <summary>
    /// Starts the fuel boost from the tank; it needs at least 1 unit of fuel and no boost running.
    /// </summary>
    public void UseFullInGame()
    {
        //如果可用时间小于1
        if (fullTime < 1)
        {
            return;
        }

        // Hides the fuel-ready indicator while fuel is being spent.
        if (imgfullGLactive)
        {
            imgfullGLactive = false;
            PanelBase<GameView>.Instance.ShowOrHideColorAAni(false);
        }

        // decliningrate is 0 only when no boost runs, so this never stacks on either boost.
        if (decliningrate == 0)
        {
            if (UnityEngine.Random.Range(0, 10) > 2)
            {
                SoundManager.Instance.PlayAudioUninterrupted(small_NosMusicName[UnityEngine.Random.Range(0, small_NosMusicName.Length)], true);
            }
            useFull = true;
            usefulltime = true;
            if (SetManager.Instance.Blur && !fbp.enabled)
                fbp.enabled = true;

            playerCarControll.NOSSound.volume = SetManager.Instance.SoundVolume;
            playerCarControll.NOSSound.Play();

            playerCarControll.Flame1.SetActive(true);

            // Drain rate 1 marks the fuel boost.
            decliningrate = 1;

            // These bonuses are undone by the restore in PlayerUseFull.
            playerCarControll.maxspeed += 20;
            playerCarControll.maxEngineRPM += 1000;
            playerCarControll.engineTorque += 3000;

            // Target FOV for the fuel boost.
            cameraMaxFov = 75f;
            RCC_Camera.Instance.speedf = 100;

            SoundManager.Instance.PlayAudio("smallnos");
        }
    }
    /// <summary>
    /// Starts the nitro boost from the player's nitro stock; showGetNos decides whether an empty
    /// stock opens PauseView.ShowGetNos.
    /// </summary>
    public void UseFullInGame(bool showGetNos)
    {
        //没有氮气
        if (PlayerManager.Instance.Nos <= 0)
        {
            if (showGetNos)
            {
                PanelBase<PauseView>.Instance.ShowGetNos();
            }
            return;
        }

        // No nitro while any boost runs, the fuel boost included.
        if (useFull)
        {
            return;
        }

        if (UnityEngine.Random.Range(0, 10) > 2)
        {
            SoundManager.Instance.PlayAudioUninterrupted(big_NosMusicName[UnityEngine.Random.Range(0, big_NosMusicName.Length)], true);
        }

        useFull = true;
        usenostime = true;
        if (SetManager.Instance.Blur && !fbp.enabled)
            fbp.enabled = true;

        playerCarControll.NOSSound.volume = SetManager.Instance.SoundVolume;
        playerCarControll.NOSSound.Play();
        //nos gui        
        PlayerManager.Instance.GetNos(1);
        // Counts nitro uses for the current lap's record.
        useNosNum++;

        // 8 seconds of nitro; rate 2 here only scales camera shake, since nosTime itself falls one
        // per second.
        nosTime = 8;
        decliningrate = 2;

        playerCarControll.Flame2.SetActive(true);

        PanelBase<GameInfoView>.Instance.txtNos.text = "X" + PlayerManager.Instance.Nos;
        PanelBase<GameInfoView>.Instance.FullAAni.StartShow(false);

        // Double the fuel boost's bonuses, also undone in PlayerUseFull.
        playerCarControll.maxspeed += 40;
        playerCarControll.maxEngineRPM += 2000;
        playerCarControll.engineTorque += 6000;


        playerCarControll.Flame2.SetActive(true);

        // Target FOV for nitro.
        cameraMaxFov = 90;
        RCC_Camera.Instance.speedf = 100;

        SoundManager.Instance.PlayAudio("bignos");
    }
    #endregion

    #region 检测车辆
    /// <summary>
    /// Seconds the player has faced the wrong way.
    /// </summary>
    private float checkDirTime;
    /// <summary>
    /// True while the wrong-way warning shows.
    /// </summary>
    private bool nixing;
    /// <summary>
    /// Seconds the warning has been shown.
    /// </summary>
    private float nixingTimer;

    //检测玩家车的朝向
    public void CheckDir()
    {
        // More than 130 degrees between the expected direction and the car's forward counts as
        // wrong way; facing right clears both timers and the warning.
        if (Vector3.Angle(playerAICarControll.currentDir, playerAICarControll.transform.forward) > 130f)
        {
            checkDirTime += Time.deltaTime;
        }
        else
        {
            checkDirTime = 0;
            nixingTimer = 0;
            if (nixing)
            {
                PanelBase<GameInfoView>.Instance.HideNiXing();
            }
            nixing = false;
        }
        // After 2 s facing the wrong way the warning appears; after 2 s more the car is reset by
        // RestPos, about 4 s in total.
        if (checkDirTime >= 2 && !nixing)
        {
            nixing = true;
            PanelBase<GameInfoView>.Instance.ShowNiXing();
            checkDirTime = 0;
        }

        if (nixing)
        {
            nixingTimer += Time.deltaTime;
            if (nixingTimer > 2)
            {
                playerAICarControll.RestPos();
                nixing = false;
                nixingTimer = 0;
                checkDirTime = 0;
                PanelBase<GameInfoView>.Instance.HideNiXing();
            }
        }
    }

    /// <summary>
    /// Seconds since the last AI boost check.
    /// </summary>
    float tempFulltime;
    //计算随机生成加速的Ai
    public void AiNos()
    {
        // Every 13 seconds, non-player cars in ranks 6, 2 and 1 each roll for a boost; cars in
        // other ranks never boost here.
        tempFulltime += Time.deltaTime;
        if (tempFulltime > 13)
        {
            tempFulltime = 0;
            for (int i = 0; i < activeCars.Count; i++)
            {
                if (activeCars[i] != playerAICarControll)
                {
                    if (activeCars[i].rank == 6)
                    {
                        if (UnityEngine.Random.Range(0, 100) < probability0)
                        {
                            activeCars[i].UseFull();
                        }
                    }
                    else if (activeCars[i].rank == 2)
                    {
                        if (UnityEngine.Random.Range(0, 100) < probability1)
                        {
                            activeCars[i].UseFull();
                        }
                    }
                    else if (activeCars[i].rank == 1)
                    {
                        if (UnityEngine.Random.Range(0, 100) < probability2)
                        {
                            activeCars[i].UseFull();
                        }
                    }
                }
            }
        }
    }
    #endregion

    //油位
    bool imgfullGLactive = true;

    //临时
    private float t = 0;
    /// <summary>
    /// Shake angle; only x is ever set.
    /// </summary>
    private Vector3 temp2 = Vector3.zero;

    //临时变量0:00.00
    private string s = "0.0";
}
