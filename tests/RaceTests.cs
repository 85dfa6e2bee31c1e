/*
 * Runs races in the loaded map scenes, advancing time with TestRun.Wait and EngineHost.RunFrame.
 * Race starts a run, loads a map and waits out the countdown, then returns GameMgr's current
 * GameControll. Pass, Laps and Finish move cars across rank waypoints instead of driving them, so
 * lap, rank, star and reward logic is reached in a few frames. Input is faked through Input.axes
 * and Input.acceleration, and pickups and brake zones are fired by sending OnTriggerEnter
 * directly. Tests that take a NewData string start again on the same save, to show what a finished
 * race stored.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The race through the example's race builder. The player's car is steered through the input's
/// axes, or moved across its next rank waypoint as driving there would.
/// </summary>
public class RaceTests
{
    const string Hud = "Canvas/GameInfoView/UIGameObject/";
    const string Buttons = "Canvas/GameView/UIGameObject/";
    const string Pause = "Canvas/PauseView/UIGameObject/";

    /// <summary>Shows the map's Load, as a level row does, and waits out the 3-2-1.</summary>
    static GameControll Race(int map, string data = null)
    {
        TestRun.Start(data);
        TestRun.Load(map);
        // 4.5 s covers the countdown: the first test shows start is still false 1 s after loading
        // and true 3 s later.
        TestRun.Wait(4.5f);
        return GameMgr.Instance.gameControll;
    }

    /// <summary>Puts the car just past its next rank waypoint, facing along the race, for a frame.</summary>
    static void Pass(RCC_AICarController car)
    {
        Transform next = car.nextRankWayTrans;
        // On backward maps the waypoint's forward is reversed, so the car ends one unit past the
        // waypoint in the direction of the race.
        Vector3 ahead = car.isForward ? next.forward : -next.forward;
        car.transform.position = next.position + ahead;
        car.transform.rotation = Quaternion.LookRotation(ahead);
        // The frame lets the car's waypoint tracking see the move.
        EngineHost.RunFrame();
    }

    static void Laps(RCC_AICarController car, int laps)
    {
        // Checking over stops the loop when the race ends early, for example when weed out drops
        // the player, since lap would then never reach the target.
        while (car.lap < laps && !GameMgr.Instance.gameControll.over)
        {
            Pass(car);
        }
    }

    /// <summary>The first carsAhead AI cars finish, then the player; the results are shown.</summary>
    static void Finish(GameControll g, int carsAhead)
    {
        // The player is filtered out first, then the first carsAhead AI cars in g.cars order each
        // finish every lap before the player moves.
        foreach (RCC_AICarController ai in g.cars.Where(c => c != g.playerAICarControll).Take(carsAhead))
        {
            Laps(ai, MapManager.Instance.currentMap.lap);
        }
        Laps(g.playerAICarControll, MapManager.Instance.currentMap.lap);
        TestRun.Wait(2);
    }

    [Fact]
    public void TapOnLevelLoadsItsSceneCountsDownStartsAndPutsUpLapBanner()
    {
        TestRun.Start();
        TestRun.Tap("Canvas/MenuView/UIGameObject/btnPlay");
        TestRun.Tap("Canvas/CarsView/UIGameObject/btnMap");
        TestRun.Tap("Canvas/MapView/UIGameObject/btnEpisode0");
        TestRun.Wait(1);
        TestRun.Tap("Canvas/MapView/UIGameObject/imgLevelCotiner/levelContainer/selectMap(Clone)/btnClick");
        TestRun.Wait(1);
        Assert.Equal("0", SceneManager.GetActiveScene().name);
        GameControll g = GameMgr.Instance.gameControll;
        Assert.IsType<GC_Classics>(g);
        Level level = GamePlay.Instance.currentLevel;
        // One second after loading, the countdown is still running: the race hasn't started, Go is
        // hidden and the driving buttons are hidden.
        Assert.False(g.start);
        Assert.False(level.Go.activeSelf);
        Assert.False(TestRun.Active(Buttons));

        TestRun.Wait(3);
        Assert.True(g.start);
        Assert.True(level.Go.activeSelf);
        // At the start the player ranks last, so the rank label equals the car count.
        Assert.Equal(g.cars.Count.ToString(), TestRun.Text(Hud + "txtRank"));
        Assert.True(TestRun.Active(Buttons));
        Assert.True(TestRun.Active(Hud));
        TestRun.Wait(1);
        Assert.Equal("01:", TestRun.Text(Hud + "txtSecond"));

        // Passes waypoints until the next one is the level's showEndPos, where the LAP2 banner
        // appears under Go.
        while (g.playerAICarControll.nextRankWaypoint != level.showEndPos)
        {
            Pass(g.playerAICarControll);
        }
        Assert.Equal("LAP2(Clone)", level.currentLAP.name);
        Assert.Equal(level.Go.transform, level.currentLAP.transform.parent);
        TestRun.NoException();
    }

    [Fact]
    public void CarsDriveTheirWaypointsInputSteersHudFollowsAndWrongWayPutsCarBack()
    {
        GameControll g = Race(0);
        RCC_AICarController you = g.playerAICarControll;
        RCC_CarControllerV3 car = g.playerCarControll;
        // There is one car per AI entry plus the player's car, names are distinct, the AI cars
        // follow aiCars order and the player's car comes last.
        Assert.Equal(MapManager.Instance.currentMap.aiCars.Length + 1, g.cars.Count);
        Assert.Equal(g.cars.Count, g.cars.Select(c => c.racername).Distinct().Count());
        Assert.Equal(MapManager.Instance.currentMap.aiCars.Select(a => a.carname), g.cars.Take(g.cars.Count - 1).Select(c => c.carname));
        // The player's car takes its top speed and torque from the current car's upgraded values.
        Assert.Equal(CarManager.Instance.currentCar.CurrentMaxSpeed, car.maxspeed);
        Assert.Equal(CarManager.Instance.currentCar.CurrentAcc, car.engineTorque);

        for (int i = 0; i < 500; i++)
        {
            // Steering follows the waypoint's local x divided by 10 and clamped: a waypoint 5
            // units to the right gives 0.5, and one beyond 10 units gives full lock.
            Vector3 next = car.transform.InverseTransformPoint(you.nextRankWayTrans.position);
            Input.axes["Horizontal"] = Mathf.Clamp(next.x / 10f, -1f, 1f);
            EngineHost.RunFrame();
        }
        Assert.True(you.pointNum >= 2);
        // After 500 frames, the car's distance from the origin in the XZ plane lies between 130
        // and 170.
        Assert.InRange(new Vector3(car.transform.position.x, 0, car.transform.position.z).magnitude, 130f, 170f);
        Assert.All(g.cars, c => Assert.True(c.pointNum >= 2, c.racername));
        Assert.Equal(you.rank.ToString(), TestRun.Text(Hud + "txtRank"));
        Assert.True(int.Parse(TestRun.Text(Hud + "txtCurrentSpeed")) > 100);
        // The follow label names the car one rank ahead, and exists only when the player isn't
        // first.
        if (you.rank > 1)
        {
            Assert.Equal(g.cars.First(c => c.rank == you.rank - 1).racername, PanelBase<GameInfoView>.Instance.uifollowTarget.txtName.text);
        }

        Input.axes["Horizontal"] = 0;
        // Turning the car 180 degrees makes it face the wrong way: the warning is up after 2.2 s,
        // and 2 s later it is gone and the car is back within 5 units of its current rank
        // waypoint.
        car.transform.rotation *= Quaternion.Euler(0, 180, 0);
        TestRun.Wait(2.2f);
        Assert.True(PanelBase<GameInfoView>.Instance.nixing.activeSelf);
        TestRun.Wait(2);
        Assert.False(PanelBase<GameInfoView>.Instance.nixing.activeSelf);
        Assert.True(Vector3.Distance(GamePlay.Instance.rankWay.waypoints[you.currentRankWaypoint].position, car.transform.position) < 5);
        TestRun.NoException();
    }

    [Fact]
    public void NosAndFuelButtonsBoostPickupsRefuelAndBoostAiBrakeZonesSlowAi()
    {
        GameControll g = Race(0);
        RCC_CarControllerV3 car = g.playerCarControll;
        float max = car.maxspeed;
        // Nos uses one charge, shows the remaining count as X4 and raises top speed by 40.
        TestRun.Tap(Buttons + "btnNos");
        Assert.Equal(4, PlayerManager.Instance.Nos);
        Assert.Equal("X4", TestRun.Text(Hud + "txtNos"));
        Assert.Equal(max + 40, car.maxspeed);
        // The fuel button is refused while nos is running; after 8 s the nos has ended and top
        // speed is back.
        TestRun.Tap(Buttons + "btnFull");
        Assert.False(g.usefulltime);
        TestRun.Wait(8);
        Assert.Equal(max, car.maxspeed);

        // The fuel boost adds 20 to top speed and drains about one unit per second, so 2 s leaves
        // initialFuel minus 2, give or take 0.2.
        TestRun.Tap(Buttons + "btnFull");
        Assert.True(g.usefulltime);
        Assert.Equal(max + 20, car.maxspeed);
        TestRun.Wait(2);
        Assert.InRange(g.fullTime, car.initialFuel - 2.2f, car.initialFuel - 1.8f);

        // A NOS1 pickup refills fuel to almost initialFuel, hides the pickup, plays "eat" and
        // leaves a pooled "Fire" object at the pickup's position.
        GameObject pickup = new GameObject("pickup");
        pickup.tag = "NOS1";
        pickup.transform.position = new Vector3(5, 0, 5);
        car.gameObject.SendMessage("OnTriggerEnter", pickup.AddComponent<BoxCollider>());
        Assert.True(g.fullTime > car.initialFuel - 0.1f);
        Assert.False(pickup.activeSelf);
        Assert.Equal("eat", SoundManager.Instance.btnAudioSource.clip.name);
        Assert.Contains(PoolManager.Instance.GetComponentsInChildren<Transform>(), t => t.name == "Fire" && t.position == pickup.transform.position);

        // A NOS2 trigger on an AI car adds 20 to its top speed, and the extra is gone within 4.2
        // s.
        RCC_AICarController ai = g.cars[0];
        float aiMax = ai.carController.maxspeed;
        GameObject big = new GameObject("big");
        big.tag = "NOS2";
        ai.gameObject.SendMessage("OnTriggerEnter", big.AddComponent<BoxCollider>());
        Assert.Equal(aiMax + 20, ai.carController.maxspeed);
        TestRun.Wait(4.2f);
        Assert.Equal(aiMax, ai.carController.maxspeed);

        // A brake zone with targetSpeed 60 slows an AI car going over 120 into the 55–75 range
        // within 4 s.
        GameObject zone = new GameObject("zone");
        zone.AddComponent<RCC_AIBrakeZone>().targetSpeed = 60;
        ai.gameObject.SendMessage("OnTriggerEnter", zone.AddComponent<BoxCollider>());
        float before = ai.carController.CurrentSpeed;
        TestRun.Wait(4);
        Assert.True(before > 120);
        Assert.InRange(ai.carController.CurrentSpeed, 55f, 75f);
        TestRun.NoException();
    }

    [Fact]
    public void FinishStoresBestTimeAndStarsOpensNextLevelAndShowsResults()
    {
        string data = TestRun.NewData();
        GameControll g = Race(0, data);
        // With no AI car ahead, the player finishes first, earns three stars and gets one lap
        // record per lap (two here).
        Finish(g, 0);
        Assert.True(g.over);
        Assert.Equal(3, g.star);
        Assert.Equal(2, g.lapdates.Count);
        Map map = MapManager.Instance.mapList[0];
        // The coin total is the default coins, plus the map's first_price, plus award[2] for this
        // three-star finish.
        Assert.Equal(GameDataGet.Instance.GetPlayerInfo().defaultcoins + map.first_price + map.award[2], PlayerManager.Instance.Coins);
        Assert.Equal("1", TestRun.Text("Canvas/OverView/UIGameObject/txtRank"));
        Assert.False(TestRun.Active(Buttons));
        Assert.Contains("Lc++GameOver", TestRun.Output.ToString());
        TestRun.NoException();

        // Restarting on the same save reads back the three stars, a best time equal to alltime to
        // three decimals, and the next map unlocked.
        TestRun.Start(data);
        Assert.Equal(3, MapManager.Instance.mapList[0].StarNum);
        Assert.Equal(g.alltime, MapManager.Instance.mapList[0].BestTime, 3);
        Assert.False(MapManager.Instance.mapList[1].Locked);
    }

    [Fact]
    public void PauseStopsTimeAppliesChoicesResumesAfterCountdownAndMenuGoesBack()
    {
        GameControll g = Race(0);
        TestRun.Tap(Buttons + "btnPause");
        // Pausing sets timeScale to 0, so a second of Wait leaves the car where it was.
        Assert.Equal(0, Time.timeScale);
        Assert.True(TestRun.Active(Pause));
        Assert.Contains("Lc++GamePause", TestRun.Output.ToString());
        Vector3 at = g.playerCarControll.transform.position;
        TestRun.Wait(1);
        Assert.Equal(at, g.playerCarControll.transform.position);

        // Choices made while paused take effect at once: camera 1 gives FPS mode and control 1
        // gives tilt.
        TestRun.Tap(Pause + "btnCamera1");
        Assert.Equal(1, SetManager.Instance.CameraType);
        Assert.Equal(RCC_Camera.CameraMode.FPS, RCC_Camera.Instance.cameraMode);
        TestRun.Tap(Pause + "btnControl1");
        Assert.Equal(1, SetManager.Instance.ControlType);
        // A tilt of 0.3 on x is expected to give a steerInput of 0.6 once the race resumes.
        Input.acceleration = new Vector3(0.3f, 0, 0);

        // Resume counts down with time still stopped: timeScale is 0 after 2.5 s and 1 after 3.5
        // s.
        TestRun.Tap(Pause + "btnResume");
        TestRun.Wait(2.5f);
        Assert.Equal(0, Time.timeScale);
        TestRun.Wait(1);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0.6f, g.playerCarControll.steerInput, 3);

        TestRun.Tap(Buttons + "btnPause");
        // Menu from pause loads Garage and puts timeScale back to 1.
        TestRun.Tap(Pause + "btnMenu");
        Assert.Equal("Garage", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        TestRun.NoException();
    }

    [Fact]
    public void MiniMapPlacesStartLineAndFollowsEachCar()
    {
        GameControll g = Race(0);
        TestRun.Wait(1);
        MiniMap mini = MiniMap.Instance;
        Assert.NotNull(GamePlay.Instance.currentLevel.Go.GetComponent<MapMarker>());
        // Each marker sits at the (x, z) of its car's offset from mini.Centre scaled by f: a car
        // 10 units along x and 4 along z with f of 2 is expected at (20, 8), within 0.5.
        Assert.All(g.cars, c =>
        {
            Vector3 offset = (c.transform.position - mini.Centre.position) * mini.f;
            Vector3 marker = c.GetComponent<MapMarker>().markerImage.rectTransform.localPosition;
            Assert.True(Vector3.Distance(new Vector3(offset.x, offset.z, 0), marker) < 0.5f);
        });
        TestRun.NoException();
    }

    [Theory]
    [InlineData(0, 0, 0, 3)]  // classics: first
    [InlineData(0, 3, 0, 0)]  // classics: last, lost
    [InlineData(1, 0, 0, 3)]  // limit time: in time
    [InlineData(1, 0, 110, 1)] // limit time: 20 s over
    [InlineData(2, 0, 0, 3)]  // weed out: the last car drops out each lap
    [InlineData(2, 1, 0, 0)]  // weed out: the player is last when the leader laps
    [InlineData(9, 0, 0, 3)]  // exam: first opens the episode
    [InlineData(9, 1, 0, 0)]  // exam: second fails
    public void StarsByModeAndPlace(int map, int carsAhead, float standStill, int stars)
    {
        GameControll g = Race(map);
        // Holding Vertical at -1 for standStill seconds keeps the player back before the finish,
        // which puts the limit-time case over its limit.
        Input.axes["Vertical"] = -1;
        TestRun.Wait(standStill);
        Input.axes["Vertical"] = 0;
        Finish(g, carsAhead);
        Assert.True(g.over);
        Assert.Equal(stars, g.star);
        Assert.Equal(stars, MapManager.Instance.mapList[map].StarNum);
        // For the exam map, episode 1 stays locked only when the result is zero stars.
        if (MapManager.Instance.mapList[map].isexam)
        {
            Assert.Equal(stars == 0, MapManager.Instance.Episodes[1].EpisodeLocked);
        }
        TestRun.NoException();
    }

    [Fact]
    public void GuideFinishedMarksGuideDone()
    {
        TestRun.Start();
        // The Guide scene is loaded directly rather than from a level row, and gets the GC_Guide
        // mode and the guide view.
        SceneManager.LoadScene("Guide");
        TestRun.Wait(4.5f);
        GameControll g = GameMgr.Instance.gameControll;
        Assert.IsType<GC_Guide>(g);
        Assert.True(PanelBase<GuideView>.Instance.enabled);
        Finish(g, 0);
        Assert.Equal(3, g.star);
        Assert.True(PlayerManager.Instance.GuideEd);
        TestRun.NoException();
    }

    [Theory]
    [InlineData(0)] // forward
    [InlineData(3)] // backward
    public void FirstCrossingOfStartIsNotALapThenLapsAndRanksFollowWaypoints(int map)
    {
        GameControll g = Race(map);
        RCC_AICarController you = g.playerAICarControll;
        // Map 3 runs backward, so isForward is false there.
        Assert.Equal(map == 3, !you.isForward);
        // The first pass crosses the start line and counts neither a lap nor a lap record.
        Pass(you);
        Assert.Equal(0, you.lap);
        Assert.Empty(g.lapdates);
        // One pass per waypoint brings the player round to the start again: lap 1, one lap record,
        // and a lap label of "2" for the lap now being driven.
        for (int i = 0; i < GamePlay.Instance.rankWay.waypoints.Count; i++)
        {
            Pass(you);
        }
        Assert.Equal(1, you.lap);
        Assert.Single(g.lapdates);
        Assert.Equal("2", TestRun.Text(Hud + "txtLap"));
        Assert.Equal(1, you.rank);

        // Two laps by an AI car put it ahead, so it ranks first and the player second, and its
        // starttime is false afterwards.
        RCC_AICarController ai = g.cars[0];
        Laps(ai, 2);
        Assert.Equal(1, ai.rank);
        Assert.Equal(2, you.rank);
        Assert.Equal("2", TestRun.Text(Hud + "txtRank"));
        Assert.False(ai.starttime);
        TestRun.NoException();
    }

    [Fact]
    public void NoNosLeftOffersVideoThatAddsThree()
    {
        GameControll g = Race(0);
        // GetNos takes the given count away, so passing the current count leaves none.
        PlayerManager.Instance.GetNos(PlayerManager.Instance.Nos);
        TestRun.Tap(Buttons + "btnNos");
        // With no nos left, the tap gives no boost and the get-nos offer appears; its button sets
        // the video type to Nos, and a second later the player has 3.
        Assert.False(g.useFull);
        Assert.True(TestRun.Active("Canvas/PauseView/getNos"));
        TestRun.Tap("Canvas/PauseView/getNos/btnGetNos");
        Assert.Equal(AdGetType.Nos, GameMgr.gt);
        TestRun.Wait(1);
        Assert.Equal(3, PlayerManager.Instance.Nos);
        Assert.Equal("X3", TestRun.Text(Hud + "txtNos"));
        TestRun.NoException();
    }

    [Fact]
    public void FuelRunsOutEndsBoostAndDriftingRefillsIt()
    {
        GameControll g = Race(0);
        RCC_CarControllerV3 car = g.playerCarControll;
        float max = car.maxspeed;
        // Holding the boost for initialFuel plus 0.5 s burns the whole tank, which ends the boost
        // and restores top speed and the flame.
        TestRun.Tap(Buttons + "btnFull");
        TestRun.Wait(car.initialFuel + 0.5f);
        Assert.False(g.useFull);
        Assert.Equal(max, car.maxspeed);
        Assert.False(car.Flame1.activeSelf);
        // With an empty tank, the button does nothing and the colour animation stays off.
        TestRun.Tap(Buttons + "btnFull");
        Assert.False(g.useFull);
        Assert.False(PanelBase<GameView>.Instance.colorAAni.activeSelf);

        // Full right steer for a second makes the car drift, and drifting refills fuel past 1, so
        // the boost works again.
        Input.axes["Horizontal"] = 1;
        TestRun.Wait(1);
        Assert.True(car.driftingNow);
        Assert.True(g.fullTime > 1);
        Assert.True(PanelBase<GameView>.Instance.colorAAni.activeSelf);
        TestRun.Tap(Buttons + "btnFull");
        Assert.True(g.useFull);
        TestRun.NoException();
    }
}
