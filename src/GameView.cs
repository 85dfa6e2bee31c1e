using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The race buttons: fuel (small boost), nos (big boost) and pause.
/// </summary>
public class GameView : PanelBase<GameView>
{
    public Button btnFull;
    public Button btnNos;
    public Button btnPause;

    /// <summary>
    /// 油满时的闪光
    /// </summary>
    public GameObject colorAAni;

    public override void Awake()
    {
        base.Awake();
        RegisterBtn(btnFull, OnBtnFullClick);
        RegisterBtn(btnNos, OnBtnNosClick);
        RegisterBtn(btnPause, OnBtnPauseClick);
    }

    private void OnBtnFullClick()
    {
        GameMgr.Instance.gameControll.UseFullInGame();
    }

    private void OnBtnNosClick()
    {
        GameMgr.Instance.gameControll.UseFullInGame(true);
    }

    private void OnBtnPauseClick()
    {
        SoundManager.Instance.PlayAudio("click");
        PanelBase<PauseView>.Instance.ShowPanel();
    }

    public void ShowPanel()
    {
        UIGameObject.SetActive(true);
    }

    /// <summary>
    /// Hidden until the race starts; the nos bar is full and glows when there is nos to use.
    /// </summary>
    public void InitInGameScene()
    {
        UIGameObject.SetActive(false);
        bool hasNos = PlayerManager.Instance.Nos > 0;
        PanelBase<GameInfoView>.Instance.imgNostime.fillAmount = hasNos ? 1 : 0;
        PanelBase<GameInfoView>.Instance.FullAAni.StartShow(hasNos);
    }

    public void ShowOrHideColorAAni(bool show)
    {
        colorAAni.SetActive(show);
    }
}
