// Native actions, page navigation, clearing the cache; the start's other branches (no
// server, a new apkVersion) and the back button.
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks that the pages' commands reach the plugin, the web views and the app's flags, and covers
/// start-up branches. Each test builds its own App, usually opens SHOE1 with category "2", and
/// clears the log. The assertions then look for lines the views and the plugin print, such as Show,
/// Hide, Load, EvaluatingJavaScript and AndroidJavaClass calls, and for Host.quit. The start-up
/// tests call Player.BuildScene again, either on a new folder with an update URL where nothing
/// listens, or on the same folder after overwriting info/info.xml, so the start runs once more with
/// that state.
/// </summary>
public class NavigationTests
{
    /// <summary>
    /// Every plugin call is logged with this prefix.
    /// </summary>
    const string Plugin = "AndroidJavaClass com.onevcat.uniwebview.AndroidPlugin.";

    [Fact]
    public void NativeActionsCallThePlugInAndPayReportsNothing()
    {
        using (App app = new App())
        {
            app.Open("SHOE1", "2");
            app.Clear();
            // The percent-encoded notifyUrl reaches the plugin decoded, and out_trade_no is passed
            // as outTradeNo.
            app.Do("web ProductWebView uniwebview://callAliPay?detail=d&price=9.90&notifyUrl=http%3A%2F%2Fshop%2Fn&out_trade_no=T1&productName=Shoe");
            app.Do("web CtlWebView uniwebview://callWxPay?payid=W1&price=9.90");
            app.Do("web ProductWebView uniwebview://openPhoneCall?phoneno=4001234567");
            app.Do("web ProductWebView uniwebview://openQQ?qqno=12345");
            app.Do("web CtlWebView uniwebview://open2DbarcodeScan");
            app.Do("web ProductWebView uniwebview://upIcon");
            Assert.Contains(Plugin + "StartAliPay({'detail':'d','price':'9.90','notifyUrl':'http://shop/n','outTradeNo':'T1','productName':'Shoe'})", app.Log);
            Assert.Contains(Plugin + "StartWxPay({'payid':'W1','price':'9.90'})", app.Log);
            Assert.Contains(Plugin + "openPhoneCall(4001234567)", app.Log);
            Assert.Contains(Plugin + "openQQ(12345)", app.Log);
            Assert.Contains(Plugin + "open2DbarcodeScan()", app.Log);
            Assert.Contains(Plugin + "StartPhotoActivity()", app.Log);

            app.Clear();
            app.Do("send \"Main Camera\" aliPayResult success");
            app.Do("send \"Main Camera\" wxPayResult success");
            // Split gives the number of occurrences plus one: the message is logged twice, and no
            // page script is run.
            Assert.Equal(2, app.Log.Split("获得message:success").Length - 1);
            Assert.DoesNotContain("EvaluatingJavaScript", app.Log);
        }
    }

    [Fact]
    public void PagesAreShownHiddenReloadedAndTheAppCloses()
    {
        using (App app = new App())
        {
            // Pages load as file URLs from the data folder's web directory.
            string web = "file://" + app.Data + "/web/";
            app.Open("SHOE1", "2");
            app.Clear();
            app.Do("web CtlWebView uniwebview://showProductView");
            Assert.Contains("CtlWebView Hide", app.Log);
            Assert.Contains("TitleWebView Hide", app.Log);
            Assert.Contains("ProductWebView Show", app.Log);

            app.Clear();
            app.Do("web CtlWebView uniwebview://close");
            app.Do("web ProductWebView uniwebview://showCtlView");
            // Reopening the control view loads the detail content for the product that is open;
            // the load is waited for, not checked at once.
            Assert.True(app.WaitFor("CtlWebView Load " + web + "goodsdetailcontent.html?productcode=SHOE1"));
            Assert.Contains("ProductWebView Hide", app.Log);
            Assert.Contains("TitleWebView Show " + web + "goodsdetailheader.html?productcode=SHOE1", app.Log);

            app.Clear();
            // The url and the decoded param are joined with "?".
            app.Do("web TitleWebView uniwebview://goodsdetailcontentReLoad?url=index.html&param=a%3D1");
            Assert.Contains("ProductWebView Load " + web + "index.html?a=1", app.Log);
            Assert.Contains("CtlWebView Hide", app.Log);
            app.Do("web ProductWebView uniwebview://setUserId?id=U7");
            Assert.Equal("U7", Model2DAssets.userId);
            app.Do("web ProductWebView uniwebview://getVersion");
            // The answer is a JavaScript call that carries two version strings.
            Assert.Contains("ProductWebView EvaluatingJavaScript getVersionFromU3d('1.1','1.0')", app.Log);
            app.Do("web ProductWebView uniwebview://closeApp");
            Assert.True(Host.quit);
        }
    }

