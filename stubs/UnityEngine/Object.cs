// A plain stand-in for the Unity engine, not the engine: objects, game objects, components and
// behaviours, with only the members that the game's scripts and the host call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's object model, with every game object, search, copy, destroy and
    /// coroutine call routed through one shared Engine registry. A game object keeps its components
    /// in a list whose first entry is always the Transform added by its constructor.
    /// </summary>
    public enum HideFlags { None = 0, DontSave = 52 }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    /// <summary>
    /// A destroyed object compares equal to null and is false in a test, as in the engine.
    /// </summary>
    public class Object
    {
        [NonSerialized] string m_Name = "";
        [NonSerialized] internal bool destroyed;
        public HideFlags hideFlags;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other == null ? IsNull(this) : ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
                Engine.pendingDestroys.Add(obj);
        }

        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its root as kept here, unlike Unity, which keeps only root
            // objects and warns for any other.
            if (go)
                go.transform.root.gameObject.keptOnLoad = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            // Only components are searched, so asking for GameObject gives an empty array here,
            // unlike Unity, which returns the active game objects.
            foreach (GameObject go in Engine.gameObjects.ToList())
            {
                if (go && go.activeInHierarchy)
                    found.AddRange(go.components.Where(c => c && type.IsInstanceOfType(c)));
            }
            Array array = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
                array.SetValue(found[i], i);
            return (Object[])array;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Copy(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Copy(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Copy(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Engine.Copy(original, parent, true, position, rotation);
        }

        /// <summary>Called once when the object goes; components override it to unregister.</summary>
        internal virtual void OnDestroyed() { }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool keptOnLoad;
        bool m_Active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("GameObject") { }

        public GameObject(string name)
        {
            this.name = name;
            Engine.gameObjects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get { return m_Active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Waking an object wakes what it holds; putting it to sleep ends their coroutines.</summary>
        public void SetActive(bool value)
        {
            if (m_Active == value)
                return;
            m_Active = value;
            if (value)
                Engine.AwakeTree(this);
            else
                Engine.StopCoroutinesUnder(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(required.m_Type0) == null)
                    AddComponent(required.m_Type0);
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            component.OnAdded();
            Engine.Added(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>() { return components.Where(c => c).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>Self first, then depth first; objects that are not active are left out.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy)
                return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform)
                Collect(child.gameObject, found);
        }

        /// <summary>An active object by name, or by a path "A/B/C" from a root.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject root in Engine.gameObjects.Where(g => g && g.transform.parent == null && g.name == parts[0]).ToList())
                {
                    Transform t = root.transform;
                    for (int i = 1; i < parts.Length && t != null; i++)
                        t = t.Find(parts[i]);
                    if (t != null && t.gameObject.activeInHierarchy)
                        return t.gameObject;
                }
                return null;
            }
            return Engine.gameObjects.FirstOrDefault(g => g && g.name == name && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return Engine.gameObjects.Where(g => g && g.tag == tag && g.activeInHierarchy).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } internal set { m_GameObject = value; } }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        /// <summary>Called when the component is put on its object.</summary>
        internal virtual void OnAdded() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        [NonSerialized] internal bool awoken;

        /// <summary>Called once, when its object is first awake and active.</summary>
        internal virtual void Wake() { }
    }

    /// <summary>
    /// The game's scripts: the player loop finds Awake, Start, Update, LateUpdate, OnDestroy and the
    /// physics messages by name, private or public.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        internal override void Wake() { Engine.Send(this, "Awake", null); }

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Engine.FindMessage(GetType(), methodName);
            Coroutine c = StartCoroutine((System.Collections.IEnumerator)method.Invoke(this, null));
            c.methodName = methodName;
            return c;
        }

        /// <summary>Stops the routines of this behaviour that StartCoroutine(string) started under that name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this && c.methodName == methodName))
                c.done = true;
        }

        /// <summary>Stops that very enumerator; a new one made by the same method stops nothing.</summary>
        public void StopCoroutine(System.Collections.IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.routine == routine))
                c.done = true;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }
    }
}
