// Test helper: the player's scene over a new data folder, the server stand-in in-process, and what
// the app and the stand-ins print.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public sealed class App : IDisposable
{
    public static readonly StubServer Server = StubServer.Start(Path.Combine(AppContext.BaseDirectory, "data"), 0);
    public static readonly string Package = Path.Combine(AppContext.BaseDirectory, "package");
    public readonly string Data = Path.Combine(Path.GetTempPath(), "valnorix-" + Guid.NewGuid());
    readonly StringWriter log = new StringWriter();
    readonly TextWriter stdout = Console.Out;

    /// <summary>ValnorixInfo builds its URLs once from VALNORIX_SERVER: set before any test runs.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void PointAtServer() { Environment.SetEnvironmentVariable("VALNORIX_SERVER", Server.BaseUrl); }

    /// <summary>A new scene, started until its first page is loaded.</summary>
    public App()
    {
        Console.SetOut(TextWriter.Synchronized(log));
        Player.BuildScene(Package, Data);
        Assert.True(WaitFor("app版本号:"));
    }

    public string Log { get { return log.ToString(); } }

    /// <summary>Forgets what was printed so far, so that the next checks see only what follows.</summary>
    public void Clear() { log.GetStringBuilder().Clear(); }

    /// <summary>One input command of the player.</summary>
    public void Do(string command) { Player.Execute(command); }

    public bool WaitFor(string text, float seconds = 20) { return Host.RunUntil(() => Log.Contains(text), seconds); }

    /// <summary>The product page's changeModel, until the product is built.</summary>
    public void Open(string productId, string category, string workId = "")
    {
        Do("web ProductWebView uniwebview://changeModel?modelId=" + productId + "&workId=" + workId + "&categoryType=" + category + "&parms=");
        Assert.True(Host.RunUntil(() => Model2DAssets.is2DModel && !CameraMove.isLoading, 20));
    }

    /// <summary>A product of the server stand-in made from another's definition and info, with one change.</summary>
    public static void Product(string id, string from, string old, string replacement)
    {
        foreach (string folder in new[] { "xml", "info" })
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "data/Server4mobile/model", folder);
            File.WriteAllText(Path.Combine(dir, id + ".xml"), File.ReadAllText(Path.Combine(dir, from + ".xml")).Replace(from, id).Replace(old, replacement));
        }
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Host.Reset();
        Directory.Delete(Data, true);
    }
}
