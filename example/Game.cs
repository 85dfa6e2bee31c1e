using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as the first scene would and answers the touch screen's commands.
/// </summary>
public static class Game
{
    public static void Start()
    {
        EngineHost.Reset();
        SceneManager.sceneLoaded += (scene, mode) => Scenes.Build(scene.name);
        Scenes.BuildContext();
        SceneManager.LoadScene("Garage");
        EngineHost.RunFrame();
        EngineHost.RunFrame();
    }

    public static void Command(string line)
    {
        string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return;
        }
        switch (parts[0])
        {
            case "tap":
                bool tapped = parts.Length > 1 && EngineHost.Tap(parts[1]);
                Console.WriteLine(tapped ? "tapped " + parts[1] : "cannot tap " + (parts.Length > 1 ? parts[1] : ""));
                EngineHost.RunFrame();
                break;
            case "wait":
                EngineHost.RunSeconds(parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1f);
                break;
            case "show":
                foreach (string text in EngineHost.ActiveTexts())
                {
                    Console.WriteLine(text);
                }
                break;
            default:
                Console.WriteLine("commands: tap PATH, wait SECONDS, show");
                break;
        }
    }
}
