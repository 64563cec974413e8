// The user's picture from the photo activity is resized, scaled and placed, then moved and zoomed
// within its limits; jeans keep several pictures, shoes may take several.
using System.IO;
using UnityEngine;
using Xunit;

public class PictureTests
{
    /// <summary>The photo activity called, and a PNG of that size in the data folder sent as its answer.</summary>
    static void TakePic(App app, string name, int w, int h)
    {
        string path = app.Data + "/" + name;
        File.WriteAllBytes(path, new Texture2D(w, h).EncodeToPNG());
        app.Do("web CtlWebView uniwebview://callPhotoActivity");
        app.Do("send \"Main Camera\" doneTakePic file://" + path);
        Assert.True(Host.RunUntil(() => !TypeCtl.isLoading, 10));
    }

    static Texture2D Placed() { return (Texture2D)Model2DAssets.chartletTexArr[0]; }

    static PicInfo Entry(int i) { return (PicInfo)Model2DAssets.getType3Object().chartletTexArr[i]; }

    [Fact]
    public void ShoePictureIsResizedPlacedMovedAndZoomed()
    {
        using (App app = new App())
        {
            app.Open("SHOE1", CategoryType.SHOE);
            TakePic(app, "photo.png", 1200, 900);
            Assert.Contains("AndroidPlugin.StartTuSdkActivity(upPic)", app.Log);

            ProductPic o = Model2DAssets.getType3Object();
            Assert.Equal((1133, 850), (Placed().width, Placed().height));
            Assert.Equal(("fromUser", "photo.png"), (o.picId, o.picName));
            Assert.Equal(1.53846, o.limitScale, 4);
            Assert.Equal((1.0, -0.03125, -0.03125), (o.scale, o.uvX, o.uvY));
            app.Do("drag 0 3");
            Assert.Equal(-0.03125 + 48 / 520.0, o.uvY, 5);
            app.Do("scroll 1");
            Assert.Equal(1.005, o.scale, 5);
        }
    }

    [Fact]
    public void ADragPastTheClipRectIsRefused()
    {
        using (App app = new App())
        {
            app.Open("SHOE1", CategoryType.SHOE);
            TakePic(app, "photo.png", 1200, 900);
            ProductPic o = Model2DAssets.getType3Object();
            // The picture's left edge may not pass the clip rect's (x 60): 80 px right is refused.
            app.Do("drag 5 0");
            Assert.Equal(-0.03125, o.uvX, 5);
            // Nor may its lower edge pass the clip rect's (60 above the bottom): up 48 px once, then no more.
            for (int i = 0; i < 3; i++)
                app.Do("drag 0 3");
            Assert.Equal((-16.25 + 48) / 520, o.uvY, 5);
        }
    }

    [Fact]
    public void JeansKeepSeveralPicturesToDeleteAndStepThrough()
    {
        using (App app = new App())
        {
            app.Open("JEANS1", CategoryType.JEANS);
            TakePic(app, "big.png", 1200, 900);
            TakePic(app, "small.png", 300, 200);
            ProductPic o = Model2DAssets.getType3Object();
            // Over imageSizeLimit (850) the shorter side is scaled down to it; under it the picture is kept.
            Assert.Equal((1133, 850, 300, 200), (Entry(0).pic.width, Entry(0).pic.height, Entry(1).pic.width, Entry(1).pic.height));
            Assert.Equal((2, 1, 0.2f), (o.chartletTexArr.Count, o.layerIndex, Entry(1).scale));

            app.Do("click upFTex");
            Assert.Equal(1, o.layerIndex);
            app.Do("click downFTex");
            app.Do("click downFTex");
            Assert.Equal(0, o.layerIndex);
            app.Do("click upFTex");
            app.Do("click delTex");
            Assert.True(Entry(1).isEmpty);

            // The next picture takes the emptied entry, placed afresh.
            TakePic(app, "next.png", 400, 400);
            Assert.Equal((2, 1, "next.png", 400, 0.2f), (o.chartletTexArr.Count, o.layerIndex, Entry(1).picName, Entry(1).pic.width, Entry(1).scale));

            // Four entries full: the fourth takes the next picture, its name too.
            foreach (string name in new[] { "c.png", "d.png", "e.png" })
                TakePic(app, name, 300, 200);
            Assert.Equal((4, 3, "e.png"), (o.chartletTexArr.Count, o.layerIndex, Entry(3).picName));
        }
    }

