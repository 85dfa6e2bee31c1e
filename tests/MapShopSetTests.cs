/*
 * Drives the garage menus by tapping scene paths through TestRun and EngineHost, advancing time
 * with Wait, and reading texts, active flags and the PlayerManager, MapManager and SetManager
 * singletons. Most tests reach the map through OpenMap, which starts a run and taps Play and then
 * Map. Tests that take a NewData string start twice on the same save, to show that progress,
 * purchases and settings are read back. The map tests cover episode rows, level rows and locked
 * exams. The shop tests cover pages, diamond goods and billed goods, and the last tests cover
 * settings and sound volume.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class MapShopSetTests
{
    const string Map = "Canvas/MapView/UIGameObject/";
    const string Shop = "Canvas/ShopView/UIGameObject/";
    const string Set = "Canvas/SetView/UIGameObject/";
    /// <summary>
    /// Every level row is cloned under the same name, and the first test shows that tapping this
    /// path starts mapList[0].
    /// </summary>
    const string Row = Map + "imgLevelCotiner/levelContainer/selectMap(Clone)/btnClick";

    static MapView View => PanelBase<MapView>.Instance;

    /// <summary>
    /// Each Wait(1) gives the view change a second before the next tap or read.
    /// </summary>
    static void OpenMap(string data = null)
    {
        TestRun.Start(data);
        TestRun.Tap("Canvas/MenuView/UIGameObject/btnPlay");
        TestRun.Wait(1);
        TestRun.Tap("Canvas/CarsView/UIGameObject/btnMap");
        TestRun.Wait(1);
    }

    /// <summary>
    /// Reads the MapSelelct of the i-th row in the map view's list, which holds the rows of the
    /// episode last opened.
    /// </summary>
    static MapSelelct RowOf(int i) => View.mapList[i].GetComponent<MapSelelct>();

    /// <summary>
    /// Counts only the page's direct children whose own activeSelf is set, so goods hidden by the
    /// shop drop out of the count.
    /// </summary>
    static int ActiveGoods(int page) => PanelBase<ShopView>.Instance.parents[page].Cast<Transform>().Count(t => t.gameObject.activeSelf);

    [Fact]
    public void MapShowsEpisodesAndALevelRowStartsItsLevel()
    {
        OpenMap();
        // On a default save, episode 0 starts unlocked and episode 1 starts locked.
        Assert.Equal("City", TestRun.Text(Map + "txtEpisodeName0"));
        Assert.Equal("Desert", TestRun.Text(Map + "txtEpisodeName1"));
        Assert.False(TestRun.Active(Map + "imgEpisodeLocked0"));
        Assert.True(TestRun.Active(Map + "imgEpisodeLocked1"));

        TestRun.Tap(Map + "btnEpisode0");
        TestRun.Wait(1);
        Assert.Equal("City", TestRun.Text(Map + "imgLevelCotiner/txtEpisodeName"));
        // Each row label is the episode name followed by the level's 1-based number in that
        // episode.
        Assert.Equal(new[] { "City 1", "City 2", "City 3", "City 4" }, View.mapList.Select(r => r.GetComponent<MapSelelct>().levelName.text));
        TestRun.Tap(Row);
        TestRun.Wait(1);
        Assert.Same(MapManager.Instance.mapList[0], MapManager.Instance.currentMap);
        Assert.Equal("0", SceneManager.GetActiveScene().name);
        TestRun.NoException();
    }

    [Fact]
    public void LockedRowCannotBeTappedAndPlayedRowShowsStarsAndBestTime()
    {
        TestRun.Start();
        // The progress is written before the menus open, so the rows are built from it.
        MapManager.Instance.mapList[0].StarNum = 2;
        MapManager.Instance.mapList[0].BestTime = 62.5f;
        MapManager.Instance.mapList[1].Locked = false;
        TestRun.Tap("Canvas/MenuView/UIGameObject/btnPlay");
        TestRun.Wait(1);
        TestRun.Tap("Canvas/CarsView/UIGameObject/btnMap");
        TestRun.Tap(Map + "btnEpisode0");
        TestRun.Wait(1);

        MapSelelct played = RowOf(0);
        // A best time of 62.5 s shows as minutes, seconds and hundredths: 01:02:50.
        Assert.Equal("01:02:50", played.txtBestTime.text);
        // With StarNum 2, the first two star images are bright and the third is dark.
        Assert.Equal(new[] { played.brightStar, played.brightStar, played.darkStar }, played.stars.Select(s => s.sprite));
        Assert.True(played.txtBestTime.transform.parent.gameObject.activeSelf);
        // The current-map marker is parented under row 0.
        Assert.Same(View.mapList[0].transform, View.imgCurrentMap.transform.parent);
        Assert.False(RowOf(2).btnClick.interactable);
        Assert.True(RowOf(2).Locked.activeSelf);
        // The row is renamed so a unique path reaches it; Tap returning false shows that the
        // non-interactable button takes no tap.
        View.mapList[2].name = "locked";
        Assert.False(EngineHost.Tap(Map + "imgLevelCotiner/levelContainer/locked/btnClick"));
    }

    [Fact]
    public void LockedEpisodeOpensItsExamWhichChargesAndStartsTheExamMap()
    {
        OpenMap();
        TestRun.Tap(Map + "btnEpisode1");
        TestRun.Wait(0.5f);
        Assert.True(TestRun.Active(Map + "imgExam"));
        Assert.Equal("Desert", TestRun.Text(Map + "imgExam/txtExamName"));
        Assert.Equal("Desert Exam", TestRun.Text(Map + "imgExam/txtLevelName"));
        Assert.Equal("Finish first\nThree stars open the episode", TestRun.Text(Map + "imgExam/txtExemDes"));
        Assert.Equal("30", TestRun.Text(Map + "imgExam/txtPrize"));

        PlayerManager.Instance.AddTickets(10);
        TestRun.Tap(Map + "imgExam/btnExam");
        TestRun.Wait(1);
        Assert.Equal(0, PlayerManager.Instance.Tickets);
        Assert.Same(MapManager.Instance.Episodes[1].ExamMap, MapManager.Instance.currentMap);
        Assert.Equal("1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TooFewDiamondsForAnExamOrAGoodOfferTheDiamondPage()
    {
        OpenMap();
        // Locking episode 0 makes its button open an exam as well, so both price types get tried.
        MapManager.Instance.Episodes[0].EpisodeLocked = true;
        PlayerManager.Instance.GetCoins(1);
        // Episode 0's exam is refused for coins and episode 1's for diamonds; each refusal's Buy
        // opens the shop page for that currency.
        foreach (var (episode, what, page) in new[] { (0, "Coins", "page0"), (1, "Diamond", "page1") })
        {
            TestRun.Tap(Map + "btnEpisode" + episode);
            TestRun.Tap(Map + "imgExam/btnExam");
            Assert.Equal("Insufficient " + what + ", want to buy?", TestRun.Text("Canvas/MessageWindow/tanchang/txtMessageTanKuang"));
            TestRun.Tap("Canvas/MessageWindow/tanchang/btnBuy");
            Assert.True(TestRun.Active(Shop + page));
            TestRun.Tap(Shop + "btnClose");
        }
        // Refused exams spend nothing and load no scene, so the run stays in Garage.
        Assert.Equal((4999, 20), (PlayerManager.Instance.Coins, PlayerManager.Instance.Tickets));
        Assert.Equal("Garage", SceneManager.GetActiveScene().name);

        TestRun.Tap(Map + "btnGetCoins");
        // The first coin-page good costs the 20 diamonds and gives 10000 coins (see
        // ShopPageShowsItsGoods...), so a second tap finds no diamonds left.
        TestRun.Tap(Shop + "page0/good(Clone)/btnClick");
        int coins = PlayerManager.Instance.Coins;
        TestRun.Tap(Shop + "page0/good(Clone)/btnClick");
        Assert.Equal(coins, PlayerManager.Instance.Coins);
        // After the wait, the refusal's Buy switches the open shop to the diamond page and hides
        // the coin page.
        TestRun.Wait(3);
        TestRun.Tap("Canvas/MessageWindow/tanchang/btnBuy");
        Assert.True(TestRun.Active(Shop + "page1"));
        Assert.False(TestRun.Active(Shop + "page0"));
    }

    [Fact]
    public void MapTopButtonsOpenShopPagesSettingsVideoReportsAndBack()
    {
        OpenMap();
        foreach (var (button, page) in new[] { ("btnGetDiamond", "page1"), ("btnGetCoins", "page0"), ("btnGetNos", "page2") })
        {
            TestRun.Tap(Map + button);
            Assert.True(TestRun.Active(Shop + page));
            // Each top button leaves exactly one of the four shop pages active.
            Assert.Equal(1, Enumerable.Range(0, 4).Count(i => TestRun.Active(Shop + "page" + i)));
            TestRun.Tap(Shop + "btnClose");
        }
        TestRun.Tap(Map + "btnSet");
        Assert.True(TestRun.Active(Set));
        TestRun.Tap(Set + "btnClose");

        int coins = PlayerManager.Instance.Coins;
        // The free-coins button adds 3000 coins after a second, and the map's coin label follows.
        TestRun.Tap(Map + "btnGetFree");
        TestRun.Wait(1);
        Assert.Equal(coins + 3000, PlayerManager.Instance.Coins);
        Assert.Equal((coins + 3000).ToString(), TestRun.Text(Map + "txtPlayerCoins"));
        // The rank and level buttons write report lines to TestRun.Output; the expected lines take
        // in the StarNum set here.
        MapManager.Instance.mapList[1].StarNum = 1;
        TestRun.Tap(Map + "btnRank");
        TestRun.Tap(Map + "btnLevel");
        Assert.Contains("Leaderboard 1: 2", TestRun.Output.ToString());
        Assert.Contains("Achievements: 2 0 3000 0 0", TestRun.Output.ToString());

        // Back hides the map view and returns to the cars view.
        TestRun.Tap(Map + "btnBack");
        Assert.False(TestRun.Active(Map));
        Assert.True(TestRun.Active("Canvas/CarsView/UIGameObject"));
    }

    [Fact]
    public void EpisodesFollowTheConfigAndOpenInOrderAcrossAnEpisodeEnd()
    {
        string data = TestRun.NewData();
        TestRun.Start(data);
        MapManager mm = MapManager.Instance;
        Episode city = mm.Episodes[0], desert = mm.Episodes[1];
        Assert.Equal(2, mm.Episodes.Length);
        Assert.Equal("Desert", desert.episode_name);
        // Desert has five maps, with its exam as the last map.
        Assert.True(desert.ExamMap.isexam && desert.ExamMap == desert.maps.Last() && desert.maps.Count == 5);
        // The exam test shows that this price type, with price 30, is charged in diamonds.
        Assert.Equal((false, 30), (desert.exam_price_type, desert.exam_price));
        Assert.True(desert.EpisodeLocked);
        // Starting from city map 0, each call unlocks the next city map and makes it current,
        // through maps 1, 2 and 3.
        for (int i = 1; i < 4; i++)
        {
            mm.UnLockedNextEpisodeOrNextMap();
            Assert.Same(city.maps[i], mm.currentMap);
            Assert.False(city.maps[i].Locked);
        }
        Assert.Equal(3, city.currentMapIndexIn);
        Assert.True(desert.maps[0].Locked);
        // Past the last city map, the call unlocks the desert episode and moves to its first map;
        // the city's currentMapIndexIn stays at 3.
        mm.UnLockedNextEpisodeOrNextMap();
        Assert.False(desert.EpisodeLocked);
        Assert.Same(desert.maps[0], mm.currentMap);
        Assert.Equal(1, mm.GetCurrentMapInEpisode());
        Assert.Equal(3, city.currentMapIndexIn);
        city.maps[2].StarNum = 3;
        desert.maps[0].StarNum = 1;

        // Restarting on the same save reads back the unlocked episode and the current map;
        // PassMaxLevel and OneMapThreeStar are counted from the restored progress, including the
        // stars set above.
        TestRun.Start(data);
        mm = MapManager.Instance;
        Assert.False(mm.Episodes[1].EpisodeLocked);
        Assert.Same(mm.Episodes[1].maps[0], mm.currentMap);
        Assert.Equal(6, mm.PassMaxLevel());
        Assert.Equal(3, mm.OneMapThreeStar());
        // Desert maps[3] is the last map before the exam, and no episode follows desert, so the
        // call leaves currentMap where it is.
        mm.currentMap = mm.Episodes[1].maps[3];
        mm.UnLockedNextEpisodeOrNextMap();
        Assert.Same(mm.Episodes[1].maps[3], mm.currentMap);
        // Finishing the exam of a locked episode unlocks the episode and moves to its first map.
        mm.Episodes[1].EpisodeLocked = true;
        mm.currentMap = mm.Episodes[1].ExamMap;
        mm.UnLockedNextEpisodeOrNextMap();
        Assert.False(mm.Episodes[1].EpisodeLocked);
        Assert.Same(mm.Episodes[1].maps[0], mm.currentMap);
    }

    /// <summary>
    /// Presses at down, holds for the given seconds, releases at up, and then runs one frame so the
    /// click handling happens before the caller asserts.
    /// </summary>
    static void Press(TouchMap touch, Vector2 down, Vector2 up, float seconds)
    {
        touch.OnPointerDown(new PointerEventData(null) { position = down });
        TestRun.Wait(seconds);
        touch.OnPointerUp(new PointerEventData(null) { position = up });
        EngineHost.RunFrame();
    }

    [Fact]
    public void StillPressOnALevelRowStartsItsLevel()
    {
        OpenMap();
        // Map 1 is unlocked so that a press on row 1 can start it; row 1's world position is
        // turned into a screen point with the TouchMap's own camera.
        MapManager.Instance.mapList[1].Locked = false;
        TestRun.Tap(Map + "btnEpisode0");
        TestRun.Wait(1);
        TouchMap touch = EngineHost.Find(Map + "imgLevelCotiner").GetComponent<TouchMap>();
        Vector3 row = touch.MainCamera.WorldToScreenPoint(View.mapList[1].transform.position);
        Press(touch, row, row, 0.1f);
        TestRun.Wait(1);
        Assert.Equal("1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OnlyAShortStillPressClicksAndItSoundsTheClick()
    {
        OpenMap();
        TestRun.Tap(Map + "btnEpisode0");
        TestRun.Wait(1);
        TouchMap touch = EngineHost.Find(Map + "imgLevelCotiner").GetComponent<TouchMap>();
        // The target is given its own large collider at z -10, so a press at its screen point hits
        // it.
        GameObject target = new GameObject("target");
        target.transform.position = new Vector3(0, 0, -10);
        target.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        string heard = null;
        // The handler records the clip that the button audio source had already played, which
        // shows the click sound plays before the handler runs.
        target.AddComponent<MyButton>().RegisterClick(() => heard = SoundManager.Instance.btnAudioSource.played.name);
        Vector2 at = touch.MainCamera.WorldToScreenPoint(target.transform.position);

        // A 0.5 s hold, a 4-pixel move and a press at the screen corner each give no click.
        Press(touch, at, at, 0.5f);
        Press(touch, at, new Vector2(at.x + 4, at.y), 0.1f);
        Press(touch, new Vector2(0, 0), new Vector2(0, 0), 0.1f);
        Assert.Null(heard);
        // A 0.1 s press that moves 2 pixels clicks, so the time and distance limits lie between
        // these cases and the ones above.
        Press(touch, at, new Vector2(at.x + 2, at.y), 0.1f);
        Assert.Equal("click", heard);
    }

    [Fact]
    public void ShopPageShowsItsGoodsAndADiamondGoodGrantsThem()
    {
        OpenMap();
        TestRun.Tap(Map + "btnGetCoins");
        // The coin page shows two goods, and the first one gives 10000.
        Assert.Equal(2, ActiveGoods(0));
        Assert.Equal("10000", TestRun.Text(Shop + "page0/good(Clone)/txtInfoGet"));
        // The good charges the 20 diamonds, takes coins from 5000 to 15000 and shows a toast.
        TestRun.Tap(Shop + "page0/good(Clone)/btnClick");
        Assert.Equal(0, PlayerManager.Instance.Tickets);
        Assert.Equal(15000, PlayerManager.Instance.Coins);
        Assert.Equal("Got 10000 Coins", TestRun.Text("Canvas/MessageWindow/tusi/txtMessageTuSi"));
        // After 1.1 s the shop's coin and diamond labels show the new totals.
        TestRun.Wait(1.1f);
        Assert.Equal("15000", TestRun.Text(Shop + "txtCoins"));
        Assert.Equal("0", TestRun.Text(Shop + "txtDiamonds"));
    }

    [Fact]
    public void StoreProductIsGrantedOnlyWhenTheBillingSaysPaid()
    {
        OpenMap();
        TestRun.Tap(Map + "btnGetDiamond");
        // With the purchase unpaid, the billing writes a report line and tickets stay at 20.
        TestRun.Tap(Shop + "page1/good(Clone)/btnClick");
        Assert.Contains("Purchase not paid: diamond.50", TestRun.Output.ToString());
        Assert.Equal(20, PlayerManager.Instance.Tickets);
        // PayNextPurchase lets the next purchase succeed, adding 50 diamonds to make 70.
        Billing.BillingService.PayNextPurchase = true;
        TestRun.Tap(Shop + "page1/good(Clone)/btnClick");
        Assert.Equal(70, PlayerManager.Instance.Tickets);
        Assert.Equal("Got 50 Diamonds", TestRun.Text("Canvas/MessageWindow/tusi/txtMessageTuSi"));
    }

    [Fact]
    public void GoodThatCannotBeBoughtTwiceHidesAndRemoveAdsHidesOnceAdsAreRemoved()
    {
        string data = TestRun.NewData();
        OpenMap(data);
        TestRun.Tap(Map + "btnGetDiamond");
        TestRun.Tap(Shop + "btnPage1");
        Billing.BillingService.PayNextPurchase = true;
        // The paid page-3 good sets RemoveAds and drops page 3 to two active goods; reopening on
        // the same save keeps that.
        TestRun.Tap(Shop + "page3/good(Clone)/btnClick");
        Assert.True(PlayerManager.Instance.RemoveAds);
        Assert.Equal(2, ActiveGoods(3));

        OpenMap(data);
        Assert.Equal(2, ActiveGoods(3));
        Assert.Equal(2, ActiveGoods(0));

        // On a fresh save, setting RemoveAds directly leaves page 3 at three goods when opened,
        // and it drops to two only after the coin-page purchase; CheckForHave(6) is false
        // afterwards.
        string other = TestRun.NewData();
        OpenMap(other);
        PlayerManager.Instance.RemoveAds = true;
        TestRun.Tap(Map + "btnGetCoins");
        Assert.Equal(3, ActiveGoods(3));
        TestRun.Tap(Shop + "page0/good(Clone)/btnClick");
        Assert.Equal(2, ActiveGoods(3));
        Assert.False(PlayerManager.Instance.CheckForHave(6));
    }

    [Fact]
    public void EachSettingIsStoredAndReadBackOnTheNextStart()
    {
        string data = TestRun.NewData();
        OpenMap(data);
        TestRun.Tap(Map + "btnSet");
        foreach (string button in new[] { "btnMute", "btnBlur", "btnControl", "btnCamera", "btnMusic", "btnSound" })
        {
            TestRun.Tap(Set + button);
        }
        Assert.Equal(new[] { "ON", "OFF", "TILT", "INSIDE", "75%", "0%" },
            new[] { "txtMute", "txtBlur", "txtControl", "txtCamera", "txtMusic", "txtSound" }.Select(t => TestRun.Text(Set + t)));

        TestRun.Start(data);
        SetManager set = SetManager.Instance;
        // The labels map to stored values: TILT is ControlType 1, INSIDE is CameraType 1, 75% is
        // 0.75 and 0% is 0.
        Assert.Equal((true, false, 1, 1, 0.75f, 0f), (set.Mute, set.Blur, set.ControlType, set.CameraType, set.MusicVolume, set.SoundVolume));
    }

    [Fact]
    public void SoundPlaysAtTheSoundVolumeAndIsSilentWhenMuted()
    {
        OpenMap();
        TestRun.Tap(Map + "btnSet");
        // After two taps, the sound volume is 0.25, and the tap's click plays on the shared button
        // source at that volume.
        TestRun.Tap(Set + "btnSound");
        TestRun.Tap(Set + "btnSound");
        AudioSource source = SoundManager.Instance.btnAudioSource;
        Assert.Equal(0.25f, source.volume);
        Assert.Equal("click", source.played.name);

        // Clearing played means only plays after the mute count; while muted, PlayAudio plays
        // nothing.
        source.played = null;
        TestRun.Tap(Set + "btnMute");
        SoundManager.Instance.PlayAudio("start");
        Assert.Null(source.played);
    }
}
