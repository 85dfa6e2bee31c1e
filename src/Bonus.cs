/*
 * Runs a prize wheel. Show opens the panel and fades in the wheel and start button. A start click
 * spends 10 tickets through PlayerManager and spins the wheel in a coroutine, and when the spin
 * ends GetAward pays out the slice nearest the pointer. isStart is set while a spin runs and
 * cleared by GetAward, and it gates the start button, the free-chance button and BackBonusGame.
 * The index of each imgBonus entry selects the prize in GetAward, so the array order must match
 * the switch there.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Bonus : MonoBehaviour
{


	/// <summary>
	/// Set in Awake to the instance that woke last; other code reaches the wheel through it.
	/// </summary>
	public static Bonus Instance;
	public GameObject UiGameObject;
	public GameObject yuanpan;
	public GameObject carviewBottom;

	public Button[] btnActives;
	public Image[] imgBonus;
	public Button btnStart;
	public Button btnFreeChance;

	public Image check;
	/// <summary>
	/// Shapes the spin speed over normalised time 0..1 in both spin coroutines; the value is
	/// multiplied by the random top speed.
	/// </summary>
	public AnimationCurve ac;

	/// <summary>
	/// Shapes the prize scale in AwardAnimation, doubled, over its 2 second run.
	/// </summary>
	public AnimationCurve ac2;
	/// <summary>
	/// Left edge at which StartBounsX moves a strip item back to the right end.
	/// </summary>
	private float minx;
	public bool isStart;

	public void Show ()
	{
		UiGameObject.SetActive (true);
		// The wheel and start button are switched off before ShowOrHideGameObject is asked to show
		// them over 0.2 seconds.
		yuanpan.SetActive (false);
		btnStart.gameObject.SetActive (false);
		if (carviewBottom) {
			carviewBottom.SetActive (false);
		}
		// With fewer than the 10 tickets a spin costs, the free-chance button's GiftAni is
		// switched on.
		if (PlayerManager.Instance.Tickets < 10) {
			btnFreeChance.GetComponent<GiftAni> ().enabled = true;
		}
		UIAnimation.Instance.ShowOrHideGameObject (yuanpan, 0.2f, true);
		UIAnimation.Instance.ShowOrHideGameObject (btnStart.gameObject, 0.2f, true);
	}

	public void Hide ()
	{
		UiGameObject.SetActive (false);
		if (carviewBottom) {
			carviewBottom.SetActive (true);
		}
	}

	void Awake ()
	{
		Instance = this;
		btnStart.onClick.AddListener (OnBtnStartClick);
		// Ignored while a spin runs; otherwise it sets the request type to FreeBonus before asking
		// GameManager for the free reward.
		btnFreeChance.onClick.AddListener (() => {
			if (!IsOK)
				return;
			GameMgr.gt = AdGetType.FreeBonus;
			GameManager.GetFreeCoint ();
		});
	}

	public bool IsOK {
		get {
			return !isStart;
		}
	}

	void OnBtnStartClick ()
	{
		if (!isStart) {
			// GetTickets(10) must report success before a spin starts; on failure a message and
			// the "wrong" sound play instead.
			if (PlayerManager.Instance.GetTickets (10)) {
				StartBonus ();
			} else {
				MessageWindow.Instance.ShowMessageTusi ("NOT Enough Diamond");
				SoundManager.Instance.PlayAudio ("wrong");
			}
		}
	}

	public void StartBonus ()
	{
		isStart = true;
		// The buttons in btnActives stay disabled until GetAward re-enables them.
		for (int i = 0; i < btnActives.Length; i++) {
			btnActives [i].interactable = false;
		}
		StartCoroutine (StartBounsRotate ());
		PanelBase<CarsView>.Instance.UpdateTickets ();
		SoundManager.Instance.PlayAudio ("lottery");
	}

	void BackBonusGame ()
	{
		if (isStart)
			return;
		check.transform.parent.gameObject.SetActive (false);
	}

	IEnumerator StartBounsX ()
	{
		minx = -742;
		float timer = 0;
		// Both calls use the int overload, which excludes the upper bound, so s is 200..399 and t
		// is 5..7 seconds.
		float s = Random.Range (200, 400);
		float speed = 0;
		int t = Random.Range (5, 8);
		while (timer <= t) {
			yield return 1;
			timer += Time.deltaTime;
			speed = ac.Evaluate (timer / t) * s;
			for (int i = 0; i < imgBonus.Length; i++) {
				imgBonus [i].rectTransform.Translate (Vector3.left * Time.deltaTime * speed);
			}
			for (int i = 0; i < imgBonus.Length; i++) {
				// An item past minx is placed one item-0 width right of its predecessor, or right
				// of the last item for index 0, so the strip loops; this relies on equal widths.
				if (imgBonus [i].rectTransform.localPosition.x <= minx) {
					if (i == 0) {
						imgBonus [0].rectTransform.localPosition = new Vector3 (imgBonus [imgBonus.Length - 1].rectTransform.localPosition.x + imgBonus [0].rectTransform.sizeDelta.x, imgBonus [0].rectTransform.localPosition.y, imgBonus [0].rectTransform.localPosition.z);
					} else {
						imgBonus [i].rectTransform.localPosition = new Vector3 (imgBonus [i - 1].rectTransform.localPosition.x + imgBonus [0].rectTransform.sizeDelta.x, imgBonus [i - 1].rectTransform.localPosition.y, imgBonus [i - 1].rectTransform.localPosition.z);
					}
				}
			}
		}
		CheckX ();
	}

	void CheckX ()
	{
		int minIndex = 0;
		for (int i = 0; i < imgBonus.Length; i++) {
			if (Vector3.Distance (check.transform.position, imgBonus [i].transform.position) < Vector3.Distance (check.transform.position, imgBonus [minIndex].transform.position)) {
				minIndex = i;
			}
		}
		GetAward (minIndex);
	}

	IEnumerator StartBounsRotate ()
	{
		float timer = 0;
		// The int overload gives s 1200..1599 degrees per second at curve value 1 and t 8..11
		// seconds. Example: with s 1400 and t 10, at timer 5 the wheel turns ac.Evaluate(0.5)*1400
		// degrees per second.
		float s = Random.Range (1200, 1600);
		float speed = 0;
		int t = Random.Range (8, 12);
		while (timer <= t) {
			yield return 1;
			timer += Time.deltaTime;
			speed = ac.Evaluate (timer / t) * s;
			// The whole wheel turns by rotating the parent of the first prize image.
			imgBonus [0].transform.parent.transform.Rotate (Vector3.forward, speed * Time.deltaTime);
		}
		CheckAngle ();
	}

	void CheckAngle ()
	{
		int angleIndex = 0;
		for (int i = 0; i < imgBonus.Length; i++) {
			// Picks the prize whose direction from the pointer makes the smallest angle with the
			// pointer's up axis; strict < keeps the lower index on a tie.
			if (Vector3.Angle (check.transform.up, imgBonus [i].transform.position - check.transform.position) < Vector3.Angle (check.transform.up, imgBonus [angleIndex].transform.position - check.transform.position)) {
				angleIndex = i;
			}
		}
		GetAward (angleIndex);
	}

	IEnumerator AwardAnimation (RectTransform rct, int id)
	{
		// Reparents the prize under the pointer and moves it there in the first 0.5 s while
		// scaling it by ac2 over 2 s. It then returns it within 0.5 s and restores its parent and
		// the buttons.
		Transform parentTemp = rct.transform.parent;
		rct.transform.parent = check.transform;
		rct.SetAsLastSibling ();
		Vector3 oldPos = rct.position;
		Vector3 tempPos = check.transform.position;
		Vector3 tempScale = Vector3.one;
		float timer = 0;
		while (timer <= 2) {
			yield return 1;
			timer += Time.deltaTime;
			if (timer < 0.5f) {
				rct.position = Vector3.Lerp (oldPos, tempPos, timer * 2);
			}
			tempScale.x = ac2.Evaluate (timer / 2) * 2;
			tempScale.y = ac2.Evaluate (timer / 2) * 2;
			rct.localScale = tempScale;
		}
		timer = 0;
		yield return 1.5f;
		while (timer <= 0.5f) {
			yield return 1;
			timer += Time.deltaTime;
			rct.position = Vector3.Lerp (tempPos, oldPos, timer * 2);
			rct.localScale = Vector3.Lerp (rct.localScale, Vector3.one, timer * 2);
		}
		isStart = false;
		rct.transform.parent = parentTemp;
		for (int i = 0; i < btnActives.Length; i++) {
			btnActives [i].interactable = true;
		}
	}

	void GetAward (int awardId)
	{
		// Clears the spin state and re-enables the buttons before paying out.
		isStart = false;
		for (int i = 0; i < btnActives.Length; i++) {
			btnActives [i].interactable = true;
		}
		// Each prize image needs a child named "Image"; its sprite is shown in the award window.
		Sprite giftImg = imgBonus [awardId].transform.FindChild ("Image").GetComponent<Image> ().sprite;
		string s = string.Empty;
		// Indices 0-2 give coins, 3, 4 and 7 give tickets, and 5 and 6 give nos; any other index
		// pays nothing and shows an empty label.
		switch (awardId) {
		case 0:
			PlayerManager.Instance.AddCoins (1500);
			s = "X1500";
			break;
		case 1:
			PlayerManager.Instance.AddCoins (3000);
			s = "X3000";
			break;
		case 2:
			PlayerManager.Instance.AddCoins (6000);
			s = "X6000";
			break;
		case 3:
			PlayerManager.Instance.AddTickets (20);
			s = "X20";
			break;
		case 4:
			PlayerManager.Instance.AddTickets (50);
			s = "X50";
			break;
		case 5:
			PlayerManager.Instance.AddNos (3);
			s = "X3";
			break;
		case 6:
			PlayerManager.Instance.AddNos (8);
			s = "X8";
			break;
		case 7:
			PlayerManager.Instance.AddTickets (5);
			s = "X5";
			break;

		}
		SoundManager.Instance.PlayAudio ("lucky");
		MessageWindow.Instance.ShowGiftOrAward (giftImg, s);
		// The counters animate only while the car view is open.
		if (PanelBase<CarsView>.Instance.UIGameObject.activeSelf) {
			PanelBase<CarsView>.Instance.UpdateCoinsWithAni (1f);
			PanelBase<CarsView>.Instance.UpdateNosWithAni (1f);
			PanelBase<CarsView>.Instance.UpdateTicWithAni (1f);
		}
		if (PlayerManager.Instance.Tickets < 10) {
			btnFreeChance.GetComponent<GiftAni> ().enabled = true;
		}
	}
}
