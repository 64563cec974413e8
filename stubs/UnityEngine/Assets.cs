// Stand-in for the Unity engine's asset loading: WWW (http/https on a background thread, file://
// and jar:file://PACKAGE!/ read at once), WWWForm, AssetBundle (read as a zip of PNG, .xml and .txt
// entries), TextAsset, Font, Resources (files under Host.resourcesPath) and Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly WWWForm form;
        readonly string cacheFile;
        volatile bool done;
        AssetBundle bundle;

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public float progress { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        public override bool keepWaiting { get { return !done; } }

        /// <summary>A new texture decoded from the bytes (null when they hold no picture).</summary>
        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                return bytes != null && tex.LoadImage(bytes) ? tex : null;
            }
        }

        /// <summary>The bundle in the bytes (a zip here), or null.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if ((object)bundle == null && bytes != null && bytes.Length > 4 && bytes[0] == 'P' && bytes[1] == 'K')
                    bundle = new AssetBundle(bytes);
                return bundle;
            }
        }

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form, null) { }

        WWW(string url, WWWForm form, string cacheFile)
        {
            this.url = url;
            this.form = form;
            this.cacheFile = cacheFile;
            if (url.StartsWith("http", StringComparison.OrdinalIgnoreCase) && (cacheFile == null || !File.Exists(cacheFile)))
                Task.Run(Fetch);
            else
                Fetch();
        }

        /// <summary>Downloads once per (url, version) into persistentDataPath/UnityCache, then reads from there.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            var hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url)));
            return new WWW(url, null, Path.Combine(Caching.folder, hash + "_" + version));
        }

        void Fetch()
        {
            try
            {
                if (cacheFile != null && File.Exists(cacheFile))
                    bytes = File.ReadAllBytes(cacheFile);
                else if (url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
                    bytes = ReadJar(url.Substring(4));
                else if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                    bytes = ReadFile(LocalPath(url));
                else
                    Download();
                if (error == null && cacheFile != null && !File.Exists(cacheFile))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
                    File.WriteAllBytes(cacheFile, bytes);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            progress = 1f;
            done = true;
        }

        /// <summary>file: with two, three or four slashes names the same absolute path.</summary>
        static string LocalPath(string fileUrl)
        {
            string p = fileUrl.Substring(5).TrimStart('/');
            return p.Length > 1 && p[1] == ':' ? p : "/" + p;
        }

        static byte[] ReadFile(string path)
        {
            if (!File.Exists(path)) throw new IOException("Couldn't open file " + path);
            return File.ReadAllBytes(path);
        }

        /// <summary>file://PACKAGE!/entry: the entry of the package, a zip or a folder standing for it.</summary>
        static byte[] ReadJar(string rest)
        {
            int bang = rest.IndexOf('!');
            string package = LocalPath(rest.Substring(0, bang)), entry = rest.Substring(bang + 1).TrimStart('/');
            if (Directory.Exists(package)) return ReadFile(Path.Combine(package, entry));
            using (var zip = ZipFile.OpenRead(package))
            {
                var e = zip.GetEntry(entry) ?? throw new IOException("Couldn't open file " + entry + " in " + package);
                using (var s = e.Open())
                {
                    var ms = new MemoryStream();
                    s.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }

        void Download()
        {
            var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (form != null)
            {
                req.Content = new ByteArrayContent(form.data);
                req.Content.Headers.TryAddWithoutValidation("Content-Type", form.headers["Content-Type"]);
            }
            using (var resp = client.Send(req, HttpCompletionOption.ResponseHeadersRead))
            using (var s = resp.Content.ReadAsStream())
            {
                long total = resp.Content.Headers.ContentLength ?? -1;
                var ms = new MemoryStream();
                var buf = new byte[65536];
                int n;
                while ((n = s.Read(buf, 0, buf.Length)) > 0)
                {
                    ms.Write(buf, 0, n);
                    if (total > 0) progress = Math.Min(0.99f, (float)ms.Length / total);
                }
                bytes = ms.ToArray();
                if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
        }

        /// <summary>
        /// This does nothing in this stub, so a download running on the background task goes on to
        /// the end, whereas Unity's Dispose stops the request and frees what it holds.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>A form posted as application/x-www-form-urlencoded.</summary>
    public class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }

        public void AddField(string fieldName, string value)
        {
            if (body.Length > 0) body.Append('&');
            body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public class Font : Object
    {
        public Material material = new Material(Shader.Find("GUI/Text Shader"));
    }

    /// <summary>A bundle read as a zip: a PNG/JPEG entry gives a Texture2D and a Sprite of the whole
    /// picture, an .xml/.txt entry a TextAsset, each named by the entry's file name. Models stay out.</summary>
    public class AssetBundle : Object
    {
        List<Object> assets = new List<Object>();

        internal AssetBundle(byte[] data)
        {
            using (var zip = new ZipArchive(new MemoryStream(data)))
                foreach (var e in zip.Entries)
                {
                    if (e.Name == "") continue;
                    var ms = new MemoryStream();
                    using (var s = e.Open()) s.CopyTo(ms);
                    assets.AddRange(Resources.Make(e.Name, ms.ToArray()));
                }
        }

        public Object Load(string name) { return Load(name, typeof(Object)); }

        public Object Load(string name, Type type) { return LoadAll(type).FirstOrDefault(o => o.name == name); }

        public Object[] LoadAll() { return assets.ToArray(); }

        public Object[] LoadAll(Type type) { return assets.Where(type.IsInstanceOfType).ToArray(); }

        /// <summary>As in Unity, the bundle (and, when asked, what it loaded) is destroyed.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) assets.ForEach(o => DestroyImmediate(o));
            assets.Clear();
            DestroyImmediate(this);
        }
    }

    /// <summary>Assets from the files under Host.resourcesPath, found by their path without extension.</summary>
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(Host.resourcesPath, Path.GetDirectoryName(path) ?? ""), name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name)
                .SelectMany(f => Make(f, File.ReadAllBytes(f))).FirstOrDefault(type.IsInstanceOfType);
        }

        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(Host.resourcesPath, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).SelectMany(f => Make(f, File.ReadAllBytes(f))).Where(type.IsInstanceOfType).ToArray();
        }

        /// <summary>
        /// This frees nothing and returns nothing in this stub, whereas Unity unloads assets that
        /// nothing references any more and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        /// <summary>The assets a file gives, by its extension.</summary>
        internal static IEnumerable<Object> Make(string file, byte[] data)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png": case ".jpg": case ".jpeg":
                    var tex = new Texture2D(2, 2);
                    if (!tex.LoadImage(data)) break;
                    tex.name = name;
                    var spr = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    spr.name = name;
                    return new Object[] { tex, spr };
                case ".ttf": case ".otf":
                    return new Object[] { new Font { name = name } };
                case ".xml": case ".txt": case ".json": case ".bytes":
                    return new Object[] { new TextAsset { name = name, bytes = data } };
            }
            return new Object[0];
        }
    }

    public static class Caching
    {
        internal static string folder { get { return Path.Combine(Host.persistentDataPath, "UnityCache"); } }

        /// <summary>Deletes what LoadFromCacheOrDownload kept.</summary>
        public static bool CleanCache()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            // This always returns true once the folder is gone, whereas Unity's CleanCache returns
            // false when cached files are still in use.
            return true;
        }
    }
}
