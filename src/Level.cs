/*
 * Awake finds START/Font_GO and places a copy of GamePlay.Instance.prefabsGo under it at triple
 * scale, then tags it. It also overwrites aiSpawnPoint with the eight children StartPoint/0 to 7.
 * Start then attaches a MapMarker to that object and hides it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level : MonoBehaviour {

	public int startLap; // 开始圈数
	public int startRank; // 开始名次

	public Transform[] aiSpawnPoint;
	public Transform playerSpawnPoint;

	public GameObject Go;

	public bool isForward = true; // 正反向
	public int showEndPos; // 显示倒计时
	public int currentRankWayPoint; // 名次判定坐标

	public GameObject fireStartPos;

	[HideInInspector]
	public GameObject currentLAP;

	void Awake () {
		aiSpawnPoint = new Transform[8];
		Go = transform.FindChild ("START/Font_GO").gameObject;
		GameObject preGo = Instantiate (GamePlay.Instance.prefabsGo, Go.transform);
		preGo.transform.localPosition = Vector3.zero;
		preGo.transform.localScale = Vector3.one * 3;
		preGo.transform.localEulerAngles = Vector3.zero;
		currentLAP = preGo;
		Go.tag = "StartPos";
		for (int i = 0; i < aiSpawnPoint.Length; i++) {
			aiSpawnPoint [i] = transform.FindChild ("StartPoint/" + i);
		}
	}

	void Start () {
		Go.AddComponent<MapMarker>();
		Go.SetActive(false);
	}
}
