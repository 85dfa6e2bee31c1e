// Stand-in for the Unity engine (UnityEngine): time, screen, application, log, input, saved values, resources and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, rt;
        public static float timeScale = 1;
        public static int frameCount { get; internal set; }
        public static float time => (float)t;
        public static float deltaTime => EngineHost.FrameTime * timeScale;
        public static float realtimeSinceStartup => (float)rt;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1, SystemSetting = -2;
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "UnityStandIn");
        /// <summary>
        /// A fixed value, where Unity returns the bundle identifier set in the player settings.
        /// </summary>
        public static string identifier => "com.DefaultCompany.Game";
        /// <summary>
        /// Only prints the address to the console; Unity opens it in the browser or store app.
        /// </summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogException(Exception exception) => Log("Exception: " + exception);
    }

    public static class Input
    {
        public static Vector3 acceleration;
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>
        /// An axis name that was never set gives 0 here, unlike Unity, which throws an
        /// ArgumentException for an axis not set up in the input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        internal static void Reset()
        {
            axes.Clear();
            acceleration = Vector3.zero;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null || loadedFrom != Application.persistentDataPath)
                {
                    loadedFrom = Application.persistentDataPath;
                    values = System.IO.File.Exists(File)
                        ? JsonSerializer.Deserialize<Dictionary<string, int>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        /// <summary>
        /// Writes the whole file on every call through Save, where Unity holds the change in memory
        /// until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
        }
    }

    public class AsyncOperation : YieldInstruction { }

    public static class Resources
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            string typeName = Path.GetFileName(path);
            Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                .FirstOrDefault(t => t.Name == typeName && typeof(ScriptableObject).IsAssignableFrom(t));
            if (type == null && typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance)) type = systemTypeInstance;
            if (type == null || !systemTypeInstance.IsAssignableFrom(type)) return null;
            var asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, options);
            asset.name = typeName;
            return asset;
        }

        static IEnumerable<Type> Types(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>
        /// Unloads nothing and returns an operation at once.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene { name = "", buildIndex = -1 };
        internal static Scene? pending;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => pending = new Scene { name = sceneName, buildIndex = int.TryParse(sceneName, out int i) ? i : -1 };

        internal static void Loaded()
        {
            active = pending.Value;
            pending = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = new Scene { name = "", buildIndex = -1 };
            pending = null;
            sceneLoaded = null;
        }
    }
}
