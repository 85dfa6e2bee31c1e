/*
 * Plays races to their results screen and checks what that screen shows and pays, then checks the
 * full-screen ad paths. Each test starts a fresh game on a new data folder through TestRun.Start,
 * so coins begin at 5000 and per-player flags are clear. Races run through Drive, or Race, which
 * loads a map and also waits out the results animation. The ad tests switch the MobileAds NoFill
 * and NoEvents flags, which TestRun.Start resets, to choose between an ad that opens late, one
 * that never reports, and one that never loads.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// What follows a race, and the ads, through the example's builders. A race is run to its finish
/// by steering the player's car towards its next rank waypoint.
/// </summary>
public class ResultsAdsTests
{
    /// <summary>
    /// Path prefix of the results panel. Every results assertion below appends a child path to it.
    /// </summary>
    const string Over = "Canvas/OverView/UIGameObject/";

    /// <summary>Waits out the 3-2-1 and drives to the finish line, with every nos when asked.</summary>
    static GameControll Drive(bool nos, float brake = 0)
    {
        // Skips the start countdown, so steering input is only set once the cars can move.
        TestRun.Wait(4.5f);
        GameControll g = GameMgr.Instance.gameControll;
        // A positive brake becomes a negative Vertical axis, so 0.6 gives -0.6. The tests use this
        // to make a run slower or to lose.
        Input.axes["Vertical"] = -brake;
        // The 300-second cap stops the loop if the car never finishes, so a stuck race fails an
        // assertion instead of hanging.
        while (!g.over && Time.time < 300)
        {
            // Puts the next rank waypoint in the player car's own space, so x is its sideways
            // offset. A waypoint 5 units to the right gives 0.5 steer, and one 10 or more units
            // away gives full lock.
            Vector3 next = g.playerCarControll.transform.InverseTransformPoint(g.playerAICarControll.nextRankWayTrans.position);
            Input.axes["Horizontal"] = Mathf.Clamp(next.x / 10f, -1f, 1f);
            // Taps nos only while no boost is running and some nos is left, so a race with nos on
            // can use up the whole stock.
            if (nos && !g.useFull && PlayerManager.Instance.Nos > 0)
            {
                EngineHost.Tap("Canvas/GameView/UIGameObject/btnNos");
            }
            EngineHost.RunFrame();
        }
        // Clears both axes so the input does not carry into the results screen or the next race.
        Input.axes["Horizontal"] = Input.axes["Vertical"] = 0;
        return g;
    }

    static GameControll Finish(bool nos, float brake = 0)
    {
        GameControll g = Drive(nos, brake);
        // Five seconds after the finish, the results banner has given way to the result rows, as
        // the first test shows.
        TestRun.Wait(5);
        return g;
    }

    /// <summary>Shows the map's Load, as its level row does, races, and waits for the results.</summary>
    static GameControll Race(int map, bool nos = true, float brake = 0)
    {
        // Load is what starts the race, so Finish can begin with the countdown wait.
        TestRun.Load(map);
        return Finish(nos, brake);
    }

    [Fact]
    public void WinShowsBannerThenRowsTimesStarsAndCreditsFirstPassAndStarPrizes()
    {
        TestRun.Start();
        TestRun.Tap("Canvas/MenuView/UIGameObject/btnPlay");
        TestRun.Wait(0.5f);
        TestRun.Tap("Canvas/CarsView/UIGameObject/btnMap");
        TestRun.Wait(1);
        TestRun.Tap("Canvas/MapView/UIGameObject/btnEpisode0");
        TestRun.Wait(1);
        // The first level row of episode 0 is map 0. Drive is called directly here so the banner
        // can be checked straight after the finish.
        TestRun.Tap("Canvas/MapView/UIGameObject/imgLevelCotiner/levelContainer/selectMap(Clone)/btnClick");
        GameControll g = Drive(true);
        OverView over = PanelBase<OverView>.Instance;
        // Right after a win, the settle animation shows sprite 0 and the move animation shows
        // sprite 2. A loss shows sprite 1 instead.
        Assert.Same(over.successorfail[0], over.settleAni.img.sprite);
        Assert.Same(over.successorfail[2], over.moveAni.img.sprite);
        Assert.True(TestRun.Active(Over + "imgWinOrLose"));
        TestRun.Wait(0.4f);
        Assert.Equal("upgrade", SoundManager.Instance.btnAudioSource.clip.name);
        TestRun.Wait(5);

        // After the further five seconds, the banner is gone and the rank, lap and prize rows are
        // shown.
        Assert.False(TestRun.Active(Over + "imgWinOrLose"));
        OverRankInfo[] rows = over.CarsInfoOverPos.GetComponentsInChildren<OverRankInfo>();
        Assert.Equal(new[] { "1", "2", "3", "4" }, rows.Select(r => r.rank.text));
        // Only the first row, the player's winning row, is in yellow.
        Assert.Equal(Color.yellow, rows[0].playername.color);
        Assert.NotEqual(Color.yellow, rows[1].playername.color);
        string time = Help.FormatSeconds(g.alltime);
        Assert.Equal(time, rows[0].time.text);
        Assert.Equal(new[] { "Lap1", "Lap2" }, over.overLapInfoPos.GetComponentsInChildren<OverLapInfo>().Select(l => l.lap.text));
        Assert.Equal("Total   " + time, TestRun.Text(Over + "txtToatl"));
        Assert.Equal(time, TestRun.Text(Over + "txtBestTime"));
        Assert.All(over.stars, s => Assert.True(s.gameObject.activeSelf));
        // On a first pass, the first-pass prize of 1000 and the star prize of 1200 are paid. The
        // record row stays hidden, and the total of 2200 is added to the starting 5000.
        Assert.Equal("1000", TestRun.Text(Over + "txtFirstPassPrizeRow/txtFirstPassPrize"));
        Assert.Equal("1200", TestRun.Text(Over + "txtStarPrizeRow/txtStarPrize"));
        Assert.False(TestRun.Active(Over + "txtRecondPrizeRow"));
        Assert.Equal("2200", TestRun.Text(Over + "txtAllRecondRow/txtAllRecond"));
        Assert.Equal(5000 + 2200, PlayerManager.Instance.Coins);
        TestRun.NoException();
    }

    [Fact]
    public void FirstThreeStarsAskForRatingThenRewardPanelAppearsAfterItsWaitAndCloses()
    {
        TestRun.Start();
        // The first three-star win shows the rating panel in place of the reward panel.
        Race(1);
        Assert.False(TestRun.Active(Over + "imgSettlement/Reward(Clone)"));
        TestRun.Tap(Over + "imgSettlement/Rate(Clone)/btnRate");
        // Rating opens the store page for the game's package, which is seen through the printed
        // output.
        Assert.Contains("market://details?id=" + GameLc.packageName, TestRun.Output.ToString());
        TestRun.Wait(0.1f);
        Assert.Null(EngineHost.Find(Over + "imgSettlement/Rate(Clone)"));

        TestRun.Tap(Over + "btnRunAgain");
        // Once the rating panel has been used, it does not come back. A later win shows the reward
        // panel, whose content stays hidden for about two more seconds.
        Drive(true);
        TestRun.Wait(2.5f);
        Assert.Null(EngineHost.Find(Over + "imgSettlement/Rate(Clone)"));
        Assert.True(TestRun.Active(Over + "imgSettlement/Reward(Clone)"));
        Assert.False(TestRun.Active(Over + "imgSettlement/Reward(Clone)/content"));
        TestRun.Wait(2);
        Assert.True(TestRun.Active(Over + "imgSettlement/Reward(Clone)/content"));
        TestRun.Tap(Over + "imgSettlement/Reward(Clone)/content/btnClose");
        Assert.Null(EngineHost.Find(Over + "imgSettlement/Reward(Clone)"));
        TestRun.NoException();
    }

    [Fact]
    public void MoreThanFiveNosInARaceAskForRatingOnce()
    {
        TestRun.Start();
        // Marking the first three stars as done keeps that rating prompt out of the way. The five
        // extra nos let the race use more than five.
        PlayerManager.Instance.Frist_three_star = true;
        PlayerManager.Instance.AddNos(5);
        GameControll g = Race(2);
        Assert.True(g.lapdates.Sum(l => l.useNosNum) > 5);
        Assert.True(TestRun.Active(Over + "imgSettlement/Rate(Clone)"));
        // The rating panel shown here is the one for nos use, and it records its own flag.
        Assert.True(PlayerManager.Instance.Frist_used_nos);
        TestRun.NoException();
    }

    [Fact]
    public void FreeButtonVideoGrantsThreeThousandCoinsOrThreeNos()
    {
        TestRun.Start();
        Race(1);
        int coins = PlayerManager.Instance.Coins, nos = PlayerManager.Instance.Nos;
        string offer = TestRun.Text(Over + "btnGetFreeCoins/txt");
        TestRun.Tap(Over + "btnGetFreeCoins");
        TestRun.Wait(0.5f);
        // Which offer the free button shows is not fixed, so the test reads its label and checks
        // the matching grant.
        if (offer == "FREE COINS")
        {
            Assert.Equal(coins + 3000, PlayerManager.Instance.Coins);
            Assert.Equal("Got 3000 Coins.", MessageWindow.Instance.txtMessageTuSi.text);
        }
        else
        {
            Assert.Equal("FREE NOS", offer);
            Assert.Equal(nos + 3, PlayerManager.Instance.Nos);
            Assert.Equal("Got 3 Nos.", MessageWindow.Instance.txtMessageTuSi.text);
        }
        TestRun.NoException();
    }

    [Fact]
    public void DoubleRewardVideoAddsThePrizeAgainAndClosesThePanel()
    {
        TestRun.Start();
        // With the rating prompt already done, the three-star win shows the reward panel with its
        // double button.
        PlayerManager.Instance.Frist_three_star = true;
        Race(1);
        Assert.Equal(5000 + 2200, PlayerManager.Instance.Coins);
        Assert.True(EngineHost.Tap(Over + "imgSettlement/Reward(Clone)/content/btnDouble"));
        // The tap records the ad purpose in GameMgr.gt before the video result pays out.
        Assert.Equal(AdGetType.DoubleReward, GameMgr.gt);
        TestRun.Wait(0.5f);
        // Doubling pays the 2200 prize once more, so coins go from 7200 to 9400, and the message
        // shows 4400.
        Assert.Equal(5000 + 2 * 2200, PlayerManager.Instance.Coins);
        Assert.Equal("Got 4400 Coins.", MessageWindow.Instance.txtMessageTuSi.text);
        Assert.Null(EngineHost.Find(Over + "imgSettlement/Reward(Clone)"));
        bool coins = TestRun.Text(Over + "btnGetFreeCoins/txt") == "FREE COINS";
        TestRun.Tap(Over + "btnGetFreeCoins");
        TestRun.Wait(0.5f);
        // The free button still works after doubling. It only changes coins when it offered coins,
        // because a nos offer pays nos.
        Assert.Equal(5000 + 2 * 2200 + (coins ? 3000 : 0), PlayerManager.Instance.Coins);
        TestRun.NoException();
    }

    [Fact]
    public void ContinueAfterPassedExamOpensItsEpisodeOnTheMap()
    {
        TestRun.Start();
        // Map 9 is an exam, and car 2 is the one this test wins it with. The exam screen offers
        // only Continue.
        CarManager.Instance.currentCar = CarManager.Instance.cars[2];
        Race(9);
        Assert.Equal("You've passed the Exam and unlocked the Episode", MessageWindow.Instance.txtMessageTuSi.text);
        Assert.False(TestRun.Active(Over + "btnRunAgain"));
        TestRun.Tap(Over + "btnContinue");
        TestRun.Wait(1);
        // Continue after a passed exam goes back to the map on the newly unlocked episode 1.
        Assert.Equal(BackPanel.Map, GameMgr.bp);
        Assert.False(MapManager.Instance.Episodes[1].EpisodeLocked);
        Assert.True(TestRun.Active("Canvas/MapView/UIGameObject"));
        Assert.Equal("Desert", PanelBase<MapView>.Instance.txtEpisodeName.text);
        TestRun.NoException();
    }

    [Fact]
    public void RunAgainRacesTheSameMapAndARecordPaysOnlyWhenFaster()
    {
        TestRun.Start();
        // A first run held back by brake 0.6 sets a slow best time, so the next full-throttle run
        // can beat it.
        GameControll first = Race(1, false, 0.6f);
        int coins = PlayerManager.Instance.Coins;

        TestRun.Tap(Over + "btnRunAgain");
        // Run again keeps the current map, so the second race is on map 1 again.
        Assert.Same(MapManager.Instance.mapList[1], MapManager.Instance.currentMap);
        GameControll faster = Finish(false);
        Assert.NotSame(first, faster);
        Assert.Equal("Pass", TestRun.Text(Over + "txtFirstPass"));
        Assert.False(TestRun.Active(Over + "txtFirstPassPrizeRow"));
        Assert.True(TestRun.Active(Over + "txtRecord"));
        // Beating the best time pays the 300 record prize. The best-time label still shows the old
        // time, and the gain is printed in green.
        Assert.Equal("300", TestRun.Text(Over + "txtRecondPrizeRow/txtRecondPrize"));
        Assert.Equal(Help.FormatSeconds(first.alltime), TestRun.Text(Over + "txtBestTime"));
        Assert.Equal("<color=green>" + Help.FormatSeconds(first.alltime - faster.alltime) + "</color>", TestRun.Text(Over + "txttime"));
        // A repeat pass pays the star prize of 1200 again, but no first-pass prize, plus the 300
        // record.
        Assert.Equal(coins + 1200 + 300, PlayerManager.Instance.Coins);

        TestRun.Tap(Over + "btnRunAgain");
        GameControll slower = Finish(false, 0.6f);
        Assert.False(TestRun.Active(Over + "txtRecord"));
        Assert.False(TestRun.Active(Over + "txtRecondPrizeRow"));
        // A slower run pays no record and prints the loss in red. The stored best time stays the
        // faster run's.
        Assert.Equal("<color=red>" + Help.FormatSeconds(slower.alltime - faster.alltime) + "</color>", TestRun.Text(Over + "txttime"));
        Assert.Equal(coins + 1500 + 1200, PlayerManager.Instance.Coins);
        Assert.Equal(faster.alltime, MapManager.Instance.mapList[1].BestTime);
        TestRun.NoException();
    }

    [Fact]
    public void LossShowsFailBannerAndOffersRunAgainAndContinueWithoutPrize()
    {
        TestRun.Start();
        // Map 0 is raced with brake and no nos, and that run finishes fourth.
        TestRun.Load(0);
        Drive(false, 0.6f);
        OverView over = PanelBase<OverView>.Instance;
        Assert.Same(over.successorfail[1], over.settleAni.img.sprite);
        TestRun.Wait(0.4f);
        Assert.Equal("fail", SoundManager.Instance.btnAudioSource.clip.name);
        TestRun.Wait(5);
        Assert.Equal("4", TestRun.Text(Over + "txtRank"));
        Assert.Equal("Fail", TestRun.Text(Over + "txtFirstPass"));
        Assert.False(TestRun.Active(Over + "txtBestTime"));
        // A loss shows no best time, no prize and no free button, and it pays nothing. The map's
        // best time stays at 0.
        Assert.False(TestRun.Active(Over + "Prize"));
        Assert.False(TestRun.Active(Over + "btnGetFreeCoins"));
        Assert.Null(EngineHost.Find(Over + "imgSettlement/Reward(Clone)"));
        Assert.True(TestRun.Active(Over + "btnRunAgain"));
        Assert.True(TestRun.Active(Over + "btnContinue"));
        Assert.Equal(5000, PlayerManager.Instance.Coins);
        Assert.Equal(0, MapManager.Instance.mapList[0].BestTime);
        TestRun.NoException();
    }

    [Fact]
    public void ExamLossOffersNoRunAgainAndContinueLeavesEpisodeLocked()
    {
        TestRun.Start();
        // Without nos the exam is lost. Continue then returns to the map with episode 1 still
        // locked.
        Race(9, false);
        Assert.Equal("Fail", TestRun.Text(Over + "txtFirstPass"));
        Assert.False(TestRun.Active(Over + "btnRunAgain"));
        TestRun.Tap(Over + "btnContinue");
        TestRun.Wait(1);
        Assert.True(MapManager.Instance.Episodes[1].EpisodeLocked);
        Assert.True(TestRun.Active("Canvas/MapView/UIGameObject"));
        TestRun.NoException();
    }

    [Fact]
    public void FullAdRunsTheActionOnceWhenItOpensAfterTheCallReturns()
    {
        TestRun.Start();
        // With ads on, the Play tap only opens the cars view one frame later, because the ad's
        // callback runs after the call returns.
        Assert.True(EngineHost.Tap("Canvas/MenuView/UIGameObject/btnPlay"));
        Assert.False(TestRun.Active("Canvas/CarsView/UIGameObject"));
        EngineHost.RunFrame();
        Assert.True(TestRun.Active("Canvas/CarsView/UIGameObject"));

        int runs = 0;
        // The action is not run inside ShowFullAds. It runs once on the next frame and not again.
        AdsManager.ShowFullAds(() => runs++);
        Assert.Equal(0, runs);
        EngineHost.RunFrame();
        Assert.Equal(1, runs);
        TestRun.Wait(3);
        Assert.Equal(1, runs);
    }

    [Fact]
    public void FullAdThatNeverOpensRunsTheActionOnceAfterTwoSeconds()
    {
        TestRun.Start();
        // With NoEvents the ad never reports back, so the action waits for a timeout. It has not
        // run at 1.5 seconds, has run by 2.5, and runs only once.
        MobileAds.NoEvents = true;
        int runs = 0;
        AdsManager.ShowFullAds(() => runs++);
        TestRun.Wait(1.5f);
        Assert.Equal(0, runs);
        TestRun.Wait(1);
        Assert.Equal(1, runs);
        TestRun.Wait(3);
        Assert.Equal(1, runs);
        Assert.Contains("CheckTimeOut OnEventTrg", TestRun.Output.ToString());
    }

    [Fact]
    public void FullAdWithNothingLoadedLetsTheCallerGoOnAtOnce()
    {
        TestRun.Start();
        MobileAds.NoFill = true;
        // The game is started again after NoFill is set, so no interstitial is loaded. ShowFullAds
        // then runs the action inside the call, and no ad event is printed.
        Game.Start();
        Assert.True(EngineHost.Tap("Canvas/MenuView/UIGameObject/btnPlay"));
        Assert.True(TestRun.Active("Canvas/CarsView/UIGameObject"));
        int runs = 0;
        AdsManager.ShowFullAds(() => runs++);
        Assert.Equal(1, runs);
        TestRun.Wait(3);
        Assert.Equal(1, runs);
        Assert.DoesNotContain("OnEventTrg", TestRun.Output.ToString());
    }

    [Fact]
    public void RemovedAdsSkipTheAdAtEveryGameMoment()
    {
        TestRun.Start();
        // This first start keeps ads on, so the share view needs a frame. The second start removes
        // ads, and the same tap shows it at once.
        Assert.True(EngineHost.Tap("Canvas/MenuView/UIGameObject/btnExit"));
        Assert.False(TestRun.Active("Canvas/ShareView/UIGameObject"));
        EngineHost.RunFrame();
        Assert.True(TestRun.Active("Canvas/ShareView/UIGameObject"));

        TestRun.Start();
        PlayerManager.Instance.RemoveAds = true;
        Assert.True(EngineHost.Tap("Canvas/MenuView/UIGameObject/btnExit"));
        Assert.True(TestRun.Active("Canvas/ShareView/UIGameObject"));
        TestRun.Load(0);
        Drive(true);
        TestRun.Wait(2);
        Assert.True(TestRun.Active(Over + "imgSettlement"));
        Assert.DoesNotContain("OnEventTrg", TestRun.Output.ToString());
        // No ad was shown during the menu or the race, so the loaded interstitial is still unused.
        Assert.True(((AdmobAds)AdmobAdsI.admobAds).CheckInterstitialLoaded());
        TestRun.NoException();
    }
}
