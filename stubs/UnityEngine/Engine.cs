// Stand-in for the Unity engine's small services (Time, Input, PlayerPrefs, Resources, Random,
// Debug, Application, WaitForSeconds, SceneManager): there is no engine, device or store here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // One frame is 1/60 s of scaled time.
    public static class Time
    {
        internal static double now;
        public static float timeScale = 1;
        public static float deltaTime { get { return timeScale / 60f; } }
    }

    public enum KeyCode
    {
        None = 0,
        Space = 32,
        E = 101,
        Mouse0 = 323
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return pressed.Contains(KeyCode.Mouse0 + button);
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static int GetInt(string key)
        {
            int value;
            values.TryGetValue(key, out value);
            return value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> paths = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object obj;
            paths.TryGetValue(path, out obj);
            return obj;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static float value { get { return (float)random.NextDouble(); } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        // No store here: the address is written out.
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // The scene is built by the host at the end of the frame, after every object of the old one is
    // destroyed.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (!Host.scenes.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
            Host.nextScene = sceneName;
        }
    }
}
