// Stand-in for the rest of the Unity engine the scripts call (no renderer, no physics): Application,
// Screen, Debug, PlayerPrefs (a file), materials and renderers that only keep their values, Camera
// arithmetic, a Physics that hits nothing, and the Android bridge that only prints its calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static string persistentDataPath { get { return Host.persistentDataPath; } }
        public static string dataPath { get { return Host.packagePath; } }
        /// <summary>The app runs its phone (Android) branches.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static void Quit() { Host.quit = true; }
    }

    public static class Screen
    {
        public static int width { get { return Host.screenWidth; } }
        public static int height { get { return Host.screenHeight; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogError(object message) { Console.Out.WriteLine(message); }
    }

    /// <summary>Kept in persistentDataPath/PlayerPrefs.txt, one escaped key=value a line.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> prefs;
        static string file { get { return Path.Combine(Host.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Prefs()
        {
            if (prefs != null) return prefs;
            prefs = new Dictionary<string, string>();
            if (File.Exists(file))
                foreach (var l in File.ReadAllLines(file).Where(l => l.Contains('=')))
                    prefs[Uri.UnescapeDataString(l.Substring(0, l.IndexOf('=')))] = Uri.UnescapeDataString(l.Substring(l.IndexOf('=') + 1));
            return prefs;
        }

        public static void SetString(string key, string value) { Prefs()[key] = value; }
        public static void DeleteAll() { Prefs().Clear(); }
        public static void Save()
        {
            Directory.CreateDirectory(Host.persistentDataPath);
            File.WriteAllLines(file, Prefs().Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }
    }

    /// <summary>No GPU: a shader is only its name.</summary>
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static void WarmupAllShaders() { }
    }

    /// <summary>Keeps the values set on it; nothing draws them.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public void SetFloat(string propertyName, float value) { values[propertyName] = value; }
        public void SetColor(string propertyName, Color value) { values[propertyName] = value; }
        public void SetTexture(string propertyName, Texture value) { values[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return values.TryGetValue(propertyName, out var v) ? (Texture)v : null; }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public int sortingOrder;
        /// <summary>Unity copies the shared material here; the stand-in hands the shared one on.</summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public int fontSize;
        public Color color = Color.white;
        public TextAnchor anchor;
    }

    public class Collider : Component { }
    public class MeshCollider : Collider { }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector2 textureCoord;
    }

    /// <summary>No physics: nothing is hit.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
    }

    /// <summary>An orthographic camera: orthographicSize world units from the screen's centre to its top.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main
        {
            get { var g = GameObject.FindGameObjectWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
    }

    /// <summary>The phone's Java side is not here: a call prints its class, method and arguments and does nothing
    /// else (a payment never reports paid).</summary>
    public class AndroidJavaClass
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public void CallStatic(string methodName, params object[] args)
        {
            Console.Out.WriteLine("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }
}
