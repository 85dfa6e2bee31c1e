using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop panel. Every good of the config is made from goodPrefab and placed by GoodMono under
/// parents[page] (goods pages: 0 coins, 1 diamonds, 2 nos, 3 gifts). The shop's tabs, as
/// ShowShopPanel and the tab buttons number them, are 0 diamonds, 1 gifts, 2 coins, 3 nos.
/// </summary>
public class ShopView : PanelBase<ShopView>
{
    private static readonly int[] tabPages = { 1, 3, 0, 2 };

    public Button btnClose;

    /// <summary>
    /// Tab buttons, in tab order.
    /// </summary>
    public Button[] btnPages;
    public Transform[] parents;
    public GoodMono goodPrefab;

    public Text txtCoins;
    public Text txtDiamonds;
    public Text txtNos;

    public Sprite coin;
    public Sprite diamond;
    public Sprite nos;
    public Sprite[] coins;
    public Sprite[] diamonds;
    public Sprite[] noss;
    public Sprite[] gifts;

    public List<GoodMono> gms = new List<GoodMono>();

    public override void Awake()
    {
        base.Awake();
        RegisterBtn(btnClose, OnBtnCloseClick);
        for (int i = 0; i < btnPages.Length; i++)
        {
            RegisterBtn(btnPages[i], ShowPage, i);
        }
    }

    void Start()
    {
        for (int i = 0; i < GameDataGet.Instance.GoodNum; i++)
        {
            Instantiate(goodPrefab).Init(i, parents);
        }
    }

    public void ShowShopPanel(int page)
    {
        UIGameObject.SetActive(true);
        UpdateTopText();
        ShowPage(page);
    }

    private void ShowPage(int page)
    {
        for (int i = 0; i < parents.Length; i++)
        {
            parents[i].gameObject.SetActive(i == tabPages[page]);
        }
    }

    /// <summary>
    /// Pays price in diamonds and runs action; short of diamonds, offers the diamond tab.
    /// </summary>
    public void ShopDiaTranCoin(int price, Action action)
    {
        if (PlayerManager.Instance.GetTickets(price))
        {
            action();
        }
        else
        {
            SoundManager.Instance.PlayAudio("wrong");
            MessageWindow.Instance.ShowMessageTangKuang("Insufficient Diamond, want to buy?", () => { ShowPage(0); });
        }
    }

    public void UpdateTopText()
    {
        txtCoins.text = PlayerManager.Instance.Coins.ToString();
        txtDiamonds.text = PlayerManager.Instance.Tickets.ToString();
        txtNos.text = PlayerManager.Instance.Nos.ToString();
    }

    public void UpdateTopTextWithAni(float time)
    {
        UIAnimation.Instance.TransfromNumber(txtCoins, PlayerManager.Instance.Coins, time);
        UIAnimation.Instance.TransfromNumber(txtDiamonds, PlayerManager.Instance.Tickets, time);
        UIAnimation.Instance.TransfromNumber(txtNos, PlayerManager.Instance.Nos, time);
    }

    /// <summary>
    /// The counters of the panels below are refreshed on the way out.
    /// </summary>
    private void OnBtnCloseClick()
    {
        SoundManager.Instance.PlayAudio("click");
        Hide();
        PanelBase<CarsView>.Instance.UpdateCoins();
        PanelBase<CarsView>.Instance.UpdateTickets();
        PanelBase<CarsView>.Instance.UpdateNos();
        PanelBase<MapView>.Instance.UpdateTopText();
    }
}
