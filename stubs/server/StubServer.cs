// Stands in for the shop's server (updates, products, uploads, works, cart, avatars, social logins)
// on 127.0.0.1: GETs are answered from its data folder, what is posted is kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

public class StubServer
{
    HttpListener listener = new HttpListener();
    string dataDir;
    public string BaseUrl { get; private set; }
    // Posted pictures by their URL path (/pic/NAME), saved works by id, users by login, cart lines.
    Dictionary<string, byte[]> posted = new Dictionary<string, byte[]>();
    Dictionary<string, NameValueCollection> works = new Dictionary<string, NameValueCollection>();
    Dictionary<string, string> users = new Dictionary<string, string>();
    List<NameValueCollection> cart = new List<NameValueCollection>();

    /// <summary>dotnet run --project stubs/server -- [port]: serves the data folder copied beside the program.</summary>
    static void Main(string[] args)
    {
        StubServer s = Start(Path.Combine(AppContext.BaseDirectory, "data"), args.Length > 0 ? int.Parse(args[0]) : 5080);
        Console.WriteLine("server: " + s.BaseUrl + " serves " + s.dataDir);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Serves dataDir on 127.0.0.1:port (0 takes a free port).</summary>
    public static StubServer Start(string dataDir, int port)
    {
        if (port == 0)
        {
            TcpListener t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            port = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
        }
        StubServer s = new StubServer { dataDir = dataDir, BaseUrl = "http://127.0.0.1:" + port };
        s.listener.Prefixes.Add(s.BaseUrl + "/");
        s.listener.Start();
        new Thread(s.Loop) { IsBackground = true }.Start();
        return s;
    }

    public void Stop() { listener.Close(); }

    void Loop()
    {
        while (true)
        {
            HttpListenerContext c;
            try { c = listener.GetContext(); } catch { return; }
            try { Handle(c); }
            catch (Exception e) { Console.WriteLine("server: " + e.Message); try { Reply(c, 500, "text/plain", e.Message); } catch { } }
        }
    }

    void Handle(HttpListenerContext c)
    {
        string path = c.Request.Url.AbsolutePath;
        NameValueCollection q = HttpUtility.ParseQueryString(c.Request.Url.Query);
        MemoryStream ms = new MemoryStream();
        c.Request.InputStream.CopyTo(ms);
        byte[] body = ms.ToArray();
        string name;
        switch (path)
        {
            case "/Work/UploadProductShot":
                if (string.IsNullOrEmpty(q["id"]) || body.Length == 0) { Response(c, 400, "no id or no picture", null); return; }
                name = "shot" + q["id"] + "_" + (q["counter"] ?? "ref") + ".png";
                posted["/pic/" + name] = body;
                Response(c, 200, BaseUrl + "/pic/" + name, name);
                return;
            case "/Image/Upload":
                if (body.Length == 0) { Json(c, 200, "no picture", null); return; }
                name = Guid.NewGuid().ToString("N");
                posted["/pic/" + name + ".png"] = body;
                Json(c, 200, null, "{\"materialId\":\"" + name + "\"}");
                return;
            case "/ApiAccount/UploadIcon":
                if (string.IsNullOrEmpty(q["userid"]) || body.Length == 0) { Json(c, 200, "no userid or no picture", null); return; }
                name = Guid.NewGuid().ToString("N") + "." + (q["imgext"] ?? "png");
                posted["/pic/" + name] = body;
                Json(c, 200, null, "{\"imgurl\":\"" + BaseUrl + "/pic/" + name + "\"}");
                return;
            case "/ApiAccount/QQLogin":
            case "/ApiAccount/WXLogin":
            case "/ApiAccount/SinaWeiboLogin":
                string open = q[path.EndsWith("WXLogin") ? "unionId" : "openId"];
                if (string.IsNullOrEmpty(open)) { Json(c, 200, "no open id", null); return; }
                if (!users.TryGetValue(path + "?" + open, out name)) users[path + "?" + open] = name = (10001 + users.Count).ToString();
                Json(c, 200, null, "{\"userId\":\"" + name + "\"}");
                return;
            case "/Work/Submit":
                NameValueCollection form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
                if (form["Category"] == null) { Response(c, 400, "no work form", null); return; }
                name = (1001 + works.Count).ToString();
                works[name] = form;
                Response(c, 200, name, null);
                return;
            case "/Work/Get":
                if (q["id"] == null || !works.ContainsKey(q["id"])) { Response(c, q["id"] == null ? 400 : 404, "no such work", null); return; }
                Reply(c, 200, "text/xml; charset=utf-8", WorkXml(works[q["id"]]).ToString(SaveOptions.DisableFormatting));
                return;
            case "/Cart/Add":
                NameValueCollection line = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
                if (string.IsNullOrEmpty(line["WorkId"]) || line["WorkNum"] == null) { Json(c, 400, "no WorkId or WorkNum", null); return; }
                if (!works.ContainsKey(line["WorkId"])) { Json(c, 404, "no such work", null); return; }
                cart.Add(line);
                Json(c, 200, null, "{\"cartId\":\"" + cart.Count + "\"}");
                return;
        }
        string file = Path.Combine(dataDir, path.TrimStart('/'));
        string dir = Path.ChangeExtension(file, null);
        string[] model = path.Split('/');
        byte[] data;
        if (File.Exists(file))
            Reply(c, 200, path.EndsWith(".xml") ? "text/xml; charset=utf-8" : path.EndsWith(".html") ? "text/html; charset=utf-8" : "application/octet-stream", File.ReadAllBytes(file));
        else if (path.EndsWith(".zip") && Directory.Exists(dir)) // a folder F served as F.zip holds F/...
            Reply(c, 200, "application/zip", Zip(Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .ToDictionary(f => Path.GetFileName(dir) + "/" + Path.GetRelativePath(dir, f).Replace('\\', '/'), File.ReadAllBytes)));
        else if (model.Length == 6 && path.StartsWith("/Server4mobile/model/") && (model[3] == "android" && model[5] == "model.unity3d" || model[3] == "zipAssets" && model[5] == "model.zip")
            && File.Exists(file = Path.Combine(dataDir, "Server4mobile/model/xml", model[4] + ".xml")))
            Reply(c, 200, "application/octet-stream", Bundle(XDocument.Load(file), model[3] == "zipAssets" ? model[4] + "/" : ""));
        else if ((data = Picture(path)) != null)
            Reply(c, 200, "image/png", data);
        else
            Reply(c, 404, "text/plain", "not found");
    }

    /// <summary>A posted picture, or one that images.txt lists (path width height r,g,b,a).</summary>
    byte[] Picture(string path)
    {
        if (posted.TryGetValue(path, out byte[] data)) return data;
        string list = Path.Combine(dataDir, "images.txt");
        if (File.Exists(list))
            foreach (string[] p in File.ReadLines(list).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                if (p.Length == 4 && "/" + p[0] == path)
                    return Png(int.Parse(p[1]), int.Parse(p[2]), p[3].Split(',').Select(byte.Parse).ToArray());
        return null;
    }

    /// <summary>The saved work as Model2DCtl.setWorkId reads it, from the posted form.</summary>
    XElement WorkXml(NameValueCollection w)
    {
        XElement root = new XElement("root", new XElement("Author", A("id", w["userid"])));
        for (int n = 1; n <= 2; n++)
            if (!string.IsNullOrEmpty(w["signatureText_" + n]))
                root.Add(new XElement("Signature", A("setID", w["signatureSetID_" + n]), A("matID", w["signatureMatID_" + n]),
                    A("colorID", w["signatureColorID_" + n]), A("position", w["signaturePosition_" + n]), A("value", w["signatureText_" + n])));
        XElement sets = new XElement("ColorSet"), images = new XElement("ImageSetting");
        HashSet<string> seen = new HashSet<string>();
        for (int n = 1; w["objID_" + n] != null; n++)
            if (seen.Add(w["setID_" + n] ?? ""))
                sets.Add(new XElement("Set", A("id", w["setID_" + n]), A("matID", w["matID_" + n]), A("colorID", w["colorID_" + n])));
        string pic = null, layer = null;
        for (int n = 1; w["imageId_" + n] != null; n++)
        {
            string id = w["imageId_" + n];
            layer = w["transformLayerId_" + n] ?? layer;
            if (id == "") continue;
            // An id the server holds no picture for ("fromUser": a shoe uploads its picture once) shares the one before.
            if (Picture("/pic/" + id + ".png") != null) pic = id;
            else if (pic == null) continue;
            images.Add(new XElement("Image", A("id", pic), A("url", BaseUrl + "/pic/" + pic + ".png"), A("layerId", layer), A("transform", w["transformData_" + n])));
        }
        root.Add(sets, images);
        return root;
    }

    static XAttribute A(string name, string value) { return new XAttribute(name, value ?? ""); }

    /// <summary>
    /// The product's bundle: a blank PNG for every sprite Model2DAssets looks up, named
    /// productId_layerId_objectId_materialId[_colorId]_S1|S2 for each material (and colour of a
    /// "changeImg" material) its colour set offers, and productId_MASK_POSITION[_n] sized to the clip
    /// rectangle. Picture objects (type 3) are 520 (S1) and 800 (S2) square, as the placement maths needs.
    /// </summary>
    static byte[] Bundle(XDocument x, string folder)
    {
        XElement def = x.Root.Element("Def"), shoe = x.Root.Element("Shoe");
        string pid = (string)shoe.Attribute("id");
        Dictionary<string, int[]> sprites = new Dictionary<string, int[]>();
        foreach (XElement layer in shoe.Elements("Layer"))
            foreach (XElement o in layer.Elements("Object").Where(o => (string)o.Attribute("type") != "2"))
            {
                XElement set = def.Element("ColorSet").Elements("Set").FirstOrDefault(s => (string)s.Attribute("id") == (string)o.Attribute("setID"));
                if (set == null) continue;
                bool pic = (string)o.Attribute("type") == "3";
                foreach (string mat in new[] { (string)set.Attribute("matID") }.Concat(set.Elements("Material").Select(m => (string)m.Attribute("id"))).Distinct())
                {
                    string n = pid + "_" + (string)layer.Attribute("id") + "_" + (string)o.Attribute("id") + "_" + mat;
                    List<string> names = new List<string> { n };
                    if (def.Element("Materials").Elements().Any(m => (string)m.Attribute("id") == mat && (string)m.Attribute("type") == "changeImg"))
                    {
                        List<string> colours = set.Elements("Material").Where(m => (string)m.Attribute("id") == mat).Elements("Color").Select(e => (string)e.Attribute("id")).ToList();
                        if (mat == (string)set.Attribute("matID") && !string.IsNullOrEmpty((string)set.Attribute("colorID"))) colours.Add((string)set.Attribute("colorID"));
                        if (colours.Count == 0) colours = def.Element("Colors").Elements().Select(e => (string)e.Attribute("id")).ToList();
                        names.AddRange(colours.Select(id => n + "_" + id));
                    }
                    foreach (string s in names)
                    {
                        sprites[s + "_S1"] = pic ? new[] { 520, 520 } : new[] { 16, 16 };
                        sprites[s + "_S2"] = pic ? new[] { 800, 800 } : new[] { 16, 16 };
                    }
                }
            }
        string[] layers = { "outsideLayer", "insideLayer", "frontLayer", "backLayer" }, masks = { "OUTSIDE", "INSIDE", "FRONT", "BACK" };
        foreach (XElement s in def.Element("ImageSetting")?.Elements() ?? Enumerable.Empty<XElement>())
        {
            int i = Array.IndexOf(layers, s.Name.LocalName);
            if (i < 0) continue;
            int w = (int)double.Parse((string)s.Element("clipRect").Attribute("width"), CultureInfo.InvariantCulture);
            int h = (int)double.Parse((string)s.Element("clipRect").Attribute("height"), CultureInfo.InvariantCulture);
            List<XElement> points = s.Elements("ImageMaskPoint").ToList();
            if (points.Count <= 1) sprites[pid + "_MASK_" + masks[i]] = new[] { w, h };
            else for (int k = 0; k < points.Count; k++)
                sprites[pid + "_MASK_" + masks[i] + "_" + (k + 1)] = new[] { w - (int)(double)points[k].Attribute("x"), h - (int)(double)points[k].Attribute("y") };
        }
        Dictionary<string, byte[]> pngs = new Dictionary<string, byte[]>();
        return Zip(sprites.ToDictionary(kv => folder + kv.Key + ".png",
            kv => pngs.TryGetValue(kv.Value[0] + "x" + kv.Value[1], out byte[] p) ? p : pngs[kv.Value[0] + "x" + kv.Value[1]] = Png(kv.Value[0], kv.Value[1], new byte[] { 200, 200, 200, 255 })));
    }

    static byte[] Zip(Dictionary<string, byte[]> entries)
    {
        MemoryStream ms = new MemoryStream();
        using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            foreach (KeyValuePair<string, byte[]> e in entries)
                using (Stream s = zip.CreateEntry(e.Key).Open()) s.Write(e.Value);
        return ms.ToArray();
    }

    /// <summary>A w×h PNG of one RGBA colour.</summary>
    static byte[] Png(int w, int h, byte[] rgba)
    {
        byte[] pixels = new byte[w * h * 4];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = rgba[i % 4];
        MemoryStream o = new MemoryStream();
        new StbImageWriteSharp.ImageWriter().WritePng(pixels, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, o);
        return o.ToArray();
    }

    /// <summary>The XML answer SendData parses: response/code, message and ReturnClientStr.</summary>
    void Response(HttpListenerContext c, int status, string message, string returnClientStr)
    {
        Reply(c, status, "text/xml; charset=utf-8", new XElement("response", new XElement("code", status), new XElement("message", message),
            returnClientStr == null ? null : new XElement("ReturnClientStr", returnClientStr)).ToString(SaveOptions.DisableFormatting));
    }

    /// <summary>The JSON answer: Code 0 with Data, or Code 1 with Message.</summary>
    void Json(HttpListenerContext c, int status, string error, string data)
    {
        Reply(c, status, "application/json; charset=utf-8", error == null ? "{\"Code\":0,\"Data\":" + data + "}" : "{\"Code\":1,\"Message\":\"" + error + "\"}");
    }

    void Reply(HttpListenerContext c, int status, string type, string text) { Reply(c, status, type, Encoding.UTF8.GetBytes(text)); }

    void Reply(HttpListenerContext c, int status, string type, byte[] data)
    {
        Console.WriteLine("server: " + c.Request.HttpMethod + " " + c.Request.Url.PathAndQuery + " " + status);
        c.Response.StatusCode = status;
        c.Response.ContentType = type;
        c.Response.ContentLength64 = data.Length;
        c.Response.OutputStream.Write(data, 0, data.Length);
        c.Response.Close();
    }
}
