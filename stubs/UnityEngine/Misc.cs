// Stand-in for Unity's small static services and attributes (plain): Random, Debug, PlayerPrefs, Application, Handheld, KeyCode.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static float value => rng.Next(0x1000001) / (float)0x1000000;
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    // Kept in playerprefs.json in Application.persistentDataPath, written on every change; reloaded when that path changes.
    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> Int = new(); public Dictionary<string, string> String = new(); }
        static readonly JsonSerializerOptions Options = new() { IncludeFields = true, WriteIndented = true };
        static Store store;
        static string loadedFrom;
        static Store Data
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (store == null || path != loadedFrom)
                {
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), Options) : new Store();
                    loadedFrom = path;
                }
                return store;
            }
        }
        internal static void Reset() => store = null;
        static void Write() => File.WriteAllText(loadedFrom, JsonSerializer.Serialize(store, Options));
        static bool Remove(string key) => Data.Int.Remove(key) | store.String.Remove(key);
        /// <summary>
        /// Each set writes the whole file at once, so Save below does nothing, while Unity keeps
        /// changes in memory until Save or quit.
        /// </summary>
        static void Set<T>(Func<Store, Dictionary<string, T>> table, string key, T value) { Remove(key); table(store)[key] = value; Write(); }
        public static int GetInt(string key, int defaultValue = 0) => Data.Int.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.String.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(s => s.Int, key, value);
        public static void SetString(string key, string value) => Set(s => s.String, key, value);
        public static void Save() { }
    }

    public static class Application
    {
        public static string persistentDataPath => Dir("GAME_PERSISTENT_DATA_PATH", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "persistent"));
        public static string dataPath => Dir("GAME_DATA_PATH", Path.Combine(AppContext.BaseDirectory, "Data"));
        static string Dir(string variable, string fallback)
        {
            var dir = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrEmpty(dir)) dir = fallback;
            Directory.CreateDirectory(dir);
            return dir;
        }
        public static void Quit() { Engine.Log("Application.Quit"); Engine.Quit = true; }
        /// <summary>
        /// This stub only logs the address, while Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Engine.Log("Application.OpenURL " + url);
    }

    public static class Handheld
    {
        /// <summary>
        /// This stub only logs a line, while Unity vibrates the device.
        /// </summary>
        public static void Vibrate() => Engine.Log("Handheld.Vibrate");
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
