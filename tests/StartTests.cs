/*
 * Checks how a game starts. A new data folder gives the config's starting coins, tickets and nos,
 * with only the first car and map open. Starting again on the same folder keeps the saved coins
 * and counts the start. Test mode, set on the context before it becomes active, unlocks every car
 * and episode.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsMenuWithConfigCurrenciesAndKeepsDataForNextStart()
    {
        string data = TestRun.NewData();
        TestRun.Start(data);
        Assert.True(TestRun.Active("Canvas/MenuView/UIGameObject"));
        PlayerInfo info = GameDataGet.Instance.GetPlayerInfo();
        Assert.Equal(info.defaultcoins, PlayerManager.Instance.Coins);
        Assert.Equal(info.defaultdiamond, PlayerManager.Instance.Tickets);
        Assert.Equal(info.defaultnos, PlayerManager.Instance.Nos);
        Assert.Equal(1, PlayerManager.Instance.StartNum);
        Assert.False(CarManager.Instance.cars[0].Locked);
        Assert.True(CarManager.Instance.cars[1].Locked);
        Assert.False(MapManager.Instance.mapList[0].Locked);
        Assert.True(MapManager.Instance.mapList[1].Locked);
        PlayerManager.Instance.AddCoins(100);

        // Reusing the same folder reads back the saved data, so the 100 added coins remain and
        // StartNum becomes 2.
        TestRun.Start(data);
        Assert.Equal(2, PlayerManager.Instance.StartNum);
        Assert.Equal(info.defaultcoins + 100, PlayerManager.Instance.Coins);
        Assert.True(TestRun.Active("Canvas/MenuView/UIGameObject"));
    }

    [Fact]
    public void TestModeOpensEveryCarAndEpisode()
    {
        UnityEngine.Application.persistentDataPath = TestRun.NewData();
        UnityEngine.EngineHost.Reset();
        UnityEngine.GameObject context = new UnityEngine.GameObject("GameContext");
        // The context is kept inactive until isTest, the seven car prefabs and the SoundManager
        // are in place, so the game sees them when it starts on activation.
        context.SetActive(false);
        GameContext gc = context.AddComponent<GameContext>();
        gc.isTest = true;
        gc.prefabs = new PlayShare[7];
        for (int i = 0; i < 7; i++)
        {
            gc.prefabs[i] = new UnityEngine.GameObject("Car" + i).AddComponent<PlayShare>();
        }
        context.AddComponent<SoundManager>();
        context.SetActive(true);
        Assert.All(CarManager.Instance.cars, car => Assert.False(car.Locked));
        Assert.All(MapManager.Instance.Episodes, episode => Assert.False(episode.EpisodeLocked));
    }
}
