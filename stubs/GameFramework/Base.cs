// Replaces the GameFramework / UnityGameFramework (UGF) framework's entry point: the static GameEntry that finds
// the framework components by type, their base class, the Base component and the components that the game only
// fetches. Written from the callers in src/, not from the framework's source.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public static class GameEntry
    {
        private static readonly List<GameFrameworkComponent> s_Components = new List<GameFrameworkComponent>();

        /// <summary>
        /// The first live component of that type; components destroyed since (Engine.Reset) are dropped first.
        /// </summary>
        public static T GetComponent<T>() where T : GameFrameworkComponent
        {
            s_Components.RemoveAll(component => component == null);
            return (T)s_Components.Find(component => component is T);
        }

        internal static void RegisterComponent(GameFrameworkComponent component)
        {
            s_Components.Add(component);
        }

        /// <summary>
        /// A type of the loaded assemblies by its full name or its own name (procedures, UI form logics, UI group
        /// helpers are named this way by the launch scene and the asset names).
        /// </summary>
        internal static Type FindType(string typeName)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(assembly => assembly.GetTypes())
                .First(type => type.FullName == typeName || type.Name == typeName);
        }
    }

    public abstract class GameFrameworkComponent : MonoBehaviour
    {
        protected virtual void Awake()
        {
            GameEntry.RegisterComponent(this);
        }
    }

    public sealed class BaseComponent : GameFrameworkComponent
    {
        public bool EditorResourceMode { get; set; }
    }

    public sealed class ConfigComponent : GameFrameworkComponent
    {
    }

    public sealed class DataNodeComponent : GameFrameworkComponent
    {
    }

    public sealed class DebuggerComponent : GameFrameworkComponent
    {
    }

    public sealed class DownloadComponent : GameFrameworkComponent
    {
    }

    public sealed class NetworkComponent : GameFrameworkComponent
    {
    }

    public sealed class ObjectPoolComponent : GameFrameworkComponent
    {
    }

    public sealed class WebRequestComponent : GameFrameworkComponent
    {
    }
}