    [Fact]
    public void JeansZoomOutStopsAtTheLeastScale()
    {
        using (App app = new App())
        {
            app.Open("JEANS1", CategoryType.JEANS);
            TakePic(app, "big.png", 1200, 900);
            for (int i = 0; i < 12; i++)
                app.Do("scroll -1");
            Assert.InRange(Entry(0).scale, 0.15f, 0.1551f);
        }
    }

    [Fact]
    public void JeansTakeEachIosPictureInANewEntry()
    {
        using (App app = new App())
        {
            app.Open("JEANS1", CategoryType.JEANS);
            for (int i = 0; i < 2; i++)
            {
                app.Do("web CtlWebView uniwebview://callPhotoActivity");
                app.Do("send \"Main Camera\" doneTakeIosPic " + System.Convert.ToBase64String(new Texture2D(300, 200).EncodeToPNG()));
                Assert.True(Host.RunUntil(() => !TypeCtl.isLoading, 10));
            }
            ProductPic o = Model2DAssets.getType3Object();
            Assert.Equal((2, 1, 300, 0.2f), (o.chartletTexArr.Count, o.layerIndex, Entry(1).pic.width, Entry(1).scale));
            Assert.NotEqual(Entry(0).picName, Entry(1).picName);
        }
    }

    [Fact]
    public void ShoesAskBeforeTakingSeveralPictures()
    {
        using (App app = new App())
        {
            app.Open("SHOE1", CategoryType.SHOE);
            app.Clear();
            app.Do("click isMorePicTex");
            app.Do("click 取消");
            Assert.False(Model2DAssets.isMorePic);
            app.Do("click isMorePicTex");
            app.Do("click 使用");
            Assert.True(app.WaitFor("加载完毕"));
            Assert.True(Model2DAssets.isMorePic);

            // The picture is kept in the object's own entry, not the shared list.
            TakePic(app, "photo.png", 1200, 900);
            Assert.Null(Model2DAssets.chartletTexArr[0]);
            Assert.Equal(("photo.png", 1133), (Entry(0).picName, Entry(0).pic.width));
            Assert.Equal(1.53846, Entry(0).limitScale, 4);

            // A picture from iOS replaces it under a new name, at its own size.
            app.Do("send \"Main Camera\" doneTakeIosPic " + System.Convert.ToBase64String(new Texture2D(1000, 900).EncodeToPNG()));
            Assert.Single(Model2DAssets.getType3Object().chartletTexArr);
            Assert.Equal((1000, 900), (Entry(0).pic.width, Entry(0).pic.height));
            Assert.EndsWith(".png", Entry(0).picName);
            Assert.NotEqual("photo.png", Entry(0).picName);
        }
    }

    [Fact]
    public void AMissingPictureFileIsReportedAndPlacesNothing()
    {
        using (App app = new App())
        {
            app.Open("SHOE1", CategoryType.SHOE);
            app.Do("web CtlWebView uniwebview://callPhotoActivity");
            app.Do("send \"Main Camera\" doneTakePic false");
            Assert.DoesNotContain("setTexture2DPic", app.Log);
            app.Do("send \"Main Camera\" doneTakePic file://" + app.Data + "/none.png");
            Assert.Contains("Couldn't open file " + app.Data + "/none.png", app.Log);
            Assert.Null(Model2DAssets.chartletTexArr[0]);
            // The failed load lets the next one in.
            TakePic(app, "photo.png", 300, 300);
            Assert.Equal(300, Placed().width);
        }
    }
}
