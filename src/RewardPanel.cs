using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers the race's prize again for a video. It appears after waitTime; the video's reward
/// (GameInterfaceImp) adds the prize and closes it; the free button's offer then holds again.
/// </summary>
public class RewardPanel : MonoBehaviour
{
    public float waitTime;
    public GameObject content;
    public Button btnDouble;
    public Button btnClose;
    AdGetType offer;

    void Awake()
    {
        offer = GameMgr.gt;
        content.SetActive(false);
        btnDouble.onClick.AddListener(() => {
            SoundManager.Instance.PlayAudio("click");
            GameMgr.gt = AdGetType.DoubleReward;
            GameManager.GetFreeCoint();
        });
        btnClose.onClick.AddListener(() => {
            Destroy(gameObject);
            SoundManager.Instance.PlayAudio("click");
        });
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(waitTime);
        content.SetActive(true);
    }

    void OnDestroy()
    {
        GameMgr.gt = offer;
    }
}
