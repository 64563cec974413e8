// Colours and materials of a set, layers and sizes, the signature, the 3D model's loads, the update
// lists; then the rules they rest on. The sample shoe: L1 shows O3 (S003,
// type 4), O1 (S001), O2 (S002), O6 (right signature); L2 shows O1, O2 and O7 (left signature).
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the sample shoe through the player's commands and checks what the objects then hold. Most
/// tests take a fresh App from Shoe, send uniwebview URLs or clicks through Do, and read back
/// objects by layer and object id through Obj, Sprite and Text. Colours are compared as
/// Color.ToString() text against the constants. The two update-list tests need no scene: they set
/// UpdateUtil's static localVersion and goalVersion before each call, so the range they check
/// depends on those assignments. The model-load test calls ModelCtl.loadModel directly and counts
/// completion markers in the log.
/// </summary>
public class DesignTests
{
    /// <summary>
    /// Colours in Color.ToString() form, as the assertions tie them to ids: C03 shows as Red and
    /// C04 as Blue, while a colour id the definition lacks shows as White.
    /// </summary>
    const string Red = "RGBA(0.863, 0.157, 0.157, 1.000)", Blue = "RGBA(0.157, 0.314, 0.784, 1.000)", White = "RGBA(1.000, 1.000, 1.000, 1.000)";

    /// <summary>
    /// Every helper read goes through this lookup, keyed by layer id and object id.
    /// </summary>
    static ProductPic Obj(string layer, string id) { return Model2DAssets.findObjectByLayerIdObjId(layer, id); }

    /// <summary>
    /// Returns the sprite name of the object's built model, or null when the object has no model
    /// because its layer is not the one shown. In the assertions the names read product, layer,
    /// object, material, an optional colour, then the size, e.g. SHOE1_L1_O3_M03_C04_S1.
    /// </summary>
    static string Sprite(string layer, string id)
    {
        GameObject model = Obj(layer, id).getModel();
        // GetComponent by name returns a plain Component, hence the cast to SpriteRenderer.
        return model == null ? null : ((SpriteRenderer)model.GetComponent("SpriteRenderer")).sprite.name;
    }

    /// <summary>
    /// The log is cleared after opening, so a test's log checks see only its own commands; the
    /// caller disposes the App through its using block.
    /// </summary>
    static App Shoe()
    {
        App app = new App();
        app.Open("SHOE1", CategoryType.SHOE);
        app.Clear();
        return app;
    }

    static void Sign(App app, string position, string value, string color, string fontId)
    {
        // fontType is sent empty and the font comes from fontTypeId: in these tests F002 yields
        // HARLOWSI and X9 yields OCRAEXT.
        app.Do("web CtlWebView uniwebview://doSign?position=" + position + "&value=" + value + "&fontType=&color=" + color + "&fontTypeId=" + fontId);
    }

    static TextMesh Text(string layer, string id)
    {
        // Single() also asserts that the object holds exactly one signature object.
        return (TextMesh)((GameObject)Obj(layer, id).getSignList().Cast<object>().Single()).GetComponent("TextMesh");
    }

    [Fact]
    public void ColourAndMaterialGoOnTheObjectsOfTheSet()
    {
        using (App app = Shoe())
        {
            // S001 covers O1 on both layers, so one changeColor recolours L1's and L2's O1, while
            // O2, in S002, keeps C02.
            app.Do("web CtlWebView uniwebview://changeColor?setID=S001&objType=1&texture=&picType=&picId=&color=C03");
            // The setDesigned() call is awaited first, so the checks below run after the change
            // has been handled.
            Assert.True(app.WaitFor("CtlWebView EvaluatingJavaScript setDesigned()"));
            Assert.All(new[] { Obj("L1", "O1"), Obj("L2", "O1") }, p => Assert.Equal(("C03", Red), (p.getColorId(), p.color.ToString())));
            Assert.Equal("C02", Obj("L1", "O2").getColorId());

            // The sprite name now carries M03 and C04, and the object is tinted Blue.
            app.Do("web CtlWebView uniwebview://changeMaterial?setID=S003&objType=4&materialId=M03&colorId=C04");
            Assert.Equal("SHOE1_L1_O3_M03_C04_S1", Sprite("L1", "O3"));
            Assert.Equal(Blue, Obj("L1", "O3").color.ToString());
            Assert.False(Model2DAssets.isSave);
        }
    }

