// Stand-in for the Unity player (no renderer, no physics): the frame loop that runs the scripts'
// Awake/Start/Update/coroutines/OnGUI, the input the host queues, and GUI controls that draw nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>The Unity player's part: paths, screen, frames and input, driven by the host.</summary>
    public static class Host
    {
        public static string packagePath = "", resourcesPath = "";
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "UnityPersistent");
        public static int screenWidth = 720, screenHeight = 1280;
        public static bool quit;
        internal static int frameCount;

        static readonly List<Coroutine> routines = new List<Coroutine>();
        static bool inFrame, atEndOfFrame;
        static List<string> queuedClicks = new List<string>(), clicks = new List<string>();
        static float qdx, qdy, qscroll, dx, dy, scroll;
        static bool qdrag, drag;
        static List<KeyCode> queuedKeys = new List<KeyCode>(), keys = new List<KeyCode>();

        public static void QueueClick(string textOrTextureName) { queuedClicks.Add(textOrTextureName); }
        public static void QueueDrag(float dx, float dy) { qdrag = true; qdx += dx; qdy += dy; }
        public static void QueueScroll(float amount) { qscroll += amount; }
        public static void QueueKey(KeyCode key) { queuedKeys.Add(key); }

        /// <summary>One frame: Start (once), Update, coroutines, OnGUI, end-of-frame waits.</summary>
        public static void Frame()
        {
            frameCount++;
            inFrame = true;
            clicks = queuedClicks; queuedClicks = new List<string>();
            keys = queuedKeys; queuedKeys = new List<KeyCode>();
            drag = qdrag; dx = qdx; dy = qdy; scroll = qscroll;
            qdrag = false; qdx = qdy = qscroll = 0;
            var behaviours = Behaviours();
            foreach (var mb in behaviours.Where(Live))
            {
                // Only enabled behaviours on active objects reach this call, so a disabled script
                // gets no Awake here, whereas Unity calls Awake for a disabled component of an
                // active GameObject.
                Awake(mb);
                if (mb.started) continue;
                mb.started = true;
                var m = FindMethod(mb.GetType(), "Start", false);
                if (m != null && Call(mb, m, null) is IEnumerator e) StartCoroutine(mb, e);
            }
            // Only Update is sent in this stub, whereas Unity would also call FixedUpdate and
            // LateUpdate, so those methods never run.
            Send(behaviours, "Update");
            foreach (var c in routines.ToArray())
                if (!c.done && !c.endOfFrame && c.resumeFrame <= frameCount && (c.waitFor == null || c.waitFor.done)) Step(c);
            // OnGUI runs once a frame here, whereas Unity calls it several times a frame, once for
            // each GUI event such as layout and repaint.
            Send(behaviours, "OnGUI");
            atEndOfFrame = true;
            foreach (var c in routines.ToArray())
                if (!c.done && c.endOfFrame && c.resumeFrame <= frameCount) Step(c);
            routines.RemoveAll(c => c.done);
            clicks.Clear(); keys.Clear();
            drag = false; dx = dy = scroll = 0;
            inFrame = atEndOfFrame = false;
        }

        /// <summary>Frames for that long (wall clock), about 16 ms apart; stops early when the app quits.</summary>
        public static void Run(float seconds) { RunUntil(() => false, seconds); }

        /// <summary>Frames until done() holds (true) or the time is up (false).</summary>
        public static bool RunUntil(Func<bool> done, float timeoutSeconds)
        {
            var w = Stopwatch.StartNew();
            while (!done())
            {
                if (quit || w.Elapsed.TotalSeconds >= timeoutSeconds) return false;
                Frame();
                Thread.Sleep(16); // about 60 frames a second, as on the phone
            }
            return true;
        }

        /// <summary>A new empty scene: every object and coroutine gone, input cleared, PlayerPrefs reloaded.</summary>
        public static void Reset()
        {
            foreach (var g in GameObject.scene.ToArray()) Object.DestroyImmediate(g);
            routines.Clear();
            queuedClicks.Clear(); queuedKeys.Clear();
            qdrag = false; qdx = qdy = qscroll = 0;
            quit = false;
            GUI.skin = null;
            PlayerPrefs.prefs = null;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        static void Send(List<MonoBehaviour> behaviours, string method)
        {
            foreach (var mb in behaviours)
            {
                if (!mb.started || !Live(mb)) continue;
                var m = FindMethod(mb.GetType(), method, false);
                if (m != null) Call(mb, m, null);
            }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            var m = FindMethod(mb.GetType(), "Awake", false);
            if (m != null) Call(mb, m, null);
        }

        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>The named instance method, private ones and base classes' too: without parameters, or (withArg)
        /// with one parameter first, else without.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            if (methods.TryGetValue((type, name, withArg), out var found)) return found;
            var all = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= (withArg ? 1 : 0)));
            found = all.OrderBy(m => -m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name, withArg)] = found;
        }

        /// <summary>Calls a script method; an exception is logged (as Unity does) and the frame goes on.</summary>
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
            return null;
        }

        static void LogException(Exception e) { Console.Out.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>A component class by name, from every loaded assembly.</summary>
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                t = all.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (t != null) return types[name] = t;
            }
            throw new ArgumentException("AddComponent: no component class named " + name);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Object owner)
        {
            foreach (var c in routines)
                if (c.owner == owner || c.owner.gameObject == owner) c.done = true;
        }

        /// <summary>Runs a coroutine to its next wait: null or anything else waits a frame, WaitForEndOfFrame for this
        /// frame's end, a Coroutine for its end; a yielded IEnumerator (a WWW too) runs nested.</summary>
        static void Step(Coroutine c)
        {
            c.waitFor = null;
            while (c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); c.done = true; return; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is Coroutine w && w.done) continue;
                c.waitFor = y as Coroutine;
                c.endOfFrame = y is WaitForEndOfFrame;
                c.resumeFrame = c.endOfFrame && inFrame && !atEndOfFrame ? frameCount : frameCount + 1;
                return;
            }
            c.done = true;
        }

        internal static bool Clicked(string name)
        {
            // Remove takes the queued click out, so when two buttons in one frame share a text or
            // texture name, only the first one asked returns true, whereas Unity would judge each
            // button by where it sits.
            return name != null && clicks.Remove(name);
        }

        internal static bool KeyDown(KeyCode k) { return keys.Contains(k); }
        internal static bool Dragging { get { return drag; } }
        internal static float Axis(string name)
        {
            return name == "Mouse X" ? dx : name == "Mouse Y" ? dy : name == "Mouse ScrollWheel" ? scroll : 0;
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>What the host queued for this frame: a drag holds the button (one finger moving) with the
    /// mouse axes; the wheel; keys.</summary>
    public static class Input
    {
        /// <summary>
        /// The pointer is always at the centre of the screen, e.g. (360, 640, 0) at 720×1280,
        /// whereas Unity reports where the mouse really is.
        /// </summary>
        public static Vector3 mousePosition { get { return new Vector3(Host.screenWidth / 2f, Host.screenHeight / 2f, 0); } }
        public static float GetAxis(string axisName) { return Host.Axis(axisName); }
        public static bool GetMouseButton(int button) { return button == 0 && Host.Dragging; }
        public static bool GetKeyDown(KeyCode key) { return Host.KeyDown(key); }
        public static int touchCount { get { return Host.Dragging ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            // Every touch has phase Moved and sits at the screen centre, whereas Unity reports
            // Began on a touch's first frame and the finger's real position.
            return new Touch { phase = TouchPhase.Moved, position = mousePosition };
        }
    }

    public class GUISkin : Object { }
    public class GUILayoutOption { }

    /// <summary>Draws nothing; a Button is true once when the host queued a click on its text or texture name.</summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static GUISkin skin;
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return Host.Clicked(text); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { func(id); return clientRect; }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(string style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(string style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static bool Button(Texture image, params GUILayoutOption[] options) { return image != null && Host.Clicked(image.name); }
        /// <summary>
        /// The width is ignored, and so is the height below, so the options carry no size, whereas
        /// Unity's options fix the control's size in the layout.
        /// </summary>
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }
}
