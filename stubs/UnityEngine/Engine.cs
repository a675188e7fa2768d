// Stand-in for the Unity engine (not Unity's code): settings, input, saves, resources, sound
// sources and small value types. No sound device and no renderer: sources only keep time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string persistentDataPath { get; internal set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "game");

        /// <summary>
        /// Only Japanese or English comes out here, chosen from the current culture; Unity reports
        /// the device language from a much longer enum.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;

        /// <summary>Tells the host to end.</summary>
        public static void Quit() => Host.QuitRequested = true;
    }

    public enum SystemLanguage { English, Japanese }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public enum KeyCode { None, Escape, Menu }

    public static class Input
    {
        public static bool multiTouchEnabled = true;
        public static bool GetKeyUp(KeyCode key) => Host.keyUp == key;
    }

    public static class Debug
    {
        /// <summary>
        /// A null message throws here, whereas Unity logs it as Null.
        /// </summary>
        public static void Log(object message) => Host.log.Add(message.ToString());
        public static void LogError(object message) => Host.log.Add("Error: " + message);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        /// <summary>For ints the max is left out.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class PlayerPrefsException : Exception { }

    /// <summary>Held in memory; Save writes them to one file in persistentDataPath, read back at the next start.</summary>
    public static class PlayerPrefs
    {
        internal class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        internal static Store prefs;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        private static Store Prefs => prefs ??= (File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store());

        public static bool HasKey(string key) => Prefs.ints.ContainsKey(key) || Prefs.strings.ContainsKey(key);
        public static string GetString(string key) => Prefs.strings.TryGetValue(key, out string value) ? value : "";
        public static int GetInt(string key, int defaultValue) => Prefs.ints.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetString(string key, string value)
        {
            Prefs.ints.Remove(key);
            Prefs.strings[key] = value;
        }

        public static void SetInt(string key, int value)
        {
            Prefs.strings.Remove(key);
            Prefs.ints[key] = value;
        }

        /// <summary>
        /// Only this call writes the file; Unity also writes PlayerPrefs to disk when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }
    }

    /// <summary>Reads the Resources folder beside the program; null where the file is missing.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(Texture2D))
            {
                if (!File.Exists(file + ".png")) return null;
                var texture = new Texture2D { name = name, png = File.ReadAllBytes(file + ".png") };
                return (T)(typeof(T) == typeof(Sprite) ? new Sprite { name = name, texture = texture } : (Object)texture);
            }
            if (!File.Exists(file + ".json")) return null;
            var asset = (T)JsonSerializer.Deserialize(File.ReadAllText(file + ".json"), typeof(T), new JsonSerializerOptions { IncludeFields = true });
            asset.name = name;
            return asset;
        }
    }

    public class Texture2D : Object
    {
        internal byte[] png;
        /// <summary>
        /// Returns the bytes read from the file as they were, where Unity encodes the texture's
        /// pixels anew.
        /// </summary>
        public byte[] EncodeToPNG() => png;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }

    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Plays its clip for the clip's length in game time, and on while loop is set.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1;
        private bool playing;
        private double startTime;

        public bool isPlaying => playing && clip != null && (loop || Host.time < startTime + clip.length);

        public void Play()
        {
            playing = true;
            startTime = Host.time;
        }

        public void Stop() => playing = false;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The tooltip text is dropped; Unity shows it in the Inspector.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => FormattableString.Invariant($"({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})");
    }
}
