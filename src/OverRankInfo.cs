/*
 * Fills one row of the race results from an OverRankInfoArgs and tints the text yellow for the
 * player's row. sp is indexed by the integer value of cl, so it needs a sprite for each value
 * used.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverRankInfo : MonoBehaviour
{
	public Image img;
	public Text rank;
	public Text playername, carname, time;
	public Image carrate;
	public Sprite[] sp;

	public void Show (object obj)
	{
		var vc = obj as OverRankInfoArgs;
		if (vc.isPlayer) {
			rank.color = Color.yellow;	
			playername.color = Color.yellow;	
			carname.color = Color.yellow;	
			time.color = Color.yellow;	
		}
		carrate.sprite = sp [(int)vc.cl];
		rank.text = vc.rank.ToString ();
		playername.text = vc.racername;
		carname.text = vc.carname;
		time.text = vc.time;
	}
}
