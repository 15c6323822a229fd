/*
 * Stand-in for Unity's player: the player loop that sends the script messages (Awake, OnEnable,
 * Start, Update, LateUpdate, OnDisable, OnDestroy), runs coroutines, InvokeRepeating and deferred destroys,
 * builds the scenes and prefab instances that the host registers, and applies the placeholder rules
 * for content that Unity would load from a scene or a prefab. Stand-in only; not part of Unity's API.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game time that one frame advances.</summary>
        public const float FrameTime = 1f / 30f;

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Action<GameObject>> s_Assets = new Dictionary<string, Action<GameObject>>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Called once per frame after Update; what advances with the frames hooks in here.</summary>
        public static event Action Frame;

        /// <summary>Called by Reset, so that the other stand-ins drop their state too.</summary>
        public static event Action Resetting;

        private class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public Action action;
            public float time;
            public float repeat;
        }

        #region Host controls

        public static void RegisterScene(string sceneAssetName, Action build) => s_Scenes[sceneAssetName] = build;

        /// <summary>
        /// Runs only the builder registered under this name and keeps every object already in the
        /// scene. Unity's SceneManager.LoadScene, in its default single mode, destroys the objects
        /// of the current scene first.
        /// </summary>
        public static bool LoadScene(string sceneAssetName)
        {
            if (!s_Scenes.TryGetValue(sceneAssetName, out var build)) return false;
            build();
            return true;
        }

        public static void RegisterAsset(string assetPath, Action<GameObject> setup) => s_Assets[assetPath] = setup;

        /// <summary>A fresh placeholder instance of a prefab, in the scene.</summary>
        public static GameObject CreateAsset(string assetPath) => CreatePlaceholder(assetPath, true);

        internal static GameObject CreatePlaceholder(string assetPath, bool inScene)
        {
            var go = new GameObject(Path.GetFileNameWithoutExtension(assetPath), false) { placeholder = true };
            if (inScene) Register(go);
            if (s_Assets.TryGetValue(assetPath, out var setup)) setup(go);
            return go;
        }

        public static void After(float seconds, Action action) =>
            s_Invokes.Add(new InvokeCall { action = action, time = Time.time + seconds, repeat = -1 });

        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - FrameTime * 0.5f) Step();
        }

        /// <summary>
        /// FixedUpdate is never sent in this loop, and game time grows by the fixed FrameTime on
        /// each step. In Unity, the frame's time follows real time.
        /// </summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            RunStarts();
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update", null);
            }
            Frame?.Invoke();
            // With no physics step, a coroutine that yields WaitForFixedUpdate resumes here
            // together with those that yield null, on the first frame after the yield. Unity
            // resumes it after FixedUpdate instead.
            ResumeCoroutines(c => (c.wait == null || c.wait is WaitForFixedUpdate) && Time.frameCount > c.frame
                || c.wait is WaitForSeconds && Time.time >= c.resumeAt);
            RunInvokes();
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate", null);
            }
            ResumeCoroutines(c => c.wait is WaitForEndOfFrame);
            foreach (var o in s_PendingDestroy.ToArray()) DestroyNow(o);
            s_PendingDestroy.Clear();
        }

        public static void Pause(bool pause) => Broadcast("OnApplicationPause", pause);

        public static void Quit()
        {
            Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Every object is marked destroyed without being sent OnDisable or OnDestroy. Unity sends
        /// those messages to a scene's behaviours when it unloads the scene.
        /// </summary>
        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (var go in s_Objects) go.destroyed = true;
            foreach (var mb in s_Behaviours) mb.destroyed = true;
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_Scenes.Clear();
            s_Assets.Clear();
            Time.Reset();
            PlayerPrefs.Reload();
        }

        private static void Broadcast(string message, object arg)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (!mb.destroyed) Call(mb, message, arg);
            }
        }

        #endregion

        #region Objects

        internal static IEnumerable<GameObject> AllGameObjects() => s_Objects.Where(g => !g.destroyed);

        internal static IEnumerable<Component> AllComponents() => AllGameObjects().SelectMany(g => g.components).Where(c => !c.destroyed);

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            s_Objects.Add(go);
        }

        internal static IEnumerable<GameObject> Descendants(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            yield return go;
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.destroyed || !includeInactive && !child.gameObject.activeSelf) continue;
                foreach (var d in Descendants(child.gameObject, includeInactive)) yield return d;
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb) || !c.gameObject.inScene) return;
            s_Behaviours.Add(mb);
            if (!c.gameObject.activeInHierarchy) return;
            Awake(mb);
            if (mb.enabled && !mb.destroyed) Enable(mb);
        }

        private static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake", null);
        }

        private static void Enable(MonoBehaviour mb)
        {
            if (mb.onEnableCalled) return;
            mb.onEnableCalled = true;
            Call(mb, "OnEnable", null);
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable", null);
        }

        internal static void OnActiveChanged(GameObject go, bool becameActive)
        {
            if (!go.inScene) return;
            foreach (var g in ActiveSubtree(go).ToArray())
            {
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.destroyed) continue;
                    if (becameActive)
                    {
                        Awake(mb);
                        if (mb.enabled && !mb.destroyed) Enable(mb);
                    }
                    else
                    {
                        if (mb.enabled) Disable(mb);
                        StopAllCoroutines(mb);
                    }
                }
            }
        }

        /// <summary>The objects whose activeInHierarchy follows go's: go and its children that are active themselves.</summary>
        private static IEnumerable<GameObject> ActiveSubtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.Where(c => !c.destroyed && c.gameObject.activeSelf).ToArray())
            {
                foreach (var d in ActiveSubtree(child.gameObject)) yield return d;
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !b.gameObject.inScene || !b.gameObject.activeInHierarchy) return;
            Awake(mb);
            if (mb.enabled) Enable(mb);
            else Disable(mb);
        }

        internal static void DestroyDeferred(Object obj)
        {
            if (!s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                    foreach (var c in go.components.ToArray()) DestroyComponent(c);
                    go.transform.m_Parent?.children.Remove(go.transform);
                    go.destroyed = true;
                    s_Objects.Remove(go);
                    break;
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enabled && c.gameObject.activeInHierarchy) Disable(mb);
                if (mb.awoken) Call(mb, "OnDestroy", null);
                StopAllCoroutines(mb);
                s_Invokes.RemoveAll(i => i.owner == mb);
                s_Behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            switch (original)
            {
                case GameObject go:
                    return CloneGameObject(go, parent);
                case Component c:
                    var map = new Dictionary<Object, Object>();
                    CloneGameObject(c.gameObject, parent, map);
                    return map[c];
                default:
                    return original.CloneShallow();
            }
        }

        private static GameObject CloneGameObject(GameObject original, Transform parent, Dictionary<Object, Object> map = null)
        {
            map ??= new Dictionary<Object, Object>();
            var root = CopyTree(original, map);
            root.name = original.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>())
            {
                for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var copy)) f.SetValue(c, copy);
                    }
                }
            }
            if (parent != null) root.transform.SetParent(parent, false);
            foreach (var go in map.Values.OfType<GameObject>()) Register(go);
            foreach (var c in map.Values.OfType<Component>()) OnComponentAdded(c);
            return root;
        }

        private static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name, false) { placeholder = original.placeholder, tag = original.tag, layer = original.layer };
            go.SetActive(original.activeSelf);
            map[original] = go;
            var t = (RectTransform)go.transform;
            var o = (RectTransform)original.transform;
            map[o] = t;
            t.localPosition = o.localPosition;
            t.localRotation = o.localRotation;
            t.localScale = o.localScale;
            t.sizeDelta = o.sizeDelta;
            t.anchorMin = o.anchorMin;
            t.anchorMax = o.anchorMax;
            t.pivot = o.pivot;
            foreach (var c in original.components.Skip(1).Where(c => !c.destroyed))
            {
                var copy = (Component)c.CloneShallow();
                copy.gameObject = go;
                if (copy is MonoBehaviour mb) mb.awoken = mb.started = mb.onEnableCalled = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in o.children.Where(c => !c.destroyed))
            {
                CopyTree(child.gameObject, map).transform.SetParent(t, false);
            }
            return go;
        }

        #endregion

        #region Placeholders

        internal static GameObject CreatePlaceholderChild(Transform parent, string name)
        {
            var go = new GameObject(name, false) { placeholder = true };
            if (parent.gameObject.inScene) Register(go);
            go.transform.SetParent(parent, false);
            return go;
        }

        internal static bool CanAddPlaceholder(Type type) =>
            typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Transform).IsAssignableFrom(type);

        /// <summary>
        /// Engine-typed inspector fields of a component on a placeholder get placeholders, arrays and
        /// lists of them are left empty, and strings and [Serializable] classes get default values, as
        /// Unity's serializer gives them.
        /// </summary>
        internal static void FillPlaceholderFields(Component c)
        {
            for (var type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))
                        || f.GetValue(c) != null)
                    {
                        continue;
                    }
                    var ft = f.FieldType;
                    if (ft.IsArray && IsEngineObjectType(ft.GetElementType()))
                    {
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsEngineObjectType(ft.GetGenericArguments()[0]))
                    {
                        f.SetValue(c, Activator.CreateInstance(ft));
                    }
                    else if (ft == typeof(string))
                    {
                        f.SetValue(c, "");
                    }
                    else if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false)
                             && !typeof(Object).IsAssignableFrom(ft) && !ft.Assembly.GetName().Name.StartsWith("System"))
                    {
                        f.SetValue(c, JsonUtility.Create(ft));
                    }
                    else if (IsEngineObjectType(ft) && !ft.IsAbstract)
                    {
                        // An unassigned engine-typed field gets a fresh placeholder here, whereas
                        // Unity leaves such a field null. For a GameObject field this is a new
                        // child named after the field. For a component field it is that type
                        // looked up on such a child. Any other engine type gets a bare instance.
                        f.SetValue(c, ft == typeof(GameObject) ? CreatePlaceholderChild(c.transform, f.Name)
                            : typeof(Component).IsAssignableFrom(ft) ? CreatePlaceholderChild(c.transform, f.Name).GetComponent(ft)
                            : Activator.CreateInstance(ft, true));
                    }
                }
            }
        }

        private static bool IsEngineObjectType(Type t) =>
            t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t) && t.Namespace != null
            && (t.Namespace.StartsWith("UnityEngine") || t.Namespace == "TMPro" || t.Namespace.StartsWith("DG.Tweening"));

        #endregion

        #region Messages

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
            }
            return s_Methods[(type, name)] = m;
        }

        /// <summary>Calls a script message by name, as Unity does; an exception is logged, not thrown.</summary>
        internal static void Call(MonoBehaviour mb, string name, object arg)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            try
            {
                var result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine && name == "Start") StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = s_Behaviours.Where(mb => !mb.started && mb.isActiveAndEnabled).ToArray();
                if (pending.Length == 0) return;
                foreach (var mb in pending)
                {
                    if (mb.started || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
        }

        #endregion

        #region Coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>Runs a coroutine until it waits for something that is not yet done.</summary>
        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                c.wait = current;
                c.frame = Time.frameCount;
                switch (current)
                {
                    case Coroutine inner when !inner.done:
                        return;
                    case Coroutine _:
                        continue;
                    case CustomYieldInstruction _:
                        return;
                    case IEnumerator nested:
                        c.stack.Push(nested);
                        continue;
                    case WaitForSeconds s:
                        c.resumeAt = Time.time + s.seconds;
                        return;
                    default:
                        return;
                }
            }
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            s_Coroutines.Remove(c);
        }

        private static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                bool go = c.wait is Coroutine inner ? inner.done
                    : c.wait is CustomYieldInstruction y ? !y.keepWaiting
                    : ready(c);
                if (go) Advance(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            foreach (var c in s_Coroutines.Where(c => c.owner == owner && c == routine).ToArray()) Finish(c);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var c in s_Coroutines.Where(c => c.owner == owner).ToArray()) Finish(c);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat) =>
            s_Invokes.Add(new InvokeCall { owner = owner, method = method, time = Time.time + time, repeat = repeat });

        private static void RunInvokes()
        {
            foreach (var i in s_Invokes.Where(i => Time.time >= i.time - 1e-4f).ToArray())
            {
                if (!s_Invokes.Contains(i)) continue;
                if (i.repeat > 0) i.time += i.repeat;
                else s_Invokes.Remove(i);
                if (i.owner == null) i.action();
                else if (!i.owner.destroyed) Call(i.owner, i.method, null);
            }
        }

        #endregion
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public void Reset()
        {
        }
    }
}
