/*
 * A rate prompt whose buttons both destroy the panel; Rate then calls GameManager.RateGame, and
 * cancel plays the confirm sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatePanel : MonoBehaviour
{

	public Button btnRate;
	public Button btnCanel;

	void Awake ()
	{
		btnCanel.onClick.AddListener (() => {
			Destroy (this.gameObject);
			SoundManager.Instance.PlayAudio ("confirm");
		});
		btnRate.onClick.AddListener (() => {
			Destroy (this.gameObject);
			GameManager.RateGame ();
		});
	}
}
