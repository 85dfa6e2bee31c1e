using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The race HUD: time, speed, rank, lap, nos and fuel, the pointer to the car ahead and the
/// wrong-way warning.
/// </summary>
public class GameInfoView : PanelBase<GameInfoView>
{
    public Text txtNos;
    public Text txtLap;
    public Text txtAllLap;
    public Text txtRank;
    public Text txtAllRank;
    public Text txtMinute;
    public Text txtSecond;
    public Text txtMilliSecond;
    public Text txtCurrentSpeed;
    public Text txtLimitTime;
    public Image imgFuel;
    public Image imgNostime;
    /// <summary>
    /// 名次框
    /// </summary>
    public GameObject rank;
    /// <summary>
    /// 逆行提示
    /// </summary>
    public GameObject nixing;
    public UIFollowTarget uifollowTarget;
    public FullAAni FullAAni;

    public override void Awake()
    {
        base.Awake();
        nixing.SetActive(false);
        txtLimitTime.gameObject.SetActive(false);
        UIGameObject.SetActive(false);
    }

    public void Show(int lap, int cars, int laps)
    {
        txtLap.text = lap.ToString();
        txtAllLap.text = "/" + laps;
        txtAllRank.text = "/" + cars;
        txtMinute.text = "00:";
        txtSecond.text = "00:";
        txtMilliSecond.text = "00";
        txtCurrentSpeed.text = "000";
    }

    public void ShowLimitTime(float t)
    {
        txtLimitTime.gameObject.SetActive(true);
        txtLimitTime.text = Help.FormatSeconds(t);
    }

    /// <summary>
    /// A race against the clock has no use for the rank.
    /// </summary>
    public void DestroySomeThing()
    {
        Destroy(rank);
    }

    public void ShowNiXing()
    {
        nixing.SetActive(true);
    }

    public void HideNiXing()
    {
        nixing.SetActive(false);
    }

    public void ShowRankChange(int rank)
    {
        UIAnimation.Instance.TransfromScale(txtRank.rectTransform, Vector3.one * 2f, Vector3.one, 0.3f);
    }
}