    [Fact]
    public void ClearDataDeletesCachedModels()
    {
        using (App app = new App())
        {
            app.Open("SHOE1", "2");
            // Opening a product stores its bundle under cache/model.
            Assert.True(File.Exists(app.Data + "/cache/model/SHOE1.unity3d"));
            app.Clear();
            app.Do("web ProductWebView uniwebview://clearData");
            Assert.Contains("ProductWebView EvaluatingJavaScript clearOver()", app.Log);
            Assert.False(File.Exists(app.Data + "/cache/model/SHOE1.unity3d"));
            app.Do("web ProductWebView uniwebview://changeModel?modelId=SHOE1&workId=&categoryType=2&parms=");
            // After clearData, reopening has to load the bundle from the network again.
            Assert.True(app.WaitFor("需要从网络中进行加载"));
        }
    }

    [Fact]
    public void StartWithoutTheServerShowsIndex()
    {
        using (App app = new App())
        {
            // Binding to port 0 yields a free port; stopping the listener leaves nothing on it, so
            // the update request fails to connect.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            // updateUrl is static and used by every test, so it is saved here and restored in
            // finally.
            string updateUrl = ValnorixInfo.updateUrl, data = app.Data + "/offline";
            ValnorixInfo.updateUrl = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port + "/update";
            closed.Stop();
            try
            {
                app.Clear();
                // A new folder gives a start with nothing installed: the index page is installed
                // from the package, and no guide is shown.
                Player.BuildScene(App.Package, data);
                Assert.True(app.WaitFor("ProductWebView Load file://" + data + "/web/index.html"));
                Assert.True(File.Exists(data + "/web/index.html"));
                Assert.DoesNotContain("guide", app.Log);
            }
            finally { ValnorixInfo.updateUrl = updateUrl; }
        }
    }

    /// <summary>checkVersion as the start uses it: a new apkVersion (or none installed) shows the guide
    /// once, with or without a page update.</summary>
    [Theory]
    [InlineData("<info><version value=\"1.1\"/><apkVersion value=\"0.9\"/></info>", false)]
    [InlineData("<info><version value=\"1.1\"/></info>", false)]
    [InlineData("<info><version value=\"1.0\"/><apkVersion value=\"0.9\"/></info>", true)]
    public void NewApkVersionShowsTheGuideOnce(string installed, bool updated)
    {
        using (App app = new App())
        {
            // The info file is overwritten, then the start runs again in the same folder.
            File.WriteAllText(app.Data + "/info/info.xml", installed);
            app.Clear();
            Player.BuildScene(App.Package, app.Data);
            Assert.True(app.WaitFor("app版本号:1.0"));
            Assert.Contains("ProductWebView Load file://" + app.Data + "/guide/guide.html", app.Log);
            // Only the installed version 1.0 case reports a web update.
            Assert.Equal(updated, app.Log.Contains("web版本需要更新"));

            app.Clear();
            // A second start shows the index page, so the guide appears once.
            Player.BuildScene(App.Package, app.Data);
            Assert.True(app.WaitFor("app版本号:1.0"));
            Assert.Contains("ProductWebView Load file://" + app.Data + "/web/index.html", app.Log);
        }
    }

    [Fact]
    public void BackButtonAsksThePageToQuitAndEscapeQuitsTheApp()
    {
        using (App app = new App())
        {
            app.Open("SHOE1", "2");
            app.Clear();
            // The back button only asks the page to quit; nothing is hidden yet.
            app.Do("back TitleWebView");
            Assert.Contains("TitleWebView EvaluatingJavaScript quit()", app.Log);
            Assert.DoesNotContain("Hide", app.Log);
            // When the page answers quit, the title and control views are hidden and the product
            // view is shown, without closing the app.
            app.Do("web TitleWebView uniwebview://quit");
            Assert.Contains("TitleWebView Hide", app.Log);
            Assert.Contains("CtlWebView Hide", app.Log);
            Assert.Contains("ProductWebView Show", app.Log);
            Assert.False(Host.quit);
            // Escape, unlike back, quits the app directly.
            app.Do("key Escape");
            Assert.True(Host.quit);
        }
    }
}
