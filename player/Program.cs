// The host example, standing in for the Unity player: it builds the scene that the Unity scene
// would hold, sets the engine stand-in's paths, runs the frames and feeds the input commands the
// README lists, from a file given as argument or standard input. Options: --data DIR (or env
// VALNORIX_DATA; default ~/.valnorix), --package DIR (default the package copied beside the player).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Player
{
    static readonly string[] cameraComponents = { "CameraMove", "ModelCtl", "Model2DCtl", "TypeCtl", "ColorBar",
        "SendData", "CreateLayerPic", "ShareSDK", "DoShare", "CallActivity", "UpdateUtil", "Shoot", "GetMessageFromAndroid" };
    static readonly string[] buttonTextures = { "upTex", "downTex", "rightTex", "resetTex", "showTex",
        "isMorePicTex", "delTex", "upFTex", "downFTex", "mirrorTex" };

    /// <summary>A new scene as the Unity scene holds it, over the app package and the data folder.</summary>
    public static void BuildScene(string packagePath, string dataPath)
    {
        Host.packagePath = packagePath;
        Host.persistentDataPath = dataPath;
        Host.resourcesPath = Path.Combine(packagePath, "Resources");
        Host.screenWidth = 720;
        Host.screenHeight = 1280;
        Directory.CreateDirectory(dataPath);
        Host.Reset();
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        foreach (string c in cameraComponents)
            cam.AddComponent(c);
        Model2DCtl model2DCtl = (Model2DCtl)cam.GetComponent("Model2DCtl");
        foreach (string n in buttonTextures)
            typeof(Model2DCtl).GetField(n).SetValue(model2DCtl, new Texture2D(1, 1) { name = n });
        new GameObject("ProductWebView").AddComponent("ProductWebViewShow");
        new GameObject("TitleWebView").AddComponent("TitleWebViewShow");
        new GameObject("CtlWebView").AddComponent("CtlWebViewShow");
        new GameObject("webView").AddComponent("UniWebViewShow");
    }

    /// <summary>One input command; then frames run a little. False once the app has quit.</summary>
    public static bool Execute(string line)
    {
        List<string> a = new List<string>();
        foreach (Match m in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
            a.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Value);
        if (a.Count == 0 || a[0].StartsWith("#"))
            return !Host.quit;
        try
        {
            switch (a[0])
            {
                case "web": UniWebView.Message(a[1], a[2]); break;
                case "back": UniWebView.Back(a[1]); break;
                case "send": GameObject.Find(a[1]).SendMessage(a[2], a.Count > 3 ? a[3] : null); break;
                case "click": Host.QueueClick(a[1]); break;
                case "drag": Host.QueueDrag(F(a[1]), F(a[2])); break;
                case "scroll": Host.QueueScroll(F(a[1])); break;
                case "key": Host.QueueKey(Enum.Parse<KeyCode>(a[1])); break;
                case "wait": Host.Run(F(a[1])); break;
                case "quit": Host.quit = true; break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
        if (!Host.quit)
            Host.Run(0.2f);
        return !Host.quit;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("VALNORIX_DATA")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".valnorix");
        string package = Path.Combine(AppContext.BaseDirectory, "package"), file = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--package") package = args[++i];
            else file = args[i];
        }
        TextReader input = file == null ? Console.In : File.OpenText(file);
        BuildScene(Path.GetFullPath(package), Path.GetFullPath(data));
        Host.Run(1f);
        string line;
        while (!Host.quit && (line = input.ReadLine()) != null && Execute(line)) { }
    }
}
