using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. Standard input is the touch screen:
/// "tap PATH" taps a button, "wait SECONDS" runs frames, "steer VALUE" and "tilt VALUE" steer,
/// "show" prints the active texts and buttons.
/// The first argument, when given, is the folder that keeps the saved data.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length > 0)
        {
            Application.persistentDataPath = args[0];
        }
        Game.Start();
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Game.Command(line);
        }
        return 0;
    }
}
