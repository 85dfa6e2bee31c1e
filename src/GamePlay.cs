using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the race of a level scene: makes the mode's GameControll, sets the race up, counts down
/// and then drives the control each frame until the race is over.
/// </summary>
public class GamePlay : MonoBehaviour
{
    public static GamePlay Instance;

    public Level currentLevel;
    public RankWaypointsContainer rankWay;
    public RCC_AIWaypointsContainer[] points;
    public Cubemap cm;

    public GameObject prefabsGo;
    public GameObject prefabsLAP2;
    public GameObject prefabsLAP3;
    public GameObject prefabsFINISH;

    void Awake()
    {
        Instance = this;
    }

    IEnumerator Start()
    {
        GameControll gc = GameControll.CreateControl(SceneManager.GetActiveScene().name == "Guide", MapManager.Instance.currentMap.gameMode);
        GameMgr.Instance.gameControll = gc;
        gc.GameStart(points, currentLevel.aiSpawnPoint);
        for (int i = 0; i < gc.cars.Count; i++)
        {
            gc.cars[i].gameObject.AddComponent<MapMarker>();
        }
        gc.InitPlayer();
        gc.LoadMaps();
        // The countdown starts once the scene has run a few frames, so TimeWJ measures real frames.
        yield return new WaitForSeconds(0.5f);
        PanelBase<PauseView>.Instance.pauseAni.Show(Racing);
    }

    void Racing()
    {
        currentLevel.Go.SetActive(true);
        GameMgr.Instance.gameControll.GameRacing();
        GameMgr.Instance.gameControll.start = true;
    }

    void Update()
    {
        GameControll gc = GameMgr.Instance.gameControll;
        if (!gc.start)
            return;
        // The lap time, which each lap record takes and then clears.
        gc.time += Time.deltaTime;
        gc.CalculateAndUpdateTime();
        gc.PlayerUseFull();
        gc.AiNos();
    }

    /// <summary>
    /// Ranks are worked out from the first frame, so the HUD has the grid's rank at the start.
    /// </summary>
    void LateUpdate()
    {
        GameMgr.Instance.gameControll.LateUpdate();
    }

    /// <summary>
    /// Puts a banner (LAP2, LAP3, FINISH) on the start line in place of the one shown there.
    /// </summary>
    public void CrateobjInGO(GameObject prefab)
    {
        Destroy(currentLevel.currentLAP);
        GameObject go = Instantiate(prefab, currentLevel.Go.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one * 3;
        go.transform.localEulerAngles = Vector3.zero;
        currentLevel.currentLAP = go;
    }
}
