/*
 * Fills one level-select tile from Init's arguments and passes a click on to the given callback
 * with the tile's index. A locked tile gets the locked background and a disabled button. An
 * unlocked tile shows its stars and best time only when the level has been played.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MapSelelct : MonoBehaviour, IClick
{
	public Action<int> Click;
	public int index;
	public Image BG;
	public Image mapSprite;
	public Image[] stars;
	public Text levelName;
	public Text sceneName;
	public Text txtBestTime;
	public Sprite brightStar;
	public Sprite darkStar;
	public Sprite unlockedSp;
	public Sprite lockedSp;
	public GameObject Locked;
	public GameObject UnLocked;
	public Button btnClick;

	public void Init (int index, bool locked, bool played, string levelname, Sprite map, string modename, int starNum, string bestTime, Action<int> action)
	{
		// Stars are reset to dark first, so after a played Init only the first starNum are bright.
		for (int i = 0; i < stars.Length; i++) {
			stars [i].sprite = darkStar;
		}
		this.Click = action;
		this.index = index;
		this.mapSprite.sprite = map;
		this.sceneName.text = modename;
		this.levelName.text = levelname;
		txtBestTime.transform.parent.gameObject.SetActive (played);
		if (locked) {
			btnClick.interactable = false;
			UnLocked.SetActive (false);
			Locked.gameObject.SetActive (true);
			BG.sprite = lockedSp;
		} else {
			BG.sprite = unlockedSp;
			btnClick.interactable = true;
			Locked.gameObject.SetActive (false);
			UnLocked.SetActive (true);
			for (int i = 0; i < stars.Length; i++) {
				stars [i].gameObject.SetActive (false);
			}
			if (played) {
				for (int i = 0; i < stars.Length; i++) {
					stars [i].gameObject.SetActive (true);					
				}
				// starNum must not exceed stars.Length; for example, 2 with three stars lights
				// stars 0 and 1.
				for (int i = 0; i < starNum; i++) {
					stars [i].sprite = brightStar;
				}
				txtBestTime.text = bestTime;
			} else {
				txtBestTime.transform.parent.gameObject.SetActive (false);
			}
		}
	}

	public void OnClick ()
	{
		if (Click != null) {
			Click (index);
		}
	}
}
