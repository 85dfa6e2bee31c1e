/*
 * A share-and-quit window with a more-games section that ShowPanel hides and ShowPanelAndMore
 * shows. Awake, after base.Awake, wires each of its five buttons through RegisterBtn, and the two
 * game buttons pass 1 or 2 to one shared handler.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Share and quit window; from the menu's more button it also lists other games.
/// </summary>
public class ShareView : PanelBase<ShareView>
{
    public Button btnShare;
    public Button btnQuit;
    public Button btnClose;

    /// <summary>
    /// The more-games part.
    /// </summary>
    public GameObject more;
    public Button btnGame1;
    public Button btnGame2;

    public override void Awake()
    {
        base.Awake();
        RegisterBtn(btnShare, GameManager.ShareOther);
        RegisterBtn(btnQuit, Application.Quit);
        RegisterBtn(btnClose, OnBtnCloseClick);
        RegisterBtn(btnGame1, OnBtnGameClick, 1);
        RegisterBtn(btnGame2, OnBtnGameClick, 2);
    }

    public void ShowPanel()
    {
        UIGameObject.SetActive(true);
        more.SetActive(false);
    }

    public void ShowPanelAndMore()
    {
        UIGameObject.SetActive(true);
        more.SetActive(true);
    }

    private void OnBtnCloseClick()
    {
        SoundManager.Instance.PlayAudio("click");
        Hide();
    }

    private void OnBtnGameClick(int i)
    {
        // Any number but 1 selects the second package name. The download call happens only inside
        // the callback handed to GameManager.MoreGame, so that method decides whether and when it
        // runs.
        string pName = i == 1 ? "com.example.cardriving" : "com.example.trafficdrift";
        GameManager.MoreGame(() => { GameManager.OpenDownload(pName); });
    }
}
