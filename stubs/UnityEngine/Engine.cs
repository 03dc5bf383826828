// Stand-in for the Unity engine (not Unity itself): time, chance, colours, media placeholders,
// the application and PlayerPrefs, with only the members that Gard's scripts and the host call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        // from min included to max excluded, as Unity's integer Range
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
    }

    // Blank placeholders for the game's art and sounds: they carry a name and nothing else.
    public class Sprite
    {
        public string name;
    }

    public class AudioClip
    {
        public string name;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;

        // nothing is played on this machine
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour
    {
        // nothing is drawn on this machine
        public void Play(string state_name) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        WebGLPlayer
    }

    public static class Application
    {
        static string data_path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Gard");

        // The player settings' version; the host sets it from the game's build.
        public static string version = "";

        // Where saves and PlayerPrefs are kept: a setting, so that a run or a test can have its own.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(data_path); return data_path; }
            set { data_path = value; }
        }

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static bool quit_requested;

        public static void Quit() { quit_requested = true; }
    }

    // Kept in prefs.json under the data folder, written on each change, so that choices last between runs.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        internal static string store_path;

        static Store Current()
        {
            string path = Path.Combine(Application.persistentDataPath, "prefs.json");
            if (path != store_path)
            {
                store_path = path;
                store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
            }
            return store;
        }

        static void Write() { File.WriteAllText(store_path, JsonSerializer.Serialize(store)); }

        public static int GetInt(string key) => Current().ints.TryGetValue(key, out int value) ? value : 0;

        public static string GetString(string key) => Current().strings.TryGetValue(key, out string value) ? value : "";

        public static void SetInt(string key, int value) { Current().ints[key] = value; Write(); }

        public static void SetString(string key, string value) { Current().strings[key] = value; Write(); }
    }
}