    [Fact]
    public void SetAndButtonsChangeTheShownLayerAndSize()
    {
        using (App app = Shoe())
        {
            // Choosing S002 shows layer index 1 and destroys L1's models, so L1's O1 has no model.
            app.Do("web CtlWebView uniwebview://changeSet?setId=S002");
            Assert.Equal((1, "SHOE1_L2_O1_M01_S1"), (Model2DAssets.layerIndex, Sprite("L2", "O1")));
            Assert.Null(Obj("L1", "O1").getModel());

            // Stepping back to layer 0 destroys L2's models in the same way.
            app.Do("click rightTex");
            Assert.Equal((0, "SHOE1_L1_O1_M01_S1"), (Model2DAssets.layerIndex, Sprite("L1", "O1")));
            Assert.Null(Obj("L2", "O1").getModel());

            // upTex moves the size from S1 to S2 and rebuilds every shown sprite under the S2
            // name; downTex returns to S1.
            app.Do("click upTex");
            Assert.Equal(("S2", "SHOE1_L1_O1_M01_S2", "SHOE1_L1_O3_M03_C03_S2"), (Model2DAssets.sizeStr, Sprite("L1", "O1"), Sprite("L1", "O3")));
            app.Do("click downTex");
            Assert.Equal(("S1", "SHOE1_L1_O1_M01_S1"), (Model2DAssets.sizeStr, Sprite("L1", "O1")));
        }
    }

    [Fact]
    public void SignatureIsBuiltWithFontColourAndPosition()
    {
        using (App app = Shoe())
        {
            // The right position puts the signature on L1's O6.
            Sign(app, "right", "Anna", "C03", "F002");
            Assert.True(app.WaitFor("进行签名"));
            TextMesh text = Text("L1", "O6");
            Assert.Equal(("Anna", "HARLOWSI", Red, 30), (text.text, text.font.name, text.color.ToString(), text.fontSize));
            // pos 300,400 at scale 0.8 turned -5 degrees, on the 520 square at the screen's centre.
            Transform t = text.transform;
            // With a precision of 3, xUnit rounds both values to three decimals before comparing
            // them.
            Assert.Equal(0.9460, t.position.x, 3);
            Assert.Equal(-1.1638, t.position.y, 3);
            Assert.Equal(5, t.localEulerAngles.z, 3);
            Assert.Equal(0.06, t.localScale.x, 4);
            // The font id is kept as the object's material id, and the colour id is kept in
            // signColorId.
            Assert.Equal(("F002", "C03"), (Obj("L1", "O6").getMaterialId(), Obj("L1", "O6").signColorId));
        }
    }

    [Fact]
    public void ModelLoadsThatFailOrLackTheModelLetTheNextIn()
    {
        // A bare App is used, with no product open, so loadModel runs on its own.
        using (App app = new App())
        {
            // No model importer here, so the bundle holds no 3D model.
            ModelCtl model = (ModelCtl)GameObject.Find("Main Camera").GetComponent("ModelCtl");
            string bundle = App.Server.BaseUrl + "/Server4mobile/model/android/SHOE1/model.unity3d";
            // The sequence fail, fail, succeed, fail checks that neither a failed load nor one
            // without a model blocks the next load.
            foreach (string url in new[] { bundle + "x", bundle + "x", bundle, bundle + "x" })
            {
                // Split yields one more piece than the number of markers, so a larger count means
                // that this load has finished.
                int loads = app.Log.Split("yield完毕").Length;
                model.loadModel("SHOE1", "uv", url, 1);
                Assert.True(Host.RunUntil(() => app.Log.Split("yield完毕").Length > loads, 10));
                app.Do("wait 0.2");
            }
            // After a failed one, a 2D product opens.
            app.Open("SHOE1", CategoryType.SHOE);
        }
    }

    [Fact]
    public void UpdateListsGiveTheEntriesInOrder()
    {
        // The XML comment node is skipped, and entries come back in document order.
        ArrayList moves = UpdateUtil.doMoveList("<moveList><!-- c --><f fileName=\"web.zip\" streamingAssetsUrl=\"web/web.zip\" persistentDataPath=\"/web/\"/>"
            + "<f fileName=\"info.xml\" streamingAssetsUrl=\"info/info.xml\" persistentDataPath=\"/info/\"/></moveList>");
        Assert.Equal(new[] { "web.zip web/web.zip /web/", "info.xml info/info.xml /info/" },
            moves.Cast<MoveListInfo>().Select(m => m.fileName + " " + m.streamingAssetsUrl + " " + m.persistentDataPath));

        // From 1.1 to 1.3 the list yields 1.2's two files and 1.3's one file; 1.0, the empty 1.1
        // and 1.4 give nothing.
        UpdateUtil.localVersion = "1.1";
        UpdateUtil.goalVersion = "1.3";
        Assert.Equal(new[] { "1.2 a.html u/a", "1.2 b.html u/b", "1.3 c.html u/c" }, Updates());
    }

    /// <summary>
    /// Each version node's files are flattened into "version fileName fileUrl" strings, so the
    /// expected arrays show order across versions.
    /// </summary>
    static string[] Updates()
    {
        return UpdateUtil.doUpdateList("<updateList><v version=\"1.0\"><f fileName=\"x\" fileUrl=\"u/x\"/></v><v version=\"1.1\"/>"
            + "<v version=\"1.2\"><f fileName=\"a.html\" fileUrl=\"u/a\"/><f fileName=\"b.html\" fileUrl=\"u/b\"/></v>"
            + "<v version=\"1.3\"><f fileName=\"c.html\" fileUrl=\"u/c\"/></v><v version=\"1.4\"><f fileName=\"d.html\" fileUrl=\"u/d\"/></v></updateList>")
            .Cast<UpdateNode>().SelectMany(n => n.arr.Cast<UpdateInfo>().Select(i => n.version + " " + i.fileName + " " + i.fileUrl)).ToArray();
    }

