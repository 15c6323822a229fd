/*
 * Stand-in for Unity's JsonUtility, built on Newtonsoft.Json with Unity's serialization rules:
 * only fields (public ones, and others marked [SerializeField], inherited ones included; not
 * static, readonly or [NonSerialized]) of primitive, string, enum, engine value and [Serializable]
 * types, and arrays/lists of those; no properties, no dictionaries, no null for strings, lists and
 * [Serializable] classes; ISerializationCallbackReceiver is called around writing and reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string ToJson(object obj) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, Formatting.None, s_Settings);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        /// <summary>
        /// Newtonsoft.Json also reads a top-level array or primitive into a list, array or
        /// primitive type. Unity's JsonUtility accepts only JSON that represents an object, and
        /// throws for anything else.
        /// </summary>
        public static object FromJson(string json, Type type) => JsonConvert.DeserializeObject(json, type, s_Settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);

        internal static object Create(Type type) => UnityContractResolver.Create(type);

        private class UnityContractResolver : DefaultContractResolver
        {
            private static bool IsSerializableType(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
                if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
                string asm = t.Assembly.GetName().Name;
                return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                    && asm != "System.Private.CoreLib" && !asm.StartsWith("System.");
            }

            private static bool IsElement(Type t) => !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                                                     && IsSerializableType(t);

            protected override JsonContract CreateContract(Type objectType)
            {
                var contract = base.CreateContract(objectType);
                if (contract is JsonObjectContract oc)
                {
                    oc.CreatorParameters.Clear();
                    oc.OverrideCreator = _ => Create(objectType);
                    if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                    {
                        oc.OnSerializingCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                        oc.OnDeserializedCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                    }
                }
                return contract;
            }

            /// <summary>A parameterless or all-optional constructor runs, so field initializers apply.</summary>
            public static object Create(Type type)
            {
                if (type.IsValueType) return Activator.CreateInstance(type);
                var ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .OrderBy(c => c.GetParameters().Length)
                    .FirstOrDefault(c => c.GetParameters().All(p => p.IsOptional));
                return ctor != null
                    ? ctor.Invoke(ctor.GetParameters().Select(p => p.DefaultValue).ToArray())
                    : RuntimeHelpers.GetUninitializedObject(type);
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    members.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly
                                    && !f.IsDefined(typeof(NonSerializedAttribute)) && IsSerializableType(f.FieldType)));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                property.ValueProvider = new NoNullValueProvider((FieldInfo)member);
                return property;
            }
        }

        /// <summary>Unity writes an empty value where a field holds null.</summary>
        private class NoNullValueProvider : IValueProvider
        {
            private readonly FieldInfo m_Field;

            public NoNullValueProvider(FieldInfo field)
            {
                m_Field = field;
            }

            public void SetValue(object target, object value) => m_Field.SetValue(target, value);

            public object GetValue(object target)
            {
                var value = m_Field.GetValue(target);
                if (value != null) return value;
                var t = m_Field.FieldType;
                if (t == typeof(string)) return "";
                if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
                return t.IsAbstract ? null : Create(t);
            }
        }
    }
}
