/*
 * Drives one shop item built from the GoodInfo record for an id. Init registers the item by name
 * in GameContext.ProDictionary and, when a ShopView exists, in its gms list. Request either starts
 * an in-app purchase or asks the shop to trade diamonds, passing GetSomething as the callback that
 * grants the contents. After a grant every registered item rechecks itself, so items that are
 * owned or about removing ads can hide.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class GoodMono : MonoBehaviour
{
	public Image Img;
	public Image imgGetType;
	public Text txtcost;
	public Text money, txtdiscount;
	public Text txtGiftname;
	public Text txtInfoGet;
	public Image imgdia;
	public Button btnClick;
	GoodInfo goodinfo;
	/// <summary>
	/// Chooses how GetSomething reports a grant: a short toast when true, or the gift window with
	/// the item sprite when false.
	/// </summary>
	public bool tusi = true;

	public string GoodName {
		get {
			return goodinfo.itemName;
		}
	}

	public void Init (int goodid)
	{
		goodinfo = GameDataGet.Instance.GetGoodInfo (goodid);
		// A later item with the same itemName replaces the earlier one in the dictionary.
		if (GameContext.gameContext.ProDictionary.Keys.Contains (goodinfo.itemName)) {
			GameContext.gameContext.ProDictionary [goodinfo.itemName] = this;
		} else {
			GameContext.gameContext.ProDictionary.Add (goodinfo.itemName, this);
		}
		btnClick.onClick.AddListener (Request);
		if (PanelBase<ShopView>.Instance != null) {
			PanelBase<ShopView>.Instance.gms.Add (this);
		}
		Check ();
	}

	public void Init (int goodid, Transform[] parents)
	{
		goodinfo = GameDataGet.Instance.GetGoodInfo (goodid);
		// page picks both the parent container and the layout: 0 coins, 1 diamonds, 2 nos, 3 a
		// named gift with no amount icon.
		transform.parent = parents [goodinfo.page];
		transform.localScale = Vector3.one;
		txtGiftname.transform.parent.gameObject.SetActive (false);
		switch (goodinfo.page) {
		case 0:
			txtInfoGet.text = goodinfo.coinsnum.ToString ();
			imgGetType.sprite = PanelBase<ShopView>.Instance.coin;
			Img.sprite = PanelBase<ShopView>.Instance.coins [goodinfo.picid];
			txtInfoGet.color = Color.yellow;
			break;
		case 1:
			txtInfoGet.text = goodinfo.diamondnum.ToString ();
			imgGetType.sprite = PanelBase<ShopView>.Instance.diamond;
			Img.sprite = PanelBase<ShopView>.Instance.diamonds [goodinfo.picid];
			txtInfoGet.color = new Color (204f / 255f, 230f / 255f, 255f / 255f);
			break;
		case 2:
			txtInfoGet.text = goodinfo.nosnum.ToString ();
			imgGetType.sprite = PanelBase<ShopView>.Instance.nos;
			Img.sprite = PanelBase<ShopView>.Instance.noss [goodinfo.picid];
			txtInfoGet.color = Color.white;
			break;
		case 3:
			txtInfoGet.gameObject.SetActive (false);
			txtGiftname.transform.parent.gameObject.SetActive (true);
			txtGiftname.text = goodinfo.itemName;
			imgGetType.gameObject.SetActive (false);
			Img.sprite = PanelBase<ShopView>.Instance.gifts [goodinfo.picid];
			txtInfoGet.color = Color.white;
			break;
		default:
			break;
		}
		imgGetType.SetNativeSize ();
		Img.SetNativeSize ();
		money.text = goodinfo.money;
		// A price starting with "$" is shown without the diamond icon; any other price shows it.
		if (goodinfo.money.StartsWith ("$")) {
			imgdia.gameObject.SetActive (false);
		} else {
			imgdia.gameObject.SetActive (true);
		}
		if (!string.IsNullOrEmpty (goodinfo.discount)) {
			txtdiscount.text = goodinfo.discount;
		} else {
			txtdiscount.transform.parent.gameObject.SetActive (false);
		}
		if (!string.IsNullOrEmpty (goodinfo.cost)) {
			txtcost.text = goodinfo.cost;
		} else {
			txtcost.gameObject.SetActive (false);
		}
		// A non-rebuyable item that is already owned is hidden and returns before registration, so
		// it gets no click listener and no dictionary entry.
		if (!goodinfo.rebuy && PlayerManager.Instance.CheckForHave (goodinfo.id)) {
			gameObject.SetActive (false);
			return;
		}
		if (PanelBase<ShopView>.Instance != null) {
			PanelBase<ShopView>.Instance.gms.Add (this);
		}
		if (GameContext.gameContext.ProDictionary.Keys.Contains (goodinfo.itemName)) {
			GameContext.gameContext.ProDictionary [goodinfo.itemName] = this;
		} else {
			GameContext.gameContext.ProDictionary.Add (goodinfo.itemName, this);
		}
		btnClick.onClick.AddListener (Request);
	}

	public void Request ()
	{
		// good_type 2 buys through the store by item name, and 1 pays price through
		// ShopDiaTranCoin, which is handed GetSomething; other types do nothing.
		if (goodinfo.good_type == 2) {
			StoreClass.storeClass.DoIapPurchase (goodinfo.itemName);
		} else if (goodinfo.good_type == 1) {
			if (PanelBase<ShopView>.Instance != null) {
				PanelBase<ShopView>.Instance.ShopDiaTranCoin (goodinfo.price, GetSomething);
			}
		}
	}

	void Haved ()
	{
		if (!goodinfo.rebuy) {
			gameObject.SetActive (false);
		}
	}

	public void GetSomething ()
	{
		PlayerManager.Instance.AddCoins (goodinfo.coinsnum);
		PlayerManager.Instance.AddTickets (goodinfo.diamondnum);
		PlayerManager.Instance.AddNos (goodinfo.nosnum);
		if (PanelBase<GameInfoView>.Instance != null) {
			PanelBase<GameInfoView>.Instance.txtNos.text = "X" + PlayerManager.Instance.Nos;
		}
		// RemoveAds can only be turned on here, never back off.
		if (!PlayerManager.Instance.RemoveAds)
			PlayerManager.Instance.RemoveAds = goodinfo.removeads;
		if (goodinfo.carids.Length > 0) {
			// A first car id of -1 unlocks every car; otherwise each listed id is unlocked.
			if (goodinfo.carids [0] == -1) {
				CarManager.Instance.UnLockedAllCar ();
			} else {
				for (int i = 0; i < goodinfo.carids.Length; i++) {
					CarManager.Instance.UnLockedOneCar (goodinfo.carids [i]);
				}
			}
		}
		if (tusi) {
			MessageWindow.Instance.ShowMessageTusi (goodinfo.des);
		} else {
			MessageWindow.Instance.ShowGiftOrAward (Img.sprite, goodinfo.des);
		}
		// Ownership is recorded, so a non-rebuyable item stays hidden when the shop is built again.
		PlayerManager.Instance.SetGoodHave (goodinfo.id);
		if (PanelBase<ShopView>.Instance && PanelBase<ShopView>.Instance.UIGameObject.activeSelf) {
			PanelBase<ShopView>.Instance.UpdateTopTextWithAni (1f);
		}
		Haved ();
		// Every registered item rechecks, so buying ad removal hides any remove.ads entry.
		if (PanelBase<ShopView>.Instance) {
			for (int i = 0; i < PanelBase<ShopView>.Instance.gms.Count; i++) {
				PanelBase<ShopView>.Instance.gms [i].Check ();
			}
		}

		SoundManager.Instance.PlayAudio ("reward");
	}

	public void Check ()
	{
		// Hides only the remove.ads item, and only once ads are already removed.
		if (goodinfo.itemName == "remove.ads" && PlayerManager.Instance.RemoveAds) {
			gameObject.SetActive (false);
		}
	}

}
