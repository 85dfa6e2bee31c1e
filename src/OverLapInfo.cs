/*
 * Shows one lap's results. Show expects a LapdateArgs; for example, lap 2 gives the label "Lap2".
 */
using UnityEngine;
using UnityEngine.UI;

public class OverLapInfo : MonoBehaviour
{
	public Text lap, time, useNosAndCrash;

	public void Show (object obj)
	{
		var vc = obj as LapdateArgs;
		lap.text = "Lap" + vc.lap;
		time.text = Help.FormatSeconds (vc.time);
		useNosAndCrash.text = string.Format ("N2O used {0},Crash {1}", vc.useNosNum, vc.crashNum);
	}
}
