/*
 * Represents one player car chosen by a prefab index. It combines upgrade levels, lock state and
 * colour saved in PreviewLabs.PlayerPrefs with price and stat tables fetched from GameDataGet. The
 * constructor loads everything into fields once. The lock and level setters write straight back
 * under the constant key plus the car id. Each Max property compares a stat level with the car's
 * top level. The Current and Next properties query the tables on every access, so they follow the
 * latest setter value.
 */
using UnityEngine;

public class Car {

	//存储变量
	public const string STR_CARACTIVE = "C.active";//判断车子是否已被解锁
	public const string INT_SPEEDLEVEL = "INT_SPEEDLEVEL";
	public const string INT_BRAKELEVEL = "INT_BRAKELEVEL";
	public const string INT_FUELLEVEL = "INT_FUELLEVEL";
	public const string INT_ACCLEVEL = "INT_ACCLEVEL";
	public const string STR_COLOR = "STR_COLOR";//车子当前颜色
	public const string STR_COLORLODKED = "STR_COLORLODKED"; // 颜色的锁
	public const string STR_FRIST_SET_COLOR = "STR_FRIST_SET_COLOR";//该车第一次设置过颜色参数
	public const string STR_INIT_COLOR = "STR_INIT_COLOR";//车子初始颜色

	private int id;//车子对应prefab
	public CarLevel carRate; // 车的等级
	private int level; // 车的等级级数
	private bool locked;
	private int fuelLevel;
	private int speedLevel;
	private int brakeLevel;
	private int accLevel;
	private bool isfrist = false;
	public Color initColor; // 车的显示颜色
	public Color color;
	public string carname;
	public bool[] colorLockeds = new bool[10];
	private bool coinsOrDia; // 货币类型
	public int price; // 解锁价格

	/// <summary>
	/// Every saved field is read with a default, so a car that was never saved starts locked, at
	/// upgrade level 0 and painted with c.
	/// </summary>
	public Car(int id,Color c){
		
		this.id = id;
		carname = GameContext.gameContext.prefabs [id].name; // 车名赋值
		// Levels count from 0, so the top level is the number of upgrade entries minus one; with 4
		// entries, level is 3.
		level = GameDataGet.Instance.GetCarInfos (id).Count - 1; // 车的等级
		carRate = GameDataGet.Instance.GetCarInfoRate (id); // 车的等级
		coinsOrDia = GameDataGet.Instance.GetCarInfoCoinOrDiaAndPrice (id).isCoins;
		price = GameDataGet.Instance.GetCarInfoCoinOrDiaAndPrice (id).price;
		locked = PreviewLabs.PlayerPrefs.GetBool (STR_CARACTIVE + id,true);
		speedLevel = PreviewLabs.PlayerPrefs.GetInt (INT_SPEEDLEVEL + id,0);
		brakeLevel = PreviewLabs.PlayerPrefs.GetInt (INT_BRAKELEVEL + id,0);
		fuelLevel = PreviewLabs.PlayerPrefs.GetInt (INT_FUELLEVEL + id,0);
		accLevel = PreviewLabs.PlayerPrefs.GetInt (INT_ACCLEVEL + id,0);
		color = PreviewLabs.PlayerPrefs.GetColor (STR_COLOR + id, c);
		isfrist = PreviewLabs.PlayerPrefs.GetBool (STR_FRIST_SET_COLOR + id,false);

		//车子首次开启需要存储配置参数
		if(!isfrist){
			// Only the first construction for this id saves c as the initial colour and sets the
			// flag, so later calls keep that first c as initColor even if another c is passed.
			PreviewLabs.PlayerPrefs.SetColor (STR_INIT_COLOR + id, c);
			PreviewLabs.PlayerPrefs.SetBool (STR_FRIST_SET_COLOR + id, true);
		}

		initColor = PreviewLabs.PlayerPrefs.GetColor (STR_INIT_COLOR + id, c);
		// Colour lock keys carry only the slot index, not the car id, so every Car shares the same
		// ten flags, and an unsaved slot reads as locked.
		for (int i = 0; i < colorLockeds.Length; i++) {
			colorLockeds [i] = PreviewLabs.PlayerPrefs.GetBool (STR_COLORLODKED + i, true);
		}
	}

	public int ID{
		get{
			return id;
		}
	}

	/// <summary>
	/// Unlike the upgrade setters, this one also calls Flush after saving.
	/// </summary>
	public bool Locked{
		get{
			return locked;
		}
		set{
			locked = value;
			PreviewLabs.PlayerPrefs.SetBool (STR_CARACTIVE + id, value);
			PreviewLabs.PlayerPrefs.Flush ();
		}
	}

	/// <summary>
	/// The upgrade setters store any value as given, with no clamp to 0..Level.
	/// </summary>
	public int SpeedLevel{
		get{
			return speedLevel;
		}
		set{
			speedLevel = value;
			PreviewLabs.PlayerPrefs.SetInt (INT_SPEEDLEVEL + id, value);
		}
	}

