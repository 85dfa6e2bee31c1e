/*
 * Drives the game from text input. Start clears the engine host and hooks scene loading so that
 * each loaded scene is built by Scenes.Build. It then builds the lasting context, loads Garage and
 * runs two frames. Command turns each later line into a tap, a timed run of frames, a steering or
 * tilt value, or a listing of the active texts and buttons.
 */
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
        // Splitting into at most two parts keeps everything after the verb as one argument, so
        // "tap A B" taps the path "A B".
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
                EngineHost.RunSeconds(parts.Length > 1 ? Value(parts[1]) : 1f);
                break;
            case "steer":
                Input.axes["Horizontal"] = parts.Length > 1 ? Value(parts[1]) : 0f;
                break;
            case "tilt":
                Input.acceleration = new Vector3(parts.Length > 1 ? Value(parts[1]) : 0f, 0f, 0f);
                break;
            case "show":
                foreach (string text in EngineHost.ActiveTextsAndButtons())
                {
                    Console.WriteLine(text);
                }
                break;
            default:
                Console.WriteLine("commands: tap PATH, wait SECONDS, steer VALUE, tilt VALUE, show");
                break;
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same in every locale; text that is not a number
    /// makes float.Parse throw.
    /// </summary>
    static float Value(string text) => float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
}
