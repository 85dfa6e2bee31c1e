/*
 * Serves as the single access point to the player's Player record, exposing balances and flags and
 * applying the spending rules. Constructing it replaces the static Instance, builds a fresh Player
 * from storage and counts one more start. The spending methods succeed only when the balance
 * covers the amount.
 */
using UnityEngine;

public class PlayerManager {

	public static PlayerManager Instance;
	private Player player;

	public PlayerManager(){
		Instance = this;
		player = new Player ();
		// Goes through the StartNum setter, so the increment is saved at once.
		StartNum ++;
	}

	//获得Nos
	public void AddNos(int num){
		player.Nos += num;
	}

	//消耗Nos
	public bool GetNos(int num){
		// Spends only if enough Nos remain. With 3 Nos, GetNos(3) leaves 0, adds 3 to Usednos and
		// returns true, while GetNos(4) changes nothing and returns false.
		if(num <= player.Nos){
			player.Nos -= num;
			player.Usednos += num;
			return true;
		}else{
			return false;
		}
	}

	//获得金钱
	public void AddCoins(int num){
		player.Coins += num;
		player.Getcoins += num;
	}

	//消费金钱
	public bool GetCoins(int num){
		// Unlike Nos and tickets, spent coins are not tallied; AddCoins instead adds to the
		// lifetime Getcoins total.
		if(num <= player.Coins){
			player.Coins -= num;
			return true;
		}else{
			return false;
		}
	}

	public int Coins{
		get{ return player.Coins; }
	}

	public int Tickets{
		get { return player.Tickets; }
	}

	public int Nos{
		get{ return player.Nos; }
	}

	//已消耗Nos数量
	public int UsedNos{
		get{ return player.Usednos; }
	}

	//已获得的金钱
	public int Getcoins{
		get{ return player.Getcoins; }
	}

	//已消耗钻石数量
	public int UsedDia{
		get { return player.Useddia; }
	}

	//获得钻石
	public void AddTickets(int num){
		player.Tickets += num;
	}

	//消费钻石
	public bool GetTickets(int num){
		if(num <= player.Tickets){
			player.Tickets -= num;
			player.Useddia += num;
			return true;
		}else{
			return false;
		}
	}

	//计算总星数
	public int Star{
		get{
			int total = 0;
			// Needs MapManager.Instance to be set, and returns 0 when mapList is empty.
			for(int j = 0; j < MapManager.Instance.mapList.Count; j++){
				total += MapManager.Instance.mapList [j].StarNum;
			}
			return total;
		}
	}

	public bool CheckForHave(int goodid){
		return player.CheckForHave (goodid);
	}

	public void SetGoodHave(int goodid){
		player.SetGoodHave (goodid);
	}

	public bool RemoveAds {
		get {
			return player.RemoveAds;
		}
		set {
			player.RemoveAds = value;
		}
	}

	public bool GuideEd {
		get {
			return player.Guideed;
		}
		set {
			player.Guideed = value;
		}
	}

	public int PlayNum {
		get {
			return player.Playnum;
		}
		set {
			player.Playnum = value;
		}
	}

	public int StartNum {
		get {
			return player.Startnum;
		}
		set {
			player.Startnum = value;
		}
	}

	public bool Frist_three_star {
		get {
			return player.Frist_three_star;
		}
		set {
			player.Frist_three_star = value;
		}
	}

	public bool Frist_unlocked_level_c {
		get {
			return player.Frist_unlocked_level_c;
		}
		set {
			player.Frist_unlocked_level_c = value;
		}
	}

	public bool Frist_used_nos {
		get {
			return player.Frist_used_nos;
		}
		set {
			player.Frist_used_nos = value;
		}
	}
}