	public int BrakeLevel{
		get{
			return brakeLevel;
		}
		set{
			brakeLevel = value;
			PreviewLabs.PlayerPrefs.SetInt (INT_BRAKELEVEL + id, value);
		}
	}

	public int FuelLevel{
		get{
			return fuelLevel;
		}
		set{
			fuelLevel = value;
			PreviewLabs.PlayerPrefs.SetInt (INT_FUELLEVEL + id, value);
		}
	}
	public int AccLevel{
		get{
			return accLevel;
		}
		set{
			accLevel = value;
			PreviewLabs.PlayerPrefs.SetInt (INT_ACCLEVEL + id, value);
		}
	}
	//Speed是否满级
	public bool SpeedMax{
		get{
			// True once the stat reaches the top level; with level 3, speedLevel 3 gives true and
			// 2 gives false.
			return speedLevel >= level;
		}
	}

	//油量加成是否满级
	public bool FuelMax{
		get{
			return fuelLevel >= level;
		}
	}

	//Brake是否满级
	public bool BrakeMax{
		get{
			return brakeLevel >= level;
		}
	}

	//acc是否满级
	public bool AccMax{
		get{
			return accLevel >= level;
		}
	}

	//加速升级所需金钱
	public int NextSpeedPrice{
		get{
			// Reads the table entry for speedLevel + 1, so it presumes SpeedMax is false; every
			// Next property below follows the same rule for its own stat.
			return GameDataGet.Instance.GetCarInfoSpeed(id,this.speedLevel + 1).price;
		}
	}

	// 加速升级所需数值类型
	public bool NextSpeedCoinOrDiamond
    {
		get{
			return GameDataGet.Instance.GetCarInfoSpeed(id,this.speedLevel + 1).isCoins;
		}
	}

	//刹车升级所需金钱
	public int NextBrakePrice{
		get{
			return GameDataGet.Instance.GetCarInfoBrake(id,this.brakeLevel + 1).price;
		}
	}

	//刹车升级所需类型
	public bool NextBrakeCoinsOrDiamond{
		get{
			return GameDataGet.Instance.GetCarInfoBrake(id, this.brakeLevel + 1).isCoins;
		}
	}

	//油量加成所需金钱
	public int NextFuelPrice{
		get{
			return GameDataGet.Instance.GetCarInfoNos(id,this.fuelLevel + 1).price;
		}
	}

	//油量加成所需类型
	public bool NextFuelCoinsOrDiamond
    {
		get{
			return GameDataGet.Instance.GetCarInfoNos(id, this.fuelLevel + 1).isCoins;
		}
	}

	//加速度升级所需金钱
	public int NextAccCoins{
		get{
			return GameDataGet.Instance.GetCarInfoAcc(id, this.accLevel + 1).price;
		}
	}

	//加速度升级所需类型
	public bool NextAccCoinsOrPrice{
		get{
			return GameDataGet.Instance.GetCarInfoAcc(id, this.accLevel + 1).isCoins;
		}
	}


	public float CurrentMaxSpeed{
		get{
			return GameDataGet.Instance.GetCarInfoSpeed(id,this.speedLevel).theValue;
		}
	}

	public float NextMaxSpeed{
		get{
			return GameDataGet.Instance.GetCarInfoSpeed(id,this.speedLevel + 1).theValue;
		}
	}

	public float CurrentBrake
	{
		get{
			return GameDataGet.Instance.GetCarInfoBrake(id,this.brakeLevel).theValue;
		}
	}

	public float NextBrake{
		get{
			return GameDataGet.Instance.GetCarInfoBrake(id,this.brakeLevel + 1).theValue;
		}
	}

	public float CurrentFuel{
		get{
			return GameDataGet.Instance.GetCarInfoNos(id,this.fuelLevel).theValue;
		}
	}

	public float NextFuel{
		get{
			return GameDataGet.Instance.GetCarInfoNos(id,this.fuelLevel + 1).theValue;
		}
	}
	public float CurrentAcc{
		get{
			return GameDataGet.Instance.GetCarInfoAcc(id,this.accLevel).theValue;
		}
	}

	public float NextAcc{
		get{
			return GameDataGet.Instance.GetCarInfoAcc(id,this.accLevel + 1).theValue;
		}
	}

	// 货币类型
	public bool CoinsOrDia{
		get{
			return coinsOrDia;
		}
	}

	public int Level{
		get{
			return level;
		}
	}

	/// <summary>
	/// Unlocks colour slot i for all cars at once, since the key has no car id; i must lie in 0..9
	/// to fit colorLockeds.
	/// </summary>
	public void UnColorLocked(int i){
		colorLockeds [i] = false;
		PreviewLabs.PlayerPrefs.SetBool (STR_COLORLODKED + i, false);
	}
}
