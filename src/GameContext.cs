/*
 * Starts the game and serves its configuration data. GameContext is a MonoBehaviour that survives
 * scene loads and is kept to one instance. Its Awake registers GameInterfaceImp, builds
 * GameDataGet, fills a product dictionary from it and then constructs the managers. GameDataGet
 * loads five config assets from Resources on demand and turns their rows into small data objects
 * such as CarPrice, CarUpData, MapData and GoodInfo. GameInterfaceImp grants the reward selected
 * by the static GameMgr.gt, and it reads the static allRecond and RewardPanel that other code sets
 * before the reward is granted.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// Instance registered through SetInterface in GameContext.Awake; its only behaviour here is the
/// AddCoins override.
/// </summary>
public class GameInterfaceImp: GameInterface {
    /// <summary>
    /// Coin amount used by the DoubleReward branch; it must be set before AddCoins runs.
    /// </summary>
    public static int allRecond;
    /// <summary>
    /// Panel destroyed after a DoubleReward grant outside the Garage scene; the field itself is not
    /// cleared here.
    /// </summary>
    public static GameObject RewardPanel;

    public GameInterfaceImp(){
        
    }
	/// <summary>
	/// The reward depends only on GameMgr.gt; num is not read. Outside the Garage scene only Nos,
	/// Coins and DoubleReward are granted, and inside it DoubleReward grants nothing.
	/// </summary>
	public override void AddCoins(int num){
		const int nosNum=3;
		const int Coins3000=3000;
        // Exact, case-sensitive match on the active scene's name; every scene not named exactly
        // that takes this first branch.
        if (SceneManager.GetActiveScene().name != "Garage")
        {
            if (GameMgr.gt == AdGetType.Nos)
            {
                PlayerManager.Instance.AddNos(nosNum);
                MessageWindow.Instance.ShowMessageTusi("Got "+nosNum+" Nos.");
                // Refreshes the in-race Nos label with an "X" prefix, e.g. Nos 5 shows "X5"; this
                // needs a GameInfoView panel instance in the current scene.
                PanelBase<GameInfoView>.Instance.txtNos.text = "X" + PlayerManager.Instance.Nos;
                return;
            }
            if (GameMgr.gt == AdGetType.Coins)
            {
                PlayerManager.Instance.AddCoins(Coins3000);
                MessageWindow.Instance.ShowMessageTusi("Got " + Coins3000 + " Coins.");
                return;
            }
            if (GameMgr.gt == AdGetType.DoubleReward)
            {
                // Adds allRecond once but the message reports twice that value, e.g. allRecond 500
                // adds 500 coins and shows "Got 1000 Coins.".
                PlayerManager.Instance.AddCoins(allRecond);
                MessageWindow.Instance.ShowMessageTusi("Got " + allRecond * 2 + " Coins.");
                if (RewardPanel != null)
                {
                    UnityEngine.Object.Destroy(RewardPanel);
                }
                return;
            }
            return;
        }
        if (GameMgr.gt == AdGetType.Coins)
        {
            PlayerManager.Instance.AddCoins(Coins3000);
            MessageWindow.Instance.ShowMessageTusi("Got "+Coins3000+" Coins.");
            // In the Garage the coin displays on both CarsView and MapView are refreshed, so both
            // panel instances must exist.
            PanelBase<CarsView>.Instance.UpdateCoins();
            PanelBase<MapView>.Instance.UpdateTopText();
            return;
        }
        if(GameMgr.gt==AdGetType.Nos){
			PlayerManager.Instance.AddNos(nosNum);
            MessageWindow.Instance.ShowMessageTusi("Got "+nosNum+" Nos.");
            PanelBase<CarsView>.Instance.UpdateCoins();
            PanelBase<MapView>.Instance.UpdateTopText();
			return;
		}
		if(GameMgr.gt==AdGetType.NosAndLoad){
			PlayerManager.Instance.AddNos(nosNum);
            MessageWindow.Instance.ShowMessageTusi("Got "+nosNum+" Nos.");
			// Grants Nos first, then hands control to MapView to start loading the level.
			PanelBase<MapView>.Instance.LoadGameByVideo();
			return;
		}
		if(GameMgr.gt==AdGetType.FreeBonus){
			MessageWindow.Instance.ShowMessageTusi("Got 1 Free Chance");
			// Grants no currency; the message is shown and the bonus sequence starts.
			Bonus.Instance.StartBonus();
			return;
		}
	}

}

/// <summary>
/// Config reader reached through the static Instance. The constructor loads every set eagerly, and
/// the getters call the matching Init method again, so a set that failed to load is retried on the
/// next access.
/// </summary>
public class GameDataGet  
{
    /// <summary>
    /// Holds the most recently constructed instance.
    /// </summary>
    public static GameDataGet Instance;
    public PlayerConfigSheetSerializableSet playerInfoSet;
    public CarInfoConfigSheetSerializableSet carInfoSet;
    public GoodsInfoConfigSheetSerializableSet goodInfoSet;
    public MapInfoConfigSheetSerializableSet mapInfoSet;
    public AiCarInfoConfigSheetSerializableSet aiInfoSet;
    public GameDataGet()
    {
        Instance = this;
        InitPlayerInfo();
        InitCarInfo();
        InitGoodInfo();
        InitMapInfo();
        InitAiInfo();
    }

    void InitPlayerInfo()
    {
        // Loads only when the field is null; the "as" cast leaves it null if the asset is missing
        // or of another type, so the next call tries again.
        if (playerInfoSet == null)
        {
            playerInfoSet = Resources.Load("PlayerConfigSheetSerializableSet") as PlayerConfigSheetSerializableSet;
        }
    }
    void InitCarInfo()
    {
        if (carInfoSet == null)
        {
            carInfoSet = Resources.Load("CarInfoConfigSheetSerializableSet") as CarInfoConfigSheetSerializableSet;
        }
    }
    void InitGoodInfo()
    {
        if (goodInfoSet == null)
        {
            goodInfoSet = Resources.Load("GoodsInfoConfigSheetSerializableSet") as GoodsInfoConfigSheetSerializableSet;
        }
    }
    void InitMapInfo()
    {
        if (mapInfoSet == null)
        {
            mapInfoSet = Resources.Load("MapInfoConfigSheetSerializableSet") as MapInfoConfigSheetSerializableSet;
        }
    }
    void InitAiInfo()
    {
        if (aiInfoSet == null)
        {
            aiInfoSet = Resources.Load("AiCarInfoConfigSheetSerializableSet") as AiCarInfoConfigSheetSerializableSet;
        }
    }
    /// <summary>
    /// Linear scan that returns every row whose carid matches, in asset order, so list index n is
    /// upgrade level n; it returns an empty list for an unknown carid.
    /// </summary>
    public List<CarInfoConfigSheet> GetCarInfos(int carid)
    {
        InitCarInfo();
        List<CarInfoConfigSheet> back=new List<CarInfoConfigSheet>();
        for (int i = 0; i < carInfoSet.CarInfoConfigs.Length; i++)
        {
            if (carInfoSet.CarInfoConfigs[i].carid ==carid)
            {
                back.Add(carInfoSet.CarInfoConfigs[i]);
            }
        }
        return back;
    }
    public CarPrice GetCarInfoCoinOrDiaAndPrice(int carid)
    {
        CarPrice carPrice=new CarPrice();
        List<CarInfoConfigSheet> CarInfos = GetCarInfos(carid);
        // Reads only the first row. isCoins is true when price[0] is 0, and price[1] is the
        // amount; the carid must have at least one row or indexing throws.
        carPrice.isCoins = CarInfos[0].price[0] == 0;
        carPrice.price = CarInfos[0].price[1];
        return carPrice;
    }

    public CarLevel GetCarInfoRate(int carid)
    {
        List<CarInfoConfigSheet> CarInfos = GetCarInfos(carid);
        // Enum.Parse maps the rate text onto a CarLevel member by name and throws if no member
        // matches.
        return (CarLevel)Enum.Parse(typeof(CarLevel),CarInfos[0].rate);
    }

    /// <summary>
    /// Each stat is a triplet [currency flag, price, value]. A level past the last row is clamped
    /// to that row, e.g. 4 rows and level 6 read row 3; a negative level throws.
    /// </summary>
    public CarUpData GetCarInfoSpeed(int carid,int level)
    {
        CarUpData carUpData = new CarUpData();
        List<CarInfoConfigSheet> CarInfos = GetCarInfos(carid);
        if (level < CarInfos.Count)
        {
            carUpData.isCoins = CarInfos[level].carMaxSpeed[0] == 0;
            carUpData.price = CarInfos[level].carMaxSpeed[1];
            carUpData.theValue = CarInfos[level].carMaxSpeed[2];
        }
        else
        {
            carUpData.isCoins = CarInfos[CarInfos.Count - 1].carMaxSpeed[0] == 0;
            carUpData.price = CarInfos[CarInfos.Count - 1].carMaxSpeed[1];
            carUpData.theValue = CarInfos[CarInfos.Count - 1].carMaxSpeed[2];
        }
        return carUpData;
    }
    /// <summary>
    /// Same clamping and triplet layout as GetCarInfoSpeed, applied to carAcc.
    /// </summary>
    public CarUpData GetCarInfoAcc(int carid, int level)
    {
        CarUpData carUpData = new CarUpData();
        List<CarInfoConfigSheet> CarInfos = GetCarInfos(carid);
        if (level < CarInfos.Count)
        {
            carUpData.isCoins = CarInfos[level].carAcc[0] == 0;
            carUpData.price = CarInfos[level].carAcc[1];
            carUpData.theValue = CarInfos[level].carAcc[2];
        }
        else
        {
            carUpData.isCoins = CarInfos[CarInfos.Count - 1].carAcc[0] == 0;
            carUpData.price = CarInfos[CarInfos.Count - 1].carAcc[1];
            carUpData.theValue = CarInfos[CarInfos.Count - 1].carAcc[2];
        }
        return carUpData;
    }
    /// <summary>
    /// Same clamping and triplet layout as GetCarInfoSpeed, applied to carBrake.
    /// </summary>
    public CarUpData GetCarInfoBrake(int carid, int level)
    {
        CarUpData carUpData = new CarUpData();
        List<CarInfoConfigSheet> CarInfos = GetCarInfos(carid);
        if (level < CarInfos.Count)
        {
           
            carUpData.isCoins = CarInfos[level].carBrake[0] == 0;
            carUpData.price = CarInfos[level].carBrake[1];
            carUpData.theValue = CarInfos[level].carBrake[2];
        }
        else
        {
            carUpData.isCoins = CarInfos[CarInfos.Count - 1].carBrake[0] == 0;
            carUpData.price = CarInfos[CarInfos.Count - 1].carBrake[1];
            carUpData.theValue = CarInfos[CarInfos.Count - 1].carBrake[2];
        }
        return carUpData;
    }
    public CarUpData GetCarInfoNos(int carid, int level)
    {
        CarUpData carUpData = new CarUpData();
        List<CarInfoConfigSheet> CarInfos = GetCarInfos(carid);
        if (level < CarInfos.Count)
        {
            carUpData.isCoins = CarInfos[level].carNos[0] == 0;
            // The price is cast to int, which drops any fraction, e.g. 12.7 becomes 12.
            carUpData.price = (int)CarInfos[level].carNos[1];
            carUpData.theValue = CarInfos[level].carNos[2];
        }
        else
        {
            carUpData.isCoins = CarInfos[CarInfos.Count - 1].carNos[0] == 0;
            carUpData.price = (int)CarInfos[CarInfos.Count - 1].carNos[1];
            carUpData.theValue = CarInfos[CarInfos.Count - 1].carNos[2];
        }
        return carUpData;
    }
    public int MapCount
    {
        get 
        {
            InitMapInfo();
            return mapInfoSet.MapInfoConfigs.Length;
        }
    }
    public int EpisodeCount
    {
        get 
        {
            InitMapInfo();
            // Takes the last map's episodeid plus one, e.g. last episodeid 4 gives 5 episodes;
            // this holds only if maps are ordered by episode and ids start at 0.
            return mapInfoSet.MapInfoConfigs[mapInfoSet.MapInfoConfigs.Length-1].episodeid+1;
        }
    }
    /// <summary>
    /// byMapid is an array index, not an id field. price always copies exactly three entries, and
    /// level_unlock_price is read as [currency flag, amount].
    /// </summary>
    public MapData GetMapdata(int byMapid)
    {
        InitMapInfo();
        MapData mapdata = new MapData();
        mapdata.episodeid = mapInfoSet.MapInfoConfigs[byMapid].episodeid;
        mapdata.isexam = mapInfoSet.MapInfoConfigs[byMapid].isexam;
        mapdata.episode_name = mapInfoSet.MapInfoConfigs[byMapid].episode_name;
        mapdata.level_name = mapInfoSet.MapInfoConfigs[byMapid].level_name;
        mapdata.scene_name = mapInfoSet.MapInfoConfigs[byMapid].scene_name;
        mapdata.desc = mapInfoSet.MapInfoConfigs[byMapid].desc;
        mapdata.mode = mapInfoSet.MapInfoConfigs[byMapid].mode;
        mapdata.sceneid = mapInfoSet.MapInfoConfigs[byMapid].sceneid;
        mapdata.levelindex = mapInfoSet.MapInfoConfigs[byMapid].levelindex;
        mapdata.lap = mapInfoSet.MapInfoConfigs[byMapid].lap;
        mapdata.passtimer = mapInfoSet.MapInfoConfigs[byMapid].passtimer;
        mapdata.record = mapInfoSet.MapInfoConfigs[byMapid].record;
        mapdata.first_price = mapInfoSet.MapInfoConfigs[byMapid].first_price;
        mapdata.price = new int[3];
        for (int i = 0; i < 3; i++)
        {
            mapdata.price[i] = mapInfoSet.MapInfoConfigs[byMapid].price[i];
        }
        mapdata.level_unlock_price_type = mapInfoSet.MapInfoConfigs[byMapid].level_unlock_price[0] == 0;
        mapdata.level_unlock_price = mapInfoSet.MapInfoConfigs[byMapid].level_unlock_price[1];
        mapdata.advice_car = mapInfoSet.MapInfoConfigs[byMapid].advice_car;
        mapdata.aicount = mapInfoSet.MapInfoConfigs[byMapid].aiInfoId.Length;
        mapdata.aiids = new int[mapdata.aicount];
        // Copies the AI ids into a new array, so callers that change aiids do not alter the loaded
        // config.
        for (int i = 0; i < mapdata.aiids.Length; i++)
        {
            mapdata.aiids[i] = mapInfoSet.MapInfoConfigs[byMapid].aiInfoId[i];
        }
        return mapdata;
    }
    /// <summary>
    /// Returns data from the first map in this episode flagged isexam, or null when no such map
    /// exists.
    /// </summary>
    public EpisodeData GetEpisodeData(int byEpisodeDataId)
    {
        InitMapInfo();
        EpisodeData data;
        for (int i = 0; i < mapInfoSet.MapInfoConfigs.Length; i++)
        {
            if(mapInfoSet.MapInfoConfigs[i].episodeid==byEpisodeDataId && (mapInfoSet.MapInfoConfigs[i].isexam))
            {
                data = new EpisodeData();
                data.episode_name = mapInfoSet.MapInfoConfigs[i].episode_name;
                data.exam_price_type = mapInfoSet.MapInfoConfigs[i].exam_cost[0] == 0;
                data.exam_price = mapInfoSet.MapInfoConfigs[i].exam_cost[1];
                data.exam_des = mapInfoSet.MapInfoConfigs[i].exam_des;
                data.exam_sceneid = mapInfoSet.MapInfoConfigs[i].sceneid;
                data.exam_scene_name = mapInfoSet.MapInfoConfigs[i].scene_name;
                data.exam_level_name = mapInfoSet.MapInfoConfigs[i].level_name;
                data.advice_car = mapInfoSet.MapInfoConfigs[i].advice_car;
                return data;
            }
        }
        return null;
    }
    /// <summary>
    /// byaiid indexes AiCarInfoConfigs directly; the rate text is parsed as in GetCarInfoRate.
    /// </summary>
    public AiCardData GetAiCarData(int byaiid)
    {
        InitAiInfo();
        AiCardData aicard=new AiCardData();
        aicard.cl = (CarLevel)Enum.Parse(typeof(CarLevel), aiInfoSet.AiCarInfoConfigs[byaiid].rate);
        aicard.carname = aiInfoSet.AiCarInfoConfigs[byaiid].carname;
        aicard.maxspeed = aiInfoSet.AiCarInfoConfigs[byaiid].maxspeed;
        aicard.acc = aiInfoSet.AiCarInfoConfigs[byaiid].acc;
        return aicard;
    }
    public int GoodNum
    {
        get
        {
            InitGoodInfo();
            return goodInfoSet.GoodsInfoConfigs.Length;
        }
    }
    public GoodInfo GetGoodInfo(int bygoodid)
    {
        InitGoodInfo();
        // Indexes past the end return null with a log; negative indexes are not checked and throw.
        if (bygoodid >= (goodInfoSet.GoodsInfoConfigs.Length))
        {
            Debug.Log("超出___");
            return null;
        }
        GoodInfo goodInfo = new GoodInfo()
        {
            id = goodInfoSet.GoodsInfoConfigs[bygoodid].id,
            good_type = goodInfoSet.GoodsInfoConfigs[bygoodid].good_type,
            page = goodInfoSet.GoodsInfoConfigs[bygoodid].page,
            picid = goodInfoSet.GoodsInfoConfigs[bygoodid].picid,
            itemName = goodInfoSet.GoodsInfoConfigs[bygoodid].itemName,
            money = goodInfoSet.GoodsInfoConfigs[bygoodid].money,
            price = goodInfoSet.GoodsInfoConfigs[bygoodid].price,
            coinsnum = goodInfoSet.GoodsInfoConfigs[bygoodid].coinsnum,
            diamondnum = goodInfoSet.GoodsInfoConfigs[bygoodid].diamondnum,
            nosnum = goodInfoSet.GoodsInfoConfigs[bygoodid].nosnum,
            carids = goodInfoSet.GoodsInfoConfigs[bygoodid].carids,
            removeads = goodInfoSet.GoodsInfoConfigs[bygoodid].removeads,
            des = goodInfoSet.GoodsInfoConfigs[bygoodid].des,
            cost = goodInfoSet.GoodsInfoConfigs[bygoodid].cost,
            discount = goodInfoSet.GoodsInfoConfigs[bygoodid].discount,
            rebuy = goodInfoSet.GoodsInfoConfigs[bygoodid].rebuy
        };
        return goodInfo;
    }
    /// <summary>
    /// Collects itemName of rows with good_type 2; GameContext.SetProdducts uses these names as
    /// dictionary keys.
    /// </summary>
    public List<string> GetProdductsForGooglePaly()
    {
        InitGoodInfo();
        List<string> list = new List<string>();
        for (int i = 0; i < goodInfoSet.GoodsInfoConfigs.Length; i++)
        {
            if(goodInfoSet.GoodsInfoConfigs[i].good_type==2)
            {
                list.Add(goodInfoSet.GoodsInfoConfigs[i].itemName);
            }
        }
        return list;
    }
    /// <summary>
    /// Only the first PlayerConfigs row is read; any later rows are ignored.
    /// </summary>
    public PlayerInfo GetPlayerInfo()
    {
        InitPlayerInfo();
        PlayerInfo playerInfo = new PlayerInfo()
        {
            defaultcoins = playerInfoSet.PlayerConfigs[0].defaultcoins,
            defaultdiamond = playerInfoSet.PlayerConfigs[0].defaultdiamond,
            defaultnos = playerInfoSet.PlayerConfigs[0].defaultnos,

            defaultcoinsByAds = playerInfoSet.PlayerConfigs[0].defaultcoinsByAds,
            defaultnosByAds = playerInfoSet.PlayerConfigs[0].defaultnosByAds,
        };
        return playerInfo;

    }
}

/// <summary>
/// Persistent bootstrap object; the static gameContext points at the surviving instance.
/// </summary>
public class GameContext:MonoBehaviour {
    public static GameContext gameContext;
	public bool isTest;//是否测试状态
    public bool deleteData;//是否删除数据
    public PlayShare[] prefabs;
    public GameObject[] AICars;
    public Dictionary<string, GoodMono> ProDictionary;

    void Awake(){
		// Unity's bool conversion is false for null or destroyed objects, so only a second live
		// instance destroys itself and skips all initialisation.
		if(gameContext){
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
        // Keeps the device screen from sleeping for the whole session, since this object persists.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        gameContext = this;
		GameManager.SetPackage("com.speed.racing.traffic.car.jun");
        GameInterface gif = new GameInterfaceImp();
        gif.SetInterface(gif);
        ProDictionary = new Dictionary<string, GoodMono>();
        // GameDataGet must be built before SetProdducts, which reads GameDataGet.Instance, and
        // SetProdducts must run after ProDictionary exists, which it fills.
        new GameDataGet();
        SetProdducts();
        new PlayerManager();
        new SetManager();
		new GameMgr();
		new ResManager();
        CarManager cm=new CarManager(prefabs);
        MapManager mm = new MapManager();
        // Test mode unlocks every car and every episode after the managers exist, because it needs
        // the lists built by CarManager and MapManager.
        if (isTest)
        {
            for (int i = 0; i < cm.cars.Count; i++)
            {
                cm.cars[i].Locked = false;
            }
            for (int i = 0; i < mm.Episodes.Length; i++)
            {
                mm.UnLockedEpisode(i);
            }
        }
       // SoundManager must be on this same GameObject; otherwise GetComponent returns null and
       // Init throws.
       gameObject.GetComponent<SoundManager>().Init();

    }
    public void SetProdducts()
    {
        // Each pass rebuilds the product list, once for the bound and once for the item.
        // Dictionary.Add throws on a duplicate itemName, and also on a second call of this method.
        for (int i = 0; i < GameDataGet.Instance.GetProdductsForGooglePaly().Count; i++)
        {
            ProDictionary.Add(GameDataGet.Instance.GetProdductsForGooglePaly()[i], null);
        }

    }
    public void GetDiaEvent(string str)
    {
        // The name must be a key from SetProdducts, and its null placeholder must have been
        // replaced by a GoodMono; otherwise this throws.
        ProDictionary[str].GetSomething();
    }
    /// <summary>
    /// Returns the first prefab whose GameObject name matches exactly; otherwise it logs and
    /// returns null.
    /// </summary>
    public GameObject GetAICarByName(string carname)
    {
        for (int i = 0; i < AICars.Length; i++)
        {
            if(AICars[i].name==carname)
            {
                return AICars[i];
            }
        }
        Debug.Log("没有车__" + carname);
        return null;
    }
}
