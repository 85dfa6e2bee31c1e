/*
 * Holds the player's saved account state: coins, tickets and Nos balances, lifetime counters,
 * first-time flags and purchased goods. The constructor loads each value from
 * PreviewLabs.PlayerPrefs. Starting balances come from GameDataGet's PlayerInfo, and every other
 * value defaults to 0 or false. Each property setter writes its new value straight back under a
 * fixed key. Purchases are not cached: CheckForHave and SetGoodHave read and write storage
 * directly per good id.
 */
using UnityEngine;

public class Player {

	//存储变量
	public const string STR_COINS = "STR_COINS";//金钱
	public const string STR_TICKETS = "STR_TICKETS";//门票
	public const string STR_NOS = "STR_NOS";//Nos数量
	public const string STR_START = "STR_START";//累计开启次数
	public const string STR_GUIDE_ED = "STR_GUIDE_ED";//新手引导
	public const string STR_REMOVE_ADS = "STR_REMOVE_ADS";//是否去广告
	public const string STR_PLAYNUM = "STR_PLAYNUM";//游戏次数，作为存储DefaultReward标签使用
	public const string STR_GOOD = "STR_GOOD";//商品购买情况
	public const string STR_USEDNOS = "STR_USEDNOS";//已使用Nos数量
	public const string STR_GETCOINS = "STR_GETCOINS";//已获得的金钱
	public const string STR_USEDDIA = "STR_USEDDIA";//已使用的门票
	public const string STR_FRIST_THREE = "STR_FRIST_THREE";//是否当前是否是第一次成三颗星状态
	public const string STR_FRIST_UNLOCKCAR_LEVEL_C = "STR_FRIST_UNLOCKCAR_LEVEL_C";//是否当前是否是第一次解锁二阶跑车状态
	public const string STR_FRIST_USEDNOSNUM = "STR_FRIST_USEDNOSNUM";//是否当前是否是第一次使用Nos状态

	private int coins;
	/// <summary>
	/// Backs the Tickets property and is saved under STR_TICKETS.
	/// </summary>
	private int diamond;
	private int nos;

	private int usednos;//已使用Nos数量
	private int getcoins;//已获得的金钱
	private int useddia;//已使用的门票


	private bool removeAds;
	private bool guideed;//新手引导
	private int playnum;//游戏次数
	private int startnum;

	private bool frist_three_star;//第一次
	private bool frist_unlocked_level_c;//第一次解锁c车
	private bool frist_used_nos;//第一次使用nos


	public Player(){
		PlayerInfo player = GameDataGet.Instance.GetPlayerInfo ();
		// Balances fall back to the PlayerInfo defaults only while nothing has been saved under
		// their key.
		this.coins = PreviewLabs.PlayerPrefs.GetInt (STR_COINS, player.defaultcoins);
		this.diamond = PreviewLabs.PlayerPrefs.GetInt (STR_TICKETS, player.defaultdiamond);
		this.nos = PreviewLabs.PlayerPrefs.GetInt (STR_NOS, player.defaultnos);

		// These three load through their property setters, so each value read is also written back
		// to storage unchanged.
		this.Usednos = PreviewLabs.PlayerPrefs.GetInt (STR_USEDNOS, 0);

		this.Getcoins = PreviewLabs.PlayerPrefs.GetInt (STR_GETCOINS, 0);

		this.Useddia = PreviewLabs.PlayerPrefs.GetInt (STR_USEDDIA, 0);

		this.playnum = PreviewLabs.PlayerPrefs.GetInt (STR_PLAYNUM, 0);

		this.startnum = PreviewLabs.PlayerPrefs.GetInt (STR_START, 0);

		this.guideed = PreviewLabs.PlayerPrefs.GetBool (STR_GUIDE_ED, false);

		this.removeAds = PreviewLabs.PlayerPrefs.GetBool (STR_REMOVE_ADS, false);

		this.frist_three_star = PreviewLabs.PlayerPrefs.GetBool (STR_FRIST_THREE, false);

		this.frist_unlocked_level_c = PreviewLabs.PlayerPrefs.GetBool (STR_FRIST_UNLOCKCAR_LEVEL_C, false);

		this.frist_used_nos = PreviewLabs.PlayerPrefs.GetBool (STR_FRIST_USEDNOSNUM, false);
	}

