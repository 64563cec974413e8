// Stand-in for the Unity engine's scene objects (no renderer, no physics): Object, GameObject,
// components, MonoBehaviour with coroutines and SendMessage, Transform without matrices.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        /// <summary>As in Unity, a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if ((object)b == null) return !Alive(a);
            if ((object)a == null) return !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && !Alive(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>At once (Unity waits for the frame's end), whatever the delay.</summary>
        public static void Destroy(Object obj, float t = 0) { DestroyImmediate(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
        public static void DestroyImmediate(Object obj)
        {
            if (!Alive(obj)) return;
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                GameObject.scene.Remove(go);
                foreach (var t in go.transform.children.ToArray()) DestroyImmediate(t.gameObject);
                go.transform.SetParent(null);
                // Components are only marked destroyed: no OnDisable or OnDestroy is called here,
                // which Unity sends to a destroyed object's MonoBehaviours.
                foreach (var c in go.components) c.destroyed = true;
                Host.StopCoroutines(go);
            }
            else if (obj is Component c && c.gameObject != null)
            {
                // A Transform is removed like any other component in this stub, unlike Unity,
                // which refuses to destroy a Transform.
                c.gameObject.components.Remove(c);
                Host.StopCoroutines(c);
            }
        }

        public static Object Instantiate(Object original)
        {
            // A component is copied shallowly and keeps its gameObject, unlike Unity, which clones
            // the component's whole GameObject and returns the copy's component.
            if (!(original is GameObject g)) return (Object)original.MemberwiseClone();
            // The clone gets a fresh Transform with no children, and its MonoBehaviours get no
            // Awake, unlike Unity, which copies the hierarchy and the transform's values and
            // awakes the copies.
            var copy = new GameObject(g.name + "(Clone)") { tag = g.tag };
            foreach (var c in g.components.Where(c => !(c is Transform)))
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            scene.Add(this);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value) Host.StopCoroutines(this);
        }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        /// <summary>The active object with that name, or null.</summary>
        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An unknown tag gives null here, unlike Unity, which throws for a tag that is not
            // defined.
            return scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        /// <summary>By class name: the app's classes and the engine's.</summary>
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className) { return AddComponent(Host.FindType(className)); }
        /// <summary>Adds the component; a MonoBehaviour's Awake runs now when the object is active.</summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Host.Awake(mb);
            return c;
        }

        /// <summary>Calls the named method (private too) on every component; an IEnumerator result runs as a coroutine.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (var c in components.ToArray())
            {
                var m = Host.FindMethod(c.GetType(), methodName, true);
                if (m == null) continue;
                found = true;
                object r = Host.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;

        public Transform parent { get { return _parent; } }
        public void SetParent(Transform p)
        {
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Vector3 position
        {
            // Only the parent's position is added, not its rotation or scale as in Unity: a parent
            // at (1,0,0) with scale 2 and a localPosition of (1,0,0) gives (2,0,0) here but
            // (3,0,0) in Unity.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }
        /// <summary>Turns to face the target: yaw and pitch in degrees.</summary>
        public void LookAt(Transform target)
        {
            var d = target.position - position;
            localEulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }

    /// <summary>What StartCoroutine returns: a running IEnumerator with its nested ones.</summary>
    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal Coroutine waitFor;
        internal int resumeFrame;
        internal bool endOfFrame, done;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    /// <summary>Resumes a coroutine after this frame's OnGUI.</summary>
    public sealed class WaitForEndOfFrame { }
}
