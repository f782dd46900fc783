// Stand-in for the engine's player loop, written for this project: scenes that the host registers,
// Awake / Start / Update / LateUpdate, coroutines, Invoke, copies of objects and their destruction,
// in fixed simulated frames that the host advances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every simulated frame lasts exactly 0.025 seconds, so Time.deltaTime never varies here,
        /// unlike the engine, where the frame time changes from frame to frame.
        /// </summary>
        public const float FrameTime = 0.025f;
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<Type, MethodInfo[]> hooks = new Dictionary<Type, MethodInfo[]>();
        static bool building;
        internal static double time;

        /// <summary>The active root objects of the scene, in the order they were made.</summary>
        public static IEnumerable<GameObject> Roots { get { return roots.Where(r => r.activeSelf).ToList(); } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Destroys the scene's objects but those kept by DontDestroyOnLoad, then builds the named scene;
        /// Awake runs for its objects once the whole scene is built and wired.</summary>
        public static void LoadScene(string name)
        {
            // The new scene is built at once inside this call, whereas the engine's
            // SceneManager.LoadScene finishes loading on the next frame.
            foreach (GameObject root in roots.ToList())
                if (!root.persistent) DestroyNow(root);
            building = true;
            // A scene name that was never registered throws KeyNotFoundException here, where the
            // engine logs an error instead of throwing.
            try { scenes[name](); }
            finally { building = false; }
            AwakeActive();
        }

        /// <summary>Destroys every object, kept ones too, and sets the clock back: a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToList()) DestroyNow(root);
            behaviours.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
            time = 0;
        }

        /// <summary>Takes an object and its children out of the scene: a prefab, an asset with no lifecycle.</summary>
        public static GameObject MarkAsset(GameObject go)
        {
            roots.Remove(go);
            foreach (Transform t in go.transform.children) MarkAsset(t.gameObject);
            go.isAsset = true;
            behaviours.RemoveAll(b => b.gameObject == go);
            return go;
        }

        /// <summary>Advances simulated time frame by frame.</summary>
        public static void Advance(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++) Step();
        }

        /// <summary>One frame: Start for new components, Update, coroutines, LateUpdate, Invoke, then destruction.</summary>
        public static void Step()
        {
            time += FrameTime;
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.started || !b.awoken || !Live(b) || !b.enabled) continue;
                b.started = true;
                if (Hooks(b.GetType())[1] is MethodInfo start && Call(b, start) is IEnumerator routine)
                    StartCoroutine(b, routine, null);
            }
            RunHook(2);
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (time < c.resumeAt - 1e-6) continue;
                if (c.download != null) c.download.WaitDone();
                Resume(c);
            }
            RunHook(3);
            foreach (var call in invokes.ToList())
            {
                if (time < call.at - 1e-6) continue;
                invokes.Remove(call);
                if (!call.owner.destroyed) Call(call.owner, FindMethod(call.owner.GetType(), call.method));
            }
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            coroutines.RemoveAll(c => c.done);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void Track(Component c)
        {
            if (c is MonoBehaviour b && Hooks(b.GetType()).Any(h => h != null)) behaviours.Add(b);
        }

        /// <summary>Runs Awake for every tracked component that has become active in the scene, unless a scene is being built.</summary>
        internal static void AwakeActive()
        {
            if (building) return;
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.awoken || !Live(b)) continue;
                b.awoken = true;
                if (Hooks(b.GetType())[0] is MethodInfo awake) Call(b, awake);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner && c.methodName == methodName) c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float delay) { invokes.Add((owner, methodName, time + delay)); }

        internal static void Destroy(Object obj) { toDestroy.Add(obj); }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(AnyInstance))
                    if (m.Name == name) return m;
            return null;
        }

        /// <summary>Copies an object with its children and components; references inside the copied
        /// hierarchy point to the copies, and lists are copied, as the engine does.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            // Each instance field is carried over by MemberwiseClone, serialized or not, whereas
            // the engine's Instantiate copies only serialized fields and leaves the others at
            // their defaults; a list held in a readonly field stays shared between the original
            // and the copy.
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copies = new List<Component>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = CloneTree(original, parent, map, copies);
            foreach (Component c in copies)
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(AnyInstance))
                    {
                        object value = f.GetValue(c);
                        if (value is Object o && map.TryGetValue(o, out object mapped)) f.SetValue(c, mapped);
                        else if (value is IList list && f.FieldType.IsGenericType && !f.IsInitOnly)
                        {
                            IList fresh = (IList)Activator.CreateInstance(f.FieldType);
                            foreach (object item in list) fresh.Add(item is Object io && map.TryGetValue(io, out object m) ? m : item);
                            f.SetValue(c, fresh);
                        }
                    }
            foreach (Component c in copies) Track(c);
            building = wasBuilding;
            AwakeActive();
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map, List<Component> copies)
        {
            GameObject go = new GameObject(original.name);
            go.active = original.active;
            go.transform.parent = parent;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localScale = original.transform.localScale;
            go.transform.localRotation = original.transform.localRotation;
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component copy = c.Copy();
                copy.Attach(go);
                if (copy is MonoBehaviour b) { b.awoken = false; b.started = false; }
                go.components.Add(copy);
                map[c] = copy;
                copies.Add(copy);
            }
            foreach (Transform child in original.transform.children.ToList()) CloneTree(child.gameObject, go.transform, map, copies);
            return go;
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            foreach (Component comp in go.components) comp.destroyed = true;
            go.destroyed = true;
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && !b.gameObject.isAsset && !toDestroy.Contains(b.gameObject) && b.gameObject.activeInHierarchy;
        }

        static void RunHook(int index)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && b.enabled && Live(b) && Hooks(b.GetType())[index] is MethodInfo m) Call(b, m);
        }

        static void Resume(Coroutine c)
        {
            c.download = null;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { c.done = true; LogException(e); return; }
            object wait = c.routine.Current;
            if (wait is WWW www) c.download = www;
            // Whatever it waits for, a coroutine resumes on a later frame.
            c.resumeAt = time + Math.Max(wait is WaitForSeconds w ? w.seconds : 0, FrameTime);
        }

        static object Call(MonoBehaviour target, MethodInfo method)
        {
            try { return method.Invoke(target, null); }
            catch (Exception e) { LogException(e); return null; }
        }

        public static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.Log("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static MethodInfo[] Hooks(Type type)
        {
            if (!hooks.TryGetValue(type, out MethodInfo[] found))
            {
                // Only these four messages are looked up, so OnEnable, OnDisable, OnDestroy,
                // FixedUpdate and the engine's other messages are never called here, though the
                // engine calls them.
                found = new[] { "Awake", "Start", "Update", "LateUpdate" }.Select(name =>
                {
                    for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                        if (t.GetMethod(name, AnyInstance, null, Type.EmptyTypes, null) is MethodInfo m) return m;
                    return null;
                }).ToArray();
                hooks[type] = found;
            }
            return found;
        }
    }
}
