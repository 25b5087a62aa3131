// Stands in for the Unity engine: input, time, settings, files and logging. Not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        A, D, E, F, Q, S, W, X, Space, LeftShift, Escape,
        Alpha0, Alpha1, Alpha2, Alpha3, Keypad0, Keypad1, Keypad2, Keypad3,
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static bool[] mouse = new bool[3], mouseBefore = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
        public static bool GetMouseButton(int button) => mouse[button];
        public static bool GetMouseButtonDown(int button) => mouse[button] && !mouseBefore[button];
        public static bool GetMouseButtonUp(int button) => !mouse[button] && mouseBefore[button];
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        // Set by the host: a key or button held or let go, and this frame's mouse movement.
        public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
        public static void SetMouseButton(int button, bool down) { mouse[button] = down; }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void EndFrame()
        {
            before = new HashSet<KeyCode>(held);
            mouseBefore = (bool[])mouse.Clone();
            axes.Clear(); // mouse movement is per frame
        }

        internal static void Reset()
        {
            held.Clear(); before.Clear(); axes.Clear();
            mouse = new bool[3]; mouseBefore = new bool[3];
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1920 by 1080 in this stub; in Unity it is the size of the game's window.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public static class RenderSettings
    {
        public static float fogDensity { get; set; } = 0.01f;
        public static Color fogColor { get; set; } = Color.white;
        public static Material skybox { get; set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "unity-stand-in");

        /// <summary>Where the game keeps its files; the host may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Goes to the process's standard output; Unity writes it to its console and log file.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Public properties are written as well as fields; Unity's JsonUtility writes only
        /// serializable fields.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json)
        {
            try { return JsonSerializer.Deserialize<T>(json, options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { StandIn.pendingScene = sceneName; }
    }
}
