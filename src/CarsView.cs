/*
 * Fills the garage panel from PlayerManager and CarManager and routes its three buttons. Awake,
 * after the base panel setup, registers the handlers, and each handler plays the click sound
 * first. ShowPanel turns the UI on and refreshes each counter and the car name. The Update methods
 * set a counter at once, while the WithAni variants hand the text and target value to UIAnimation
 * to count over the given time.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Garage panel: the player's coins, diamonds and nos and the current car, with the sign-in,
/// map and prize-wheel buttons.
/// </summary>
public class CarsView : PanelBase<CarsView>
{
    /// <summary>
    /// Opens the sign-in panel.
    /// </summary>
    public Button btnShowSign;

    /// <summary>
    /// Opens the map.
    /// </summary>
    public Button btnMap;

    /// <summary>
    /// Opens the prize wheel.
    /// </summary>
    public Button btnBonus;

    public Text txtCoins;
    public Text txtTickets;
    public Text txtNos;
    public Text txtCarName;

    public override void Awake()
    {
        base.Awake();
        RegisterBtn(btnShowSign, OnBtnShowSignClick);
        RegisterBtn(btnMap, OnBtnMapClick);
        RegisterBtn(btnBonus, OnBtnBonusClick);
    }

    public void ShowPanel()
    {
        UIGameObject.SetActive(true);
        UpdateCoins();
        UpdateTickets();
        UpdateNos();
        txtCarName.text = CarManager.Instance.currentCar.carname;
    }

    private void OnBtnShowSignClick()
    {
        SoundManager.Instance.PlayAudio("click");
        // The sign is reached through the menu panel, whose sign field Scenes sets to the Sign it
        // builds.
        PanelBase<MenuView>.Instance.sign.ShowSign();
    }

    private void OnBtnMapClick()
    {
        SoundManager.Instance.PlayAudio("click");
        // The garage UI is hidden before the map opens, so the two panels never show together; the
        // sign and the wheel open over it instead.
        UIGameObject.SetActive(false);
        PanelBase<MapView>.Instance.ShowPanel();
    }

    private void OnBtnBonusClick()
    {
        SoundManager.Instance.PlayAudio("click");
        Bonus.Instance.Show();
    }

    public void UpdateCoins()
    {
        txtCoins.text = PlayerManager.Instance.Coins.ToString();
    }

    public void UpdateTickets()
    {
        txtTickets.text = PlayerManager.Instance.Tickets.ToString();
    }

    public void UpdateNos()
    {
        txtNos.text = PlayerManager.Instance.Nos.ToString();
    }

    public void UpdateCoinsWithAni(float time)
    {
        UIAnimation.Instance.TransfromNumber(txtCoins, PlayerManager.Instance.Coins, time);
    }

    public void UpdateTicWithAni(float time)
    {
        UIAnimation.Instance.TransfromNumber(txtTickets, PlayerManager.Instance.Tickets, time);
    }

    public void UpdateNosWithAni(float time)
    {
        UIAnimation.Instance.TransfromNumber(txtNos, PlayerManager.Instance.Nos, time);
    }
}
