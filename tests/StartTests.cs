// The first start installs the bundled pages, updates them from the server and shows the
// guide; a later start shows web/index.html.
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartInstallsUpdatesAndShowsTheGuideThenIndex()
    {
        using (App app = new App())
        {
            Assert.Contains("web版本需要更新", app.Log);
            Assert.Contains("ProductWebView Load file://" + app.Data + "/guide/guide.html", app.Log);
            Assert.True(File.Exists(app.Data + "/loading.html") && File.Exists(app.Data + "/error.html"));
            Assert.Contains("1.1", File.ReadAllText(app.Data + "/info/info.xml"));

            app.Clear();
            Player.BuildScene(App.Package, app.Data);
            Assert.True(app.WaitFor("app版本号:"));
            Assert.DoesNotContain("web版本需要更新", app.Log);
            Assert.Contains("ProductWebView Load file://" + app.Data + "/web/index.html", app.Log);
        }
    }
}