	/// <summary>
	/// No setter here checks for negative values or overflow; the spending checks sit in
	/// PlayerManager.
	/// </summary>
	public int Tickets{
		get{
			return diamond;
		}
		set{
			diamond = value;
			PreviewLabs.PlayerPrefs.SetInt(STR_TICKETS, diamond);
		}
	}

	public int Nos{
		get{
			return nos;
		}
		set {
			nos = value;
			PreviewLabs.PlayerPrefs.SetInt (STR_NOS, value);
		}
	}

	public int Coins{
		get{
			return coins;
		}
		set{
			coins = value;
			PreviewLabs.PlayerPrefs.SetInt(STR_COINS, value);
		}

	}

	public bool RemoveAds{
		get {
			return removeAds;
		}
		set {
			removeAds = value;
			PreviewLabs.PlayerPrefs.SetBool (STR_REMOVE_ADS, value);
		}
	}

	public bool Guideed{
		get {
			return guideed;
		}
		set {
			guideed = value;
			PreviewLabs.PlayerPrefs.SetBool(STR_GUIDE_ED, value);
		}
	}

	public int Playnum{
		get {
			return playnum;
		}
		set {
			playnum = value;
			PreviewLabs.PlayerPrefs.SetInt(STR_PLAYNUM,value);
		}
	}

	/// <summary>
	/// PlayerManager adds one to this in its constructor.
	/// </summary>
	public int Startnum{
		get{
			return startnum;
		}
		set {
			startnum = value;
			PreviewLabs.PlayerPrefs.SetInt(STR_START,value);
		}
	}


	/// <summary>
	/// 已使用的NOS数量
	/// </summary>
	/// <value>The usednos.</value>
	public int Usednos{
		get{
			return usednos;
		}
		set {
			usednos = value;
			PreviewLabs.PlayerPrefs.SetInt(STR_USEDNOS,value);
		}
	}

	/// <summary>
	/// 已获得的金钱数量
	/// </summary>
	/// <value>The getcoins.</value>
	public int Getcoins{
		get{
			return getcoins;
		}
		set {
			getcoins = value;
			PreviewLabs.PlayerPrefs.SetInt (STR_GETCOINS, value);
		}
	}

	/// <summary>
	/// 已使用的Dia数量
	/// </summary>
	/// <value>The useddia.</value>
	public int Useddia{
		get{
			return useddia;
		}
		set {
			useddia = value;
			PreviewLabs.PlayerPrefs.SetInt (STR_USEDDIA, value);
		}
	}

	public bool Frist_three_star{
		get {
			return frist_three_star;
		}
		set {
			frist_three_star = value;
			PreviewLabs.PlayerPrefs.SetBool (STR_FRIST_THREE, value);
		}
	}

	public bool Frist_unlocked_level_c{
		get {
			return frist_unlocked_level_c;
		}
		set {
			frist_unlocked_level_c = value;
			PreviewLabs.PlayerPrefs.SetBool (STR_FRIST_UNLOCKCAR_LEVEL_C, value);
		}
	}

	public bool Frist_used_nos{
		get {
			return frist_used_nos;
		}
		set {
			frist_used_nos = value;
			PreviewLabs.PlayerPrefs.SetBool (STR_FRIST_USEDNOSNUM, value);
		}
	}

	/// <summary>
	/// A good that was never bought reads as false; the key is STR_GOOD plus the id.
	/// </summary>
	public bool CheckForHave(int goodid){
		return PreviewLabs.PlayerPrefs.GetBool (STR_GOOD + goodid, false);
	}

	/// <summary>
	/// Only ever marks a good as owned; nothing here clears it.
	/// </summary>
	public void SetGoodHave(int goodid){
		PreviewLabs.PlayerPrefs.SetBool (STR_GOOD + goodid, true);
	}

}
