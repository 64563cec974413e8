// Rules the designer rests on: the XML paths Model2DCtl reads, a saved placement read back as SendData
// wrote it, and the values the model downloader reports.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class RulesXmlTransformTests
{
    /// <summary>
    /// Starts with a byte-order mark. Set S1 names material M2 and an empty colorID; object O1 has
    /// an empty respectInsideOutsideFlip, O2 a pos of "12.5,40", and layer L2 has no objects.
    /// </summary>
    const string Def = "\uFEFF<?xml version=\"1.0\" encoding=\"utf-8\"?><Root><Def>"
        + "<Colors><Color id=\"C1\" name=\"red\" value=\"255,0,0\"/><Color id=\"C2\" name=\"blue\" value=\"0,0,255\"/></Colors>"
        + "<Materials><Material id=\"M1\" name=\"leather\"/></Materials>"
        + "<ColorSet><Set id=\"S1\" matID=\"M2\" colorID=\"\" stepID=\"1\"><Material id=\"M1\"><Color id=\"C1\"/></Material><Material id=\"M2\"><Color id=\"C2\"/></Material></Set></ColorSet>"
        + "</Def><Shoe id=\"P1\" layerID=\"L2\"><Layer id=\"L1\"><Object id=\"O1\" type=\"1\" setID=\"S1\" respectInsideOutsideFlip=\"\"/>"
        + "<Object id=\"O2\" type=\"2\" setID=\"S1\" position=\"left\" pos=\"12.5,40\"/></Layer><Layer id=\"L2\" inRotation=\"n\"/></Shoe></Root>";

    [Fact]
    public void Model2DCtlReadsPathsCountsAndAbsentValues()
    {
        // Model2DCtl is a component, so it is added to a new GameObject instead of being
        // constructed.
        Model2DCtl ctl = new GameObject("RulesXml").AddComponent<Model2DCtl>();
        // bulid2DModel takes the product's engName and chiName from this text, as the assertion on
        // the product shows.
        Model2DAssets.productInfoXML = "<data><Shoe engName=\"E1\" chiName=\"鞋\" price=\"9\"/></data>";
        // Colors, materials and sets are read before the model: object O1's color C2 comes through
        // set S1, whose matID M2 lists only color C2.
        ctl.bulidPureColor(Def);
        ctl.bulidValnorixMaterial(Def);
        ctl.bulidColorSet(Def);
        ctl.bulid2DModel(Def, CategoryType.SHOE);

        Assert.Equal(2, Model2DAssets.purcColorList.Count);
        // The second color has value "0,0,255" and reads as b = 1f, so 255 maps to 1.
        Assert.Equal(1f, ((PureColor)Model2DAssets.purcColorList[1]).getVal().b);
        // Material M1 has no type attribute, and its type still reads as an empty string.
        Assert.Equal("", ((ValnorixMaterial)Model2DAssets.valnorixMaterialList[0]).type);
        Product p = Model2DAssets.product;
        Assert.Equal(("P1", "L2", "E1", "鞋"), (p.getProductId(), p.getDefaultLayerId(), p.engName, p.chiName));
        ProductLayer l1 = (ProductLayer)p.getLayerList()[0], l2 = (ProductLayer)p.getLayerList()[1];
        // L1 has no inRotation attribute and reads "y"; L2 keeps its "n".
        Assert.Equal(("y", "n"), (l1.getInRotation(), l2.getInRotation()));
        Assert.Empty(l2.getObjectList());
        ProductPic o1 = (ProductPic)l1.getObjectList()[0], o2 = (ProductPic)l1.getObjectList()[1];
        // An empty attribute is present (""), an absent one is null.
        Assert.Equal(("y", ""), (o1.getRespectInsideOutsideFlip(), o1.getEditLayerID()));
        Assert.Equal("C2", o1.getColorId());
        // "12.5,40" is split at the comma into the sign position's x and y.
        Assert.Equal((12.5, 40.0), (o2.signPosX, o2.signPosY));
        // Another text is read afresh, not from the tree kept for the last one.
        ctl.bulidColorSet("<Root><Def><ColorSet><Set id=\"A\"/><Set id=\"B\"/><Set id=\"C\"/></ColorSet></Def></Root>");
        Assert.Equal(3, Model2DAssets.colorSetList.Count);
    }

    [Theory]
    [InlineData("2", true)]
    [InlineData("4", false)]
    [InlineData("10217", false)]
    public void SavedPlacementComesBackAsSendDataWroteIt(string category, bool morePic)
    {
        // Category "2" with several pictures, and category "4", read back onto the PicInfo;
        // "10217" reads back onto the object itself, as chosen for got below.
        Model2DAssets.product = new Product("P1", category);
        Model2DAssets.product.productRefImg = new ProductRefImg(new Texture2D(2, 2), null, null);
        Model2DAssets.isMorePic = morePic;
        Model2DAssets.isSave = false;
        Model2DAssets.colorSetList = new ArrayList();
        ImageSetting setting = new ImageSetting();
        setting.setId("L1");
        Model2DAssets.imageSettingList = new ArrayList { setting };
        ProductLayer layer = new ProductLayer("L1");
        ProductPic obj = new ProductPic("P1", "L1", "O1", "3", "S1");
        obj.setEditLayerId("L1");
        obj.picId = "pic1";
        obj.picWidth = 300;
        obj.picHeight = 500;
        obj.limitScale = 2.5;
        obj.uvX = 0.12;
        obj.uvY = -0.2;
        obj.scale = 1.3;
        PicInfo info = new PicInfo("pic1", "pic1.png");
        info.setPic(new Texture2D(300, 500));
        info.limitScale = 2.5f;
        info.setPosition(0.12f, -0.2f, 1.3f);
        obj.chartletTexArr.Add(info);
        layer.getObjectList().Add(obj);
        Model2DAssets.product.getLayerList().Add(layer);

        SendData send = new GameObject("RulesTransform").AddComponent<SendData>();
        // The private action field is set by reflection to "doSave", the save path that sendData
        // takes.
        typeof(SendData).GetField("action", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(send, "doSave");
        // A form with userid, appKey, an empty LoveWorkId, numSize, and param1 to param10, all
        // empty.
        string json = "{\"userid\":\"u\",\"appKey\":\"k\",\"LoveWorkId\":\"\",\"numSize\":\"1\""
            + string.Concat(Enumerable.Range(1, 10).Select(i => ",\"param" + i + "\":\"\"")) + "}";
        string upDataUrl = ValnorixInfo.upDataUrl;
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // The post goes to a free loopback port with no listener; the placement string is taken
        // from the console output, which is captured until the first step returns.
        ValnorixInfo.upDataUrl = "http://127.0.0.1:" + FreePort() + "/";
        Console.SetOut(log);
        // Only the coroutine's first step runs; the finally puts back the console and the URL even
        // if it throws.
        try { send.sendData(json, "id").MoveNext(); }
        finally { Console.SetOut(console); ValnorixInfo.upDataUrl = upDataUrl; }
        // The placement is the last console line with six comma-separated fields.
        string written = log.ToString().Split('\n').Last(l => l.Split(',').Length == 6).Trim();

        // The placement is zeroed so the values checked below can only come from reading the
        // written string back.
        info.setPosition(0, 0, 1);
        obj.uvX = obj.uvY = 0;
        obj.scale = 1;
        TransformDataUtil.flashToU3d(TransformDataUtil.stringToValue(written), "L1");
        double[] got = morePic || category == "4" ? new double[] { info.uvX, info.uvY, info.scale } : new[] { obj.uvX, obj.uvY, obj.scale };
        // Four decimal places allow for the round trip through text and floats; for example, 0.12f
        // is not exactly 0.12.
        Assert.Equal(0.12, got[0], 4);
        Assert.Equal(-0.2, got[1], 4);
        Assert.Equal(1.3, got[2], 4);
    }

    [Fact]
    public void DownloaderReportsSuccess404CutOffAndError()
    {
        int port = FreePort();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // 70000 bytes of the pattern 0 to 255 repeated, so a dropped or misplaced byte fails the
        // file comparison.
        byte[] body = Enumerable.Range(0, 70000).Select(i => (byte)i).ToArray();
        new Thread(() =>
        {
            // A background thread, so it does not keep the test process alive; errors, such as
            // GetContext throwing once the listener stops, are swallowed.
            while (listener.IsListening)
            {
                try
                {
                    HttpListenerContext c = listener.GetContext();
                    string path = c.Request.Url.AbsolutePath;
                    if (path == "/missing")
                    {
                        c.Response.StatusCode = 404;
                        c.Response.Close();
                        continue;
                    }
                    // "/cut" breaks the connection after part of the body.
                    c.Response.ContentLength64 = body.Length;
                    // The header announces all 70000 bytes; for "/cut" only 1000 are written and
                    // Abort drops the connection, so the client sees the body end early.
                    c.Response.OutputStream.Write(body, 0, path == "/cut" ? 1000 : body.Length);
                    c.Response.OutputStream.Flush();
                    if (path == "/cut") c.Response.Abort(); else c.Response.Close();
                }
                catch (Exception) { }
            }
        }) { IsBackground = true }.Start();
        string url = "http://127.0.0.1:" + port + "/", dir = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid());
        try
        {
            // An empty error message means success, and the model folder beneath the new directory
            // is created by the download itself.
            Assert.Equal("", Download(url + "ok", dir + "/model/a.unity3d"));
            Assert.Equal(body, File.ReadAllBytes(dir + "/model/a.unity3d"));
            Assert.Equal("404", Download(url + "missing", dir + "/b"));
            Assert.Equal("中断下载", Download(url + "cut", dir + "/c"));
            // A fresh free port has no listener, so the connection itself fails.
            Assert.Equal("错误发生", Download("http://127.0.0.1:" + FreePort() + "/x", dir + "/d"));
            // A failed download leaves no file that the model cache would take for a bundle.
            Assert.Equal(new[] { "a.unity3d" }, Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(Path.GetFileName));
        }
        finally
        {
            listener.Stop();
            Directory.Delete(dir, true);
        }
    }

    static string Download(string url, string path)
    {
        GlobalAssets.netWork.downLoadFileToLocal(url, path);
        // workMessage holds "downLoadFileToLocal" while the download runs; the spin gives it up to
        // 20 seconds before the test fails.
        Assert.True(SpinWait.SpinUntil(() => !GlobalAssets.netWork.workMessage.Equals("downLoadFileToLocal"), 20000));
        return GlobalAssets.netWork.errorMessage;
    }

    static int FreePort()
    {
        // Port 0 lets the system pick a free port, which is read and then released for the caller
        // to bind.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}
