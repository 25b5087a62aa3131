// Stands in for the Unity engine: its object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour). Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed; // the Destroy has taken effect

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => (object)o != null && !o.destroyed;

        public static bool operator ==(Object a, Object b) =>
            (object)a == null || (object)b == null ? !Alive(a) && !Alive(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            if (!obj) return;
            StandIn.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object here keeps its whole root across loads; Unity only warns for an
            // object that is not a root and does not keep it.
            go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => StandIn.Instantiate(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => StandIn.Instantiate(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            StandIn.Instantiate(original, null, true, position, rotation);

        internal virtual Object Copy() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        internal bool isPrefab;
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            this.components.Add(new Transform { gameObject = this });
            StandIn.roots.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Awake is only queued here, to run later; Unity calls it before AddComponent returns
            // when the object is active.
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) StandIn.awakeQueue.Add(mb);
            return c;
        }

        public static GameObject Find(string name) => StandIn.Live().FirstOrDefault(g => g.name == name);
        public static GameObject FindWithTag(string tag) => StandIn.Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => StandIn.Live().Where(g => g.tag == tag).ToArray();

        /// <summary>Calls the named method on every script of this object, private ones too, as
        /// physics does with OnTriggerEnter, OnTriggerExit and OnCollisionEnter.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A name no script has is passed over silently here; Unity's SendMessage by default
            // logs an error when nothing receives it.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = StandIn.Method(mb.GetType(), methodName);
                if (m != null) StandIn.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            StandIn.Resume(co);
            return co;
        }

        internal override Object Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class ScriptableObject : Object { }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
    }
}
