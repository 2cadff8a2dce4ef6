// Stand-in for Unity's services: Time, Input, Screen, Application, Debug, PlayerPrefs (in memory, or
// kept in a file) and SceneManager. Debug lines and what Application is asked print to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { U }

    public struct Touch { public Vector2 position; }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    /// <summary>The device's screen; the host sets its size.</summary>
    public static class Screen
    {
        public static int width, height;
    }

    public static class Application
    {
        /// <summary>Settings of the host; Host.Reset sets them.</summary>
        public static string companyName, productName, bundleIdentifier;
        /// <summary>
        /// OpenURL only prints the address here; Unity opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        /// <summary>
        /// Quit prints and raises Host.QuitAsked instead of closing the player as Unity does.
        /// </summary>
        public static void Quit() { Console.WriteLine("Quit"); Host.QuitAsked = true; }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// DrawLine draws nothing here; in Unity it shows the line in the Scene view for the given
        /// duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        /// <summary>The file that keeps prefs between runs, as the engine's does; null (the tests) keeps them in memory alone.</summary>
        internal static string file;
        public static void Save()
        {
            if (file == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }
        internal static void Load()
        {
            prefs.Clear();
            if (!File.Exists(file)) return;
            foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
                prefs[p.Key] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings { get { return Host.scenes.Count; } }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.sceneIndex }; }
        public static void LoadScene(string name) { Host.RequestScene(name); }
        public static void LoadScene(int index)
        {
            if (index >= 0 && index < Host.scenes.Count) Host.RequestScene(index);
            else Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
        }
    }
}
