/*
 * Stand-in for Unity's runtime services: Time (a fixed step per frame of the stand-in's player
 * loop), Screen (1080x1920), Application, Debug (writes to standard output), PlayerPrefs (kept in
 * one JSON file), Resources.Load (placeholder prefabs), and the script attributes and interfaces
 * that the project's code carries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// This equals deltaTime because the stub has no time scale, while in Unity the two differ
        /// whenever Time.timeScale is not 1.
        /// </summary>
        public static float unscaledDeltaTime => deltaTime;
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step;
            time += step;
        }

        internal static void Reset()
        {
            time = deltaTime = 0f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static bool isEditor => false;

        /// <summary>The project's ads and billing paths are the Android ones.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        private static void Write(LogType type, object message)
        {
            Console.WriteLine(type == LogType.Log ? message?.ToString() : $"[{type}] {message}");
        }

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
    }

    /// <summary>
    /// Kept in PlayerPrefs.json in the folder named by the environment variable RESTAURANT_PREFS_DIR
    /// (default: the working folder); written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;

        private static string FilePath =>
            Path.Combine(Environment.GetEnvironmentVariable("RESTAURANT_PREFS_DIR") ?? Directory.GetCurrentDirectory(), "PlayerPrefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = File.Exists(FilePath)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, object>();
                return s_Values;
            }
        }

        internal static void Reload() => s_Values = null;

        public static void SetInt(string key, int value) => Values[key] = (long)value;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }

    public static class Resources
    {
        /// <summary>A placeholder prefab (not in the scene) with what the host registered for the path.</summary>
        public static Object Load(string path, Type systemTypeInstance) => Engine.CreatePlaceholder(path, false);

        /// <summary>A prefab's component, or a blank asset of any other type.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(GameObject) && !typeof(Component).IsAssignableFrom(typeof(T)))
            {
                // An asset that is neither a GameObject nor a component comes back as a new blank
                // instance whatever the path, whereas Unity returns null when nothing is stored at
                // that path.
                return (T)Activator.CreateInstance(typeof(T), true);
            }
            // A placeholder GameObject is made for any path, so loading a GameObject never gives
            // null for a missing asset, as Unity would.
            var go = Engine.CreatePlaceholder(path, false);
            return go as T ?? go.GetComponent(typeof(T)) as T;
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }

        public AddComponentMenu(string menuName, int order)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteAlways : Attribute
    {
    }
}
