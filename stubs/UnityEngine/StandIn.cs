// Stands in for the Unity engine: the frame loop, scene loading and Instantiate. Not the engine.
// StandIn itself is the host's handle on the world: Unity has no such class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class StandIn
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene;
        static int frame;

        /// <summary>The name of the scene loaded last.</summary>
        public static string LoadedScene { get; private set; }

        /// <summary>Registers what a scene holds: build makes its objects when it loads.</summary>
        public static void Scene(string name, Action build) => scenes[name] = build;

        /// <summary>Takes an object out of every scene: found by no lookup, never updated, only instantiated.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isPrefab = true;
            roots.Remove(go);
            return go;
        }

        /// <summary>Empties the world so that a test starts clean.</summary>
        public static void Reset()
        {
            roots.Clear(); awakeQueue.Clear(); destroyQueue.Clear(); coroutines.Clear(); scenes.Clear();
            pendingScene = LoadedScene = null;
            Input.Reset();
            Cursor.lockState = CursorLockMode.None;
            RenderSettings.fogDensity = 0.01f;
            RenderSettings.fogColor = Color.white;
            RenderSettings.skybox = null;
            Physics.gravity = new Vector3(0, -9.81f, 0);
        }

        /// <summary>Runs one frame: Awake, Start, Update, coroutines, end of frame, Destroys, then a scene load.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.deltaTime = deltaTime;
            frame++;
            FlushAwake();
            foreach (MonoBehaviour mb in Scripts())
                if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start"); }
            // Frame calls only Start and Update on scripts. Unity also calls LateUpdate after
            // every Update and FixedUpdate on its physics steps; this stub never invokes either.
            foreach (MonoBehaviour mb in Scripts())
                if (mb.started && Runs(mb)) Call(mb, "Update");
            foreach (Coroutine co in coroutines.Where(c => !(c.routine.Current is WaitForEndOfFrame) && c.frame < frame).ToList()) Resume(co);
            foreach (Coroutine co in coroutines.Where(c => c.routine.Current is WaitForEndOfFrame && c.frame <= frame).ToList()) Resume(co);
            Input.EndFrame();
            List<Object> doomed = destroyQueue.ToList();
            destroyQueue.Clear();
            doomed.ForEach(DestroyNow);
            if (pendingScene == null) return;
            LoadedScene = pendingScene;
            pendingScene = null;
            roots.Where(g => !g.keptOnLoad).ToList().ForEach(DestroyNow);
            if (scenes.TryGetValue(LoadedScene, out Action build)) build();
            FlushAwake();
        }

        /// <summary>Runs n frames of the same length.</summary>
        public static void Frames(int n, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < n; i++) Frame(deltaTime);
        }

        internal static IEnumerable<GameObject> All()
        {
            var stack = new Stack<Transform>(roots.Select(g => g.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        internal static IEnumerable<GameObject> Live() => All().Where(g => g.activeInHierarchy).ToList();

        static List<MonoBehaviour> Scripts() => All().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        // As in Unity, a script whose Destroy waits for the end of the frame still starts and updates.
        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        static void FlushAwake()
        {
            while (awakeQueue.Count > 0)
            {
                List<MonoBehaviour> queued = awakeQueue.ToList();
                awakeQueue.Clear();
                foreach (MonoBehaviour mb in queued)
                    if (!mb.destroyed && roots.Contains(mb.transform.root.gameObject)) Awake(mb);
            }
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void Resume(Coroutine co)
        {
            coroutines.Remove(co);
            if (!co.owner || !co.owner.gameObject.activeInHierarchy || !co.routine.MoveNext()) return;
            co.frame = frame;
            coroutines.Add(co);
        }

        /// <summary>
        /// Objects are only marked and unlinked here. No OnDisable or OnDestroy is called, whereas
        /// Unity sends OnDestroy to destroyed scripts.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                go.components.ForEach(c => c.destroyed = true);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        internal static T Instantiate<T>(T original, Transform parent, bool setPose, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return (T)original.Copy();
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            else if (!source.isPrefab)
            {
                copy.transform.position = source.transform.position;
                copy.transform.rotation = source.transform.rotation;
            }
            if (setPose)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            foreach (Component c in map.Values.OfType<Component>()) Relink(c, map);
            // Awake runs at once on every script in the copy, even on an inactive object, as it
            // also does in FlushAwake. Unity delays an inactive object's Awake until the object is
            // activated.
            foreach (MonoBehaviour mb in map.Values.OfType<MonoBehaviour>().ToList()) Awake(mb);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                var k = (Component)c.Copy();
                k.gameObject = go;
                go.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        // Fields that point inside the original point to the copy, as in Unity; arrays are copied.
        static void Relink(Component c, Dictionary<Object, Object> map)
        {
            if (c is Transform) return;
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object r)) f.SetValue(c, r);
                    else if (v is Array a)
                    {
                        var b = (Array)a.Clone();
                        for (int i = 0; i < b.Length; i++)
                            if (b.GetValue(i) is Object e && map.TryGetValue(e, out Object s)) b.SetValue(s, i);
                        f.SetValue(c, b);
                    }
                }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            MethodInfo m = null;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m != null) Call(mb, m, null);
        }

        internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            // The script's own exception is rethrown, so it aborts the whole frame and fails the
            // test. Unity logs an exception from a callback and goes on with the other scripts.
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