    [Fact]
    public void UpdateListWithoutTheLocalOrTheGoalVersion()
    {
        // 0.9 is absent from the list, so nothing is returned even though 1.3 is present.
        UpdateUtil.localVersion = "0.9";
        UpdateUtil.goalVersion = "1.3";
        Assert.Empty(Updates());
        // 2.0 is absent, so everything after 1.2 up to the end of the list is returned.
        UpdateUtil.localVersion = "1.2";
        UpdateUtil.goalVersion = "2.0";
        Assert.Equal(new[] { "1.3 c.html u/c", "1.4 d.html u/d" }, Updates());
    }

    [Fact]
    public void ColourIdsAreNotCheckedAgainstTheSet()
    {
        using (App app = Shoe())
        {
            // S002 offers C01 and C02 only; a colour the definition lacks gives white.
            app.Do("web CtlWebView uniwebview://changeColor?setID=S002&objType=1&texture=&picType=&picId=&color=C04");
            // C04 is applied although S002 lacks it, and it shows as Blue.
            Assert.Equal(("C04", Blue), (Obj("L1", "O2").getColorId(), Obj("L1", "O2").color.ToString()));
            app.Do("web CtlWebView uniwebview://changeColor?setID=S002&objType=1&texture=&picType=&picId=&color=C99");
            Assert.Equal(("C99", White), (Obj("L1", "O2").getColorId(), Obj("L1", "O2").color.ToString()));

            // Without a colour the 2D page's texture is not used: nothing changes.
            app.Clear();
            // A texture is given with an empty colour.
            app.Do("web CtlWebView uniwebview://changeColor?setID=S001&objType=1&texture=pic/sky.png&picType=&picId=&color=");
            Assert.Equal("C01", Obj("L1", "O1").getColorId());
            // The marker's absence shows that no plain colour was set.
            Assert.DoesNotContain("设置为纯色", app.Log);
        }
    }

    [Fact]
    public void MaterialOfAColourSetShowsWhenTheLayerIsBuiltAgain()
    {
        using (App app = Shoe())
        {
            app.Do("web CtlWebView uniwebview://changeMaterial?setID=S001&objType=1&materialId=M02&colorId=C02");
            // The ids are stored at once and the colour turns black, but the sprite keeps M01
            // until the layer is rebuilt.
            Assert.Equal(("M02", "C02", "RGBA(0.000, 0.000, 0.000, 1.000)"), (Obj("L1", "O1").getMaterialId(), Obj("L1", "O1").getColorId(), Obj("L1", "O1").color.ToString()));
            Assert.Equal("SHOE1_L1_O1_M01_S1", Sprite("L1", "O1"));
            // Choosing S001 again rebuilds L1, so the sprite now shows M02.
            app.Do("web CtlWebView uniwebview://changeSet?setId=S001");
            Assert.Equal((0, "SHOE1_L1_O1_M02_S1"), (Model2DAssets.layerIndex, Sprite("L1", "O1")));
        }
    }

    [Fact]
    public void AnUnknownSetAndTheHiddenSizeButtonChangeNothing()
    {
        using (App app = Shoe())
        {
            // The reference is kept to prove afterwards that the model was not rebuilt.
            GameObject shown = Obj("L1", "O1").getModel();
            // The unknown set is ignored, and downTex at S1 leaves the size unchanged.
            app.Do("web CtlWebView uniwebview://changeSet?setId=S999");
            app.Do("click downTex");
            Assert.Equal((0, "S1"), (Model2DAssets.layerIndex, Model2DAssets.sizeStr));
            Assert.Same(shown, Obj("L1", "O1").getModel());
            // The second upTex has no effect, so the size stays S2.
            app.Do("click upTex");
            app.Do("click upTex");
            Assert.Equal("S2", Model2DAssets.sizeStr);
        }
    }

    [Fact]
    public void SignatureOfAHiddenLayerIsBuiltWhenShownAndFollowsTheSize()
    {
        using (App app = Shoe())
        {
            // The left signature belongs to O7 on L2, which is hidden, so nothing is built yet.
            Sign(app, "left", "Bob", "C04", "X9");
            Assert.Empty(Obj("L2", "O7").getSignList());
            // S013 shows L2, which builds the stored signature.
            app.Do("web CtlWebView uniwebview://changeSet?setId=S013");
            TextMesh text = Text("L2", "O7");
            Assert.Equal(("Bob", "OCRAEXT", Blue), (text.text, text.font.name, text.color.ToString()));
            float x = text.transform.position.x;
            app.Do("click upTex");
            // Size S2 scales the position by 800/520: an x of 1.0 becomes about 1.538.
            Assert.Equal(x * 800 / 520, Text("L2", "O7").transform.position.x, 3);
        }
    }
}
