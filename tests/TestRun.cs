using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the example, on a data folder of the test's own, and records what it
/// prints. Tests share the engine's and the game's static state, so they run one at a time.
/// </summary>
public static class TestRun
{
    public static StringWriter Output;

    public static string NewData()
    {
        string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        return data;
    }

    public static void Start(string data = null)
    {
        Output = new StringWriter();
        Console.SetOut(Output);
        GoogleMobileAds.Api.MobileAds.NoFill = false;
        GoogleMobileAds.Api.MobileAds.NoEvents = false;
        Billing.BillingService.PayNextPurchase = false;
        GameMgr.bp = BackPanel.Normal;
        Application.persistentDataPath = data ?? NewData();
        Game.Start();
    }

    public static void Tap(string path)
    {
        Assert.True(EngineHost.Tap(path), "cannot tap " + path);
        EngineHost.RunFrame();
    }

    public static void Wait(float seconds)
    {
        EngineHost.RunSeconds(seconds);
    }

    public static bool Active(string path)
    {
        GameObject go = EngineHost.Find(path);
        return go && go.activeInHierarchy;
    }

    public static void NoException()
    {
        Assert.DoesNotContain("Exception:", Output.ToString());
    }

    /// <summary>Shows the map view's Load for map, as the map's level row does.</summary>
    public static void Load(int map)
    {
        MapManager.Instance.currentMap = MapManager.Instance.mapList[map];
        PanelBase<MapView>.Instance.Load.SetActive(true);
    }

    public static string Text(string path)
    {
        return EngineHost.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }
}
