/*
 * Describes one race map. Static settings are copied from GameDataGet's MapData for the id. Lock
 * state, star rating and best time are saved in PreviewLabs.PlayerPrefs under their key plus the
 * id. The StarNum and BestTime setters only ever improve the saved record.
 */
using UnityEngine;

public class Map {

	//存储变量
	public const string STR_MAPLOCKED = "STR_MAPLOCKED";//地图是否解锁
	public const string STR_STAR = "STR_STAR";//关卡星星评级
	public const string STR_BESTTIME = "STR_BESTTIME";//关卡记录保存

	private int id;
	private bool locked;

	public bool isexam;
	public bool played;
	public string level_name;
	public string scene_name;
	public int episodeid;
	public int lap;
	public int sceneId;
	public int levelindex;
	public float passtimer;
	public int aiAcc;
	public int advice_car;
	public int first_price;
	public int record;
	public int[] award;
	public bool level_unlock_price_type;
	public int level_unlock_price;
	public string des;

	public GameMode gameMode;

	private float bestTime;
	private int starNum;
	//静态敌人组
	public AiCar[] aiCars;

	public Map(int id){
		this.id = id;
		this.locked = PreviewLabs.PlayerPrefs.GetBool (STR_MAPLOCKED + id, true);
		this.starNum = PreviewLabs.PlayerPrefs.GetInt (STR_STAR + id, 0);
		this.bestTime = PreviewLabs.PlayerPrefs.GetFloat (STR_BESTTIME + id, 0);
		// A saved best time of 0 means no finished run, so played is derived from it.
		if(this.bestTime != 0){
			this.played = true;
		}else{
			this.played = false;
		}
		MapData m = GameDataGet.Instance.GetMapdata(id);
		isexam = m.isexam;
		episodeid = m.episodeid;
		sceneId = m.sceneid;
		level_name = m.level_name;
		scene_name = m.scene_name;
		record = m.record;
		gameMode = (GameMode)m.mode;
		passtimer = m.passtimer;
		levelindex = m.levelindex;
		lap = m.lap;
		des = m.desc;
		advice_car = m.advice_car;
		first_price = m.first_price;
		award = new int[3];
		award = m.price;
		level_unlock_price_type = m.level_unlock_price_type;
		level_unlock_price = m.level_unlock_price;
		// Builds one AiCar per entry of aiids up to aicount, so aiids must hold at least aicount
		// ids.
		this.aiCars = new AiCar[m.aicount];
		for(int i = 0; i < this.aiCars.Length; i++)
		{
			AiCardData data = GameDataGet.Instance.GetAiCarData (m.aiids[i]);
			this.aiCars [i] = new AiCar (data.carname,data.cl, data.maxspeed, data.acc);
		}
	}

	//地图id
	public int Id{
		get{
			return id;
		}
	}

	//地图是否锁定
	public bool Locked{
		get{
			return locked;
		}
		set{
			locked = value;
			PreviewLabs.PlayerPrefs.SetBool (STR_MAPLOCKED + Id, value);
		}
	}
	// 星级
	public int StarNum{
		get{
			return starNum;
		}
		set{
			// Only a higher rating is kept: with 2 stars saved, setting 3 stores it, while setting
			// 1 does nothing, not even mark played.
			if (value > starNum) {
				played = true;
				starNum = value;
				PreviewLabs.PlayerPrefs.SetInt (STR_STAR + id, value);
			}
		}
	}

	// 最佳时间记录
	public float BestTime{
		get{
			return bestTime;
		}
		set{
			played = true;
			// A best time of 0 means no record, so the first time is stored as given. After that
			// only a lower time replaces it: with 62.5 saved, 60 is stored but 65 is ignored.
			// played is set either way.
			if (bestTime == 0) {
				bestTime = value;
				PreviewLabs.PlayerPrefs.SetFloat (STR_BESTTIME + id, value);
			} else {
				if (bestTime > value) {
					bestTime = value;
					PreviewLabs.PlayerPrefs.SetFloat (STR_BESTTIME + id, value);
				}
			}
		}
	}
}
