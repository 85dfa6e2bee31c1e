/*
 * Drives the game's menu, garage, sign-in, bonus wheel, share, promotion, rate and message panels
 * by tapping UI objects by path and advancing simulated time, then checks which objects are
 * active, the texts shown, the player's currencies and the console output. Each test begins with
 * TestRun.Start. Some tests pass a folder from TestRun.NewData, so the saved values one start
 * writes are read by the next start on the same folder. Signed writes a sign-in state into that
 * folder before a start, so a claim can be tested as if an earlier one was made on another day.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GarageTests
{
    /// <summary>
    /// Root paths of the panels under the canvas; a test appends a child name to reach a button or
    /// a text. Transform.Find compares names exactly, so the wheel's UiGameObject must keep the
    /// same case as the object in the scene, unlike the other roots' UIGameObject.
    /// </summary>
    const string Menu = "Canvas/MenuView/UIGameObject/";
    const string Cars = "Canvas/CarsView/UIGameObject/";
    const string Wheel = "Canvas/Bonus/UiGameObject/";
    const string Share = "Canvas/ShareView/UIGameObject/";

    /// <summary>Stores the sign-in count and last claim time as an earlier run would have left them.</summary>
    static void Signed(string data, int num, DateTime last)
    {
        // Setting the path first makes PlayerPrefs drop its cached values, because its getter
        // reloads whenever persistentDataPath changes. Each SetInt then writes PlayerPrefs.json in
        // this folder at once, so the values are on disk before the next TestRun.Start.
        Application.persistentDataPath = data;
        PlayerPrefs.SetInt("SIGNNUM", num);
        PlayerPrefs.SetInt("Year_STR", last.Year);
        PlayerPrefs.SetInt("Month_STR", last.Month);
        PlayerPrefs.SetInt("Day_STR", last.Day);
        PlayerPrefs.SetInt("Hour_STR", last.Hour);
        PlayerPrefs.SetInt("Minute_STR", last.Minute);
        PlayerPrefs.SetInt("Second_STR", last.Second);
    }

    /// <summary>
    /// Taps Play, then waits a tenth of a second; the first test shows that the garage needs this
    /// wait to appear once the interstitial ad has opened.
    /// </summary>
    static void OpenGarage()
    {
        TestRun.Tap(Menu + "btnPlay");
        TestRun.Wait(0.1f);
    }

    [Fact]
    public void PlayShowsGarageAfterInterstitialWithCurrenciesAndCar()
    {
        TestRun.Start();
        // Right after the tap the garage is still hidden; it is expected only after the wait, once
        // the ad-opened handler has logged.
        Assert.True(EngineHost.Tap(Menu + "btnPlay"));
        Assert.False(TestRun.Active(Cars));
        TestRun.Wait(0.1f);
        Assert.Contains("HandleOnAdOpened", TestRun.Output.ToString());
        Assert.False(TestRun.Active(Menu));
        Assert.Equal(PlayerManager.Instance.Coins.ToString(), TestRun.Text(Cars + "txtCoins"));
        Assert.Equal(PlayerManager.Instance.Tickets.ToString(), TestRun.Text(Cars + "txtTickets"));
        Assert.Equal(PlayerManager.Instance.Nos.ToString(), TestRun.Text(Cars + "txtNos"));
        Assert.Equal("Car0", TestRun.Text(Cars + "txtCarName"));

        // Adds 1000 coins and starts the counting animation. Half a second later the shown value
        // must lie strictly between the old and new totals: from 500 coins, now 1500, it must read
        // 501 to 1499. After another 0.6 seconds it must equal the total.
        PlayerManager.Instance.AddCoins(1000);
        CarsView.Instance.UpdateCoinsWithAni(1);
        TestRun.Wait(0.5f);
        int shown = int.Parse(TestRun.Text(Cars + "txtCoins"));
        Assert.InRange(shown, PlayerManager.Instance.Coins - 999, PlayerManager.Instance.Coins - 1);
        TestRun.Wait(0.6f);
        Assert.Equal(PlayerManager.Instance.Coins.ToString(), TestRun.Text(Cars + "txtCoins"));
        TestRun.NoException();
    }

    [Fact]
    public void PlayWithNoAdLoadedOpensGarageAtOnce()
    {
        TestRun.Start();
        // NoFill is set before Game.Start runs. With that setting the garage must be active
        // straight after the tap, with no Wait call.
        GoogleMobileAds.Api.MobileAds.NoFill = true;
        Game.Start();
        Assert.True(EngineHost.Tap(Menu + "btnPlay"));
        Assert.True(TestRun.Active(Cars));
    }

    [Fact]
    public void MenuButtonsOpenSharePanelAndAddresses()
    {
        TestRun.Start();
        TestRun.Tap(Menu + "btnMore");
        Assert.True(TestRun.Active(Share + "more"));
        TestRun.Tap(Share + "btnClose");
        Assert.False(TestRun.Active(Share));

        // Exit logs its marker; after the wait the share panel must be shown without its more
        // section.
        TestRun.Tap(Menu + "btnExit");
        TestRun.Wait(0.1f);
        Assert.Contains("Lc++ExitGame", TestRun.Output.ToString());
        Assert.True(TestRun.Active(Share));
        Assert.False(TestRun.Active(Share + "more"));

        // Each of these three taps must print an OpenURL line. The output is checked once, after
        // all three.
        TestRun.Tap(Menu + "btnOpenWeb");
        TestRun.Tap(Menu + "btnGame1");
        TestRun.Tap(Menu + "btnGame2");
        string output = TestRun.Output.ToString();
        Assert.Contains("OpenURL: https://studio.example/", output);
        Assert.Contains("OpenURL: market://details?id=com.example.cardriving", output);
        Assert.Contains("OpenURL: market://details?id=com.example.trafficdrift", output);
    }

    [Fact]
    public void ReturnRoutesPickThePanelTheGarageOpensOn()
    {
        TestRun.Start();
        // For each of these four return targets, loading the Garage scene and waiting a tenth of a
        // second must open the cars panel with the menu hidden.
        foreach (BackPanel bp in new[] { BackPanel.Cars, BackPanel.CarUP, BackPanel.Gift, BackPanel.NextCar })
        {
            GameMgr.bp = bp;
            SceneManager.LoadScene("Garage");
            TestRun.Wait(0.1f);
            Assert.True(TestRun.Active(Cars));
            Assert.False(TestRun.Active(Menu));
        }
        // After the loop both the name shown and the current car must be car 1.
        Assert.Equal("Car1", TestRun.Text(Cars + "txtCarName"));
        Assert.Equal(CarManager.Instance.cars[1], CarManager.Instance.currentCar);

        // With Map as the return target, episode 1 unlocked and its first map current, the scene
        // opens the map view on that episode instead, with menu and garage hidden. This case waits
        // a full second, and the game state must be MENU.
        GameMgr.bp = BackPanel.Map;
        MapManager.Instance.UnLockedEpisode(1);
        MapManager.Instance.currentMap = MapManager.Instance.Episodes[1].maps[0];
        SceneManager.LoadScene("Garage");
        TestRun.Wait(1);
        Assert.True(TestRun.Active("Canvas/MapView/UIGameObject"));
        Assert.Equal(MapManager.Instance.Episodes[1].episode_name, PanelBase<MapView>.Instance.txtEpisodeName.text);
        Assert.False(TestRun.Active(Menu));
        Assert.False(TestRun.Active(Cars));
        Assert.Equal(GameStateLc.MENU, GameLc.gameState);
        TestRun.NoException();
    }

    [Fact]
    public void GarageButtonsOpenSignMapAndWheel()
    {
        TestRun.Start();
        OpenGarage();
        TestRun.Tap(Cars + "btnShowSign");
        Assert.True(TestRun.Active("Canvas/Sign/btnSign"));
        TestRun.Tap("Canvas/Sign/btnClose");
        Assert.False(TestRun.Active("Canvas/Sign"));

        TestRun.Tap(Cars + "btnMap");
        Assert.True(TestRun.Active("Canvas/MapView/UIGameObject"));
        Assert.False(TestRun.Active(Cars));
        TestRun.Tap("Canvas/MapView/UIGameObject/btnBack");
        Assert.True(TestRun.Active(Cars));

        // The wheel hides the garage's bottom bar while it is open, and closing the wheel shows
        // the bar again.
        TestRun.Tap(Cars + "btnBonus");
        Assert.True(TestRun.Active(Wheel));
        Assert.False(TestRun.Active(Cars + "bottom"));
        TestRun.Tap(Wheel + "btnClose");
        Assert.True(TestRun.Active(Cars + "bottom"));
        TestRun.NoException();
    }

    [Fact]
    public void SignInGrantsOncePerCalendarDay()
    {
        // A fresh data folder holds no earlier claim, so the first sign-in of this test can be
        // claimed.
        string data = TestRun.NewData();
        TestRun.Start(data);
        OpenGarage();
        int nos = PlayerManager.Instance.Nos;
        TestRun.Tap(Cars + "btnShowSign");
        TestRun.Tap("Canvas/Sign/btnSign");
        // The first claim gives 5 N2O, updates the garage text, shows the toast and closes the
        // sign panel.
        Assert.Equal(nos + 5, PlayerManager.Instance.Nos);
        Assert.Equal((nos + 5).ToString(), TestRun.Text(Cars + "txtNos"));
        Assert.Equal("+ 5 N2O", TestRun.Text("Canvas/MessageWindow/tusi/txtMessageTuSi"));
        Assert.False(TestRun.Active("Canvas/Sign"));

        // Restarting on the same folder on the same day leaves the claim button hidden and locked1
        // shown.
        TestRun.Start(data);
        OpenGarage();
        TestRun.Tap(Cars + "btnShowSign");
        Assert.False(TestRun.Active("Canvas/Sign/btnSign"));
        Assert.True(TestRun.Active("Canvas/Sign/locked1"));

        // Backdating the last claim by a day with a count of 1 makes the second claim available.
        // It gives 6000 coins and raises SIGNNUM from 1 to 2.
        Signed(data, 1, DateTime.Now.AddDays(-1));
        TestRun.Start(data);
        OpenGarage();
        int coins = PlayerManager.Instance.Coins;
        TestRun.Tap(Cars + "btnShowSign");
        Assert.False(TestRun.Active("Canvas/Sign/locked1"));
        TestRun.Tap("Canvas/Sign/btnSign");
        Assert.Equal(coins + 6000, PlayerManager.Instance.Coins);
        Assert.Equal(2, PlayerPrefs.GetInt("SIGNNUM"));
        TestRun.NoException();
    }

    [Fact]
    public void SeventhClaimUnlocksCarSixAndHidesSignButton()
    {
        string data = TestRun.NewData();
        // A count of 6 with the last claim yesterday makes the next claim the seventh, which must
        // unlock car index 6.
        Signed(data, 6, DateTime.Now.AddDays(-1));
        TestRun.Start(data);
        OpenGarage();
        Assert.True(CarManager.Instance.cars[6].Locked);
        TestRun.Tap(Cars + "btnShowSign");
        TestRun.Tap("Canvas/Sign/btnSign");
        Assert.False(CarManager.Instance.cars[6].Locked);
        Assert.Equal("Vortex Unlocked", TestRun.Text("Canvas/MessageWindow/tusi/txtMessageTuSi"));

        // With a count of 7, the garage must no longer show the sign button at all.
        Signed(data, 7, DateTime.Now.AddDays(-1));
        TestRun.Start(data);
        OpenGarage();
        Assert.False(TestRun.Active(Cars + "btnShowSign"));
        TestRun.NoException();
    }

    [Fact]
    public void SpinCostsTenDiamondsAndGrantsThePrizeUnderThePointer()
    {
        // Prize labels in the order of Bonus.Instance.imgBonus: the label at index i is the one
        // expected when image i is the winner.
        string[] prizes = { "X1500", "X3000", "X6000", "X20", "X50", "X3", "X8", "X5" };
        TestRun.Start();
        OpenGarage();
        TestRun.Tap(Cars + "btnBonus");
        TestRun.Wait(0.3f);
        int tickets = PlayerManager.Instance.Tickets;
        // The second tap comes while the wheel is already spinning and must not charge again, so
        // only 10 diamonds go.
        TestRun.Tap(Wheel + "btnStart");
        TestRun.Tap(Wheel + "btnStart");
        Assert.Equal(tickets - 10, PlayerManager.Instance.Tickets);
        Assert.Equal((tickets - 10).ToString(), TestRun.Text(Cars + "txtTickets"));
        Assert.True(Bonus.Instance.isStart);

        // After 12 seconds the spin must have ended. The winner is taken as the image with the
        // largest world y, the one highest on screen, and its label must be the one the prize
        // window shows.
        TestRun.Wait(12);
        Assert.False(Bonus.Instance.isStart);
        int top = Array.IndexOf(Bonus.Instance.imgBonus, Bonus.Instance.imgBonus.OrderByDescending(i => i.transform.position.y).First());
        Assert.Equal(prizes[top], TestRun.Text("Canvas/MessageWindow/Props/giftnum"));
        // After 1.1 seconds the garage's three counters must match the player's totals, whichever
        // prize was won.
        TestRun.Wait(1.1f);
        Assert.Equal(PlayerManager.Instance.Coins.ToString(), TestRun.Text(Cars + "txtCoins"));
        Assert.Equal(PlayerManager.Instance.Tickets.ToString(), TestRun.Text(Cars + "txtTickets"));
        Assert.Equal(PlayerManager.Instance.Nos.ToString(), TestRun.Text(Cars + "txtNos"));
        TestRun.Tap("Canvas/MessageWindow/Props/btnClose");
        Assert.False(TestRun.Active("Canvas/MessageWindow"));
        TestRun.NoException();
    }

    [Fact]
    public void UnaffordableSpinWarnsAndFreeChanceVideoStartsASpin()
    {
        TestRun.Start();
        OpenGarage();
        // Leaves 5 diamonds, as the later assertions expect; from 30 it would take 25.
        PlayerManager.Instance.GetTickets(PlayerManager.Instance.Tickets - 5);
        TestRun.Tap(Cars + "btnBonus");
        TestRun.Wait(0.3f);
        GameObject free = EngineHost.Find(Wheel + "btnFreeChance");
        // While a spin can't be paid for, the free-chance button's GiftAni is enabled, and its
        // local scale must change within a tenth of a second.
        Assert.True(free.GetComponent<GiftAni>().enabled);
        Vector3 scale = free.transform.localScale;
        TestRun.Wait(0.1f);
        Assert.NotEqual(scale, free.transform.localScale);

        // With 5 diamonds against a cost of 10, the tap only warns: the diamonds stay at 5 and no
        // spin starts.
        TestRun.Tap(Wheel + "btnStart");
        Assert.Equal("NOT Enough Diamond", TestRun.Text("Canvas/MessageWindow/tusi/txtMessageTuSi"));
        Assert.Equal(5, PlayerManager.Instance.Tickets);
        Assert.False(Bonus.Instance.isStart);

        // Tapping the free-chance button must set the ad type to FreeBonus and start a spin within
        // a tenth of a second, without taking any diamonds.
        TestRun.Tap(Wheel + "btnFreeChance");
        TestRun.Wait(0.1f);
        Assert.Equal(AdGetType.FreeBonus, GameMgr.gt);
        Assert.Equal("Got 1 Free Chance", TestRun.Text("Canvas/MessageWindow/tusi/txtMessageTuSi"));
        Assert.True(Bonus.Instance.isStart);
        Assert.Equal(5, PlayerManager.Instance.Tickets);
        TestRun.NoException();
    }

    [Fact]
    public void SharePanelSharesQuitsAndOpensMoreGames()
    {
        TestRun.Start();
        TestRun.Tap(Menu + "btnMore");
        TestRun.Tap(Share + "btnShare");
        Assert.Contains("Share: https://play.google.com/store/apps/details?id=" + GameLc.packageName, TestRun.Output.ToString());
        TestRun.Tap(Share + "more/btnGame2");
        // The more-games tap logs its marker at once, but its OpenURL line is checked only after
        // the wait.
        Assert.Contains("Lc++MoreGame", TestRun.Output.ToString());
        TestRun.Wait(0.1f);
        Assert.Contains("OpenURL: market://details?id=com.example.trafficdrift", TestRun.Output.ToString());
        TestRun.Tap(Share + "btnQuit");
        // In the stub, Application.Quit only sets this flag.
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void PromotionShowsAtMostThreeTimesPerRun()
    {
        TestRun.Start();
        // The packages that the third game button may open, indexed by
        // PopularizeView.Instance.index.
        string[] packages = { "com.racing.car.driving.city.obdelin", "com.racing.city.traffic.drift.car.obdelin", "com.racing.moto.fever.obdelin" };
        // Three show-and-close rounds are allowed; a fourth ShowPanel in the same run must leave
        // the panel hidden.
        for (int i = 0; i < 3; i++)
        {
            PopularizeView.Instance.ShowPanel();
            Assert.True(TestRun.Active("Canvas/PopularizeView/UIGameObject"));
            TestRun.Tap("Canvas/PopularizeView/UIGameObject/btnGame3");
            Assert.Contains("OpenURL: market://details?id=" + packages[PopularizeView.Instance.index], TestRun.Output.ToString());
            TestRun.Tap("Canvas/PopularizeView/UIGameObject/btnClose");
            Assert.False(TestRun.Active("Canvas/PopularizeView/UIGameObject"));
        }
        PopularizeView.Instance.ShowPanel();
        Assert.False(TestRun.Active("Canvas/PopularizeView/UIGameObject"));
    }

    [Fact]
    public void RatePanelRatesOrCancelsAndGoes()
    {
        TestRun.Start();
        // Builds a rate panel under the canvas. Both the rate and the cancel button must destroy
        // it, and rate first opens the store page for the game's package.
        Scenes.Make<RatePanel>(EngineHost.Find("Canvas"), "Rate", true);
        TestRun.Tap("Canvas/Rate/btnRate");
        Assert.Contains("OpenURL: market://details?id=" + GameLc.packageName, TestRun.Output.ToString());
        Assert.Null(EngineHost.Find("Canvas/Rate"));
        Scenes.Make<RatePanel>(EngineHost.Find("Canvas"), "Rate", true);
        TestRun.Tap("Canvas/Rate/btnCanel");
        Assert.Null(EngineHost.Find("Canvas/Rate"));
    }

    [Fact]
    public void PromptRunsItsActionOnBuyAndToastGoesAway()
    {
        TestRun.Start();
        int bought = 0;
        MessageWindow.Instance.ShowMessageTangKuang("Insufficient Coins, want to buy?", () => bought++);
        Assert.Equal("Insufficient Coins, want to buy?", TestRun.Text("Canvas/MessageWindow/tanchang/txtMessageTanKuang"));
        TestRun.Tap("Canvas/MessageWindow/tanchang/btnBuy");
        Assert.Equal(1, bought);
        Assert.False(TestRun.Active("Canvas/MessageWindow"));
        // Cancel closes the window without running the action, so the count stays at 1.
        MessageWindow.Instance.ShowMessageTangKuang("Again?", () => bought++);
        TestRun.Tap("Canvas/MessageWindow/tanchang/btnCanel");
        Assert.Equal(1, bought);
        Assert.False(TestRun.Active("Canvas/MessageWindow"));

        // A toast hides the prompt part. It is still shown after 2.5 seconds, and by 2.8 seconds
        // the whole message window is hidden.
        MessageWindow.Instance.ShowMessageTusi("hello");
        Assert.False(TestRun.Active("Canvas/MessageWindow/tanchang"));
        TestRun.Wait(2.5f);
        Assert.True(TestRun.Active("Canvas/MessageWindow/tusi"));
        TestRun.Wait(0.3f);
        Assert.False(TestRun.Active("Canvas/MessageWindow"));
    }
}
