// Replaces the GameFramework / UnityGameFramework (UGF) framework's Utility (Json, Text), its Log and its Unity
// extension methods. Written from the callers in src/, not from the framework's source.
using UnityEngine;

namespace GameFramework
{
    public static class Utility
    {
        public static class Json
        {
            public static string ToJson(object obj)
            {
                return JsonUtility.ToJson(obj);
            }

            public static T ToObject<T>(string json)
            {
                return JsonUtility.FromJson<T>(json);
            }
        }

        public static class Text
        {
            /// <summary>
            /// A null format throws string.Format's ArgumentNullException here, where the
            /// framework's Text.Format throws a GameFrameworkException instead.
            /// </summary>
            public static string Format(string format, params object[] args)
            {
                return string.Format(format, args);
            }
        }
    }
}

namespace UnityGameFramework.Runtime
{
    using GameFramework;

    public static class Log
    {
        public static void Warning(string format, params object[] args)
        {
            Debug.LogWarning(args.Length == 0 ? format : Utility.Text.Format(format, args));
        }

        public static void Error(object message)
        {
            Debug.LogError(message);
        }
    }

    public static class UnityExtension
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }

            return component;
        }

        public static Vector2 ToVector2(this Vector3 vector3)
        {
            return new Vector2(vector3.x, vector3.z);
        }

        public static Vector3 ToVector3(this Vector2 vector2)
        {
            return new Vector3(vector2.x, 0f, vector2.y);
        }
    }
}
