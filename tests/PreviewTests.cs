// A preview gives the layer pictures, shots, reference picture and preview files, then
// previewwork.html with preCount.
using System.IO;
using System.Linq;
using Xunit;

public class PreviewTests
{
    /// <summary>
    /// Lists each entry of layerPicList as its id and front flag, comma-joined in list order, so
    /// one string comparison checks the ids, the flags and their order together.
    /// </summary>
    static string Layers() { return string.Join(",", Model2DAssets.layerPicList.Cast<LayerPic>().Select(p => p.getId() + " " + p.getIsFront())); }

    [Fact]
    public void PreviewBuildsLayerPicturesAndShowsThePreviewPage()
    {
        using (App app = new App())
        {
            app.Open("SHOE1", CategoryType.SHOE);
            // Kept from before the preview, so the last assertion can show that the preview leaves
            // the shown layer as it found it.
            int shown = Model2DAssets.layerIndex;
            app.Do("web CtlWebView uniwebview://showPreview?param=");
            Assert.True(app.WaitFor("previewwork.html"));

            // Both layers are named by an image setting: a front picture and its mirror each.
            Assert.Equal("L1 y,L1 n,L2 y,L2 n", Layers());
            // Every layer picture, mirrors included, is built 520 pixels wide.
            Assert.All(Model2DAssets.layerPicList.Cast<LayerPic>(), p => Assert.Equal(520, p.tex.width));
            Assert.Equal(2, Model2DAssets.product.productShotImgList.Count);
            Assert.Equal((520, 520), (Model2DAssets.product.productRefImg.img.width, Model2DAssets.product.productRefImg.img.height));
            // Sorted by name because Directory.GetFiles returns files in no set order; the two
            // files match preCount=2 in the loaded address.
            Assert.Equal(new[] { "pre0.png", "pre1.png" }, Directory.GetFiles(app.Data + "/web/img/preimg").Select(Path.GetFileName).OrderBy(f => f));
            Assert.Contains("ProductWebView Load file://" + app.Data + "/web/previewwork.html?productcode=SHOE1&preCount=2&", app.Log);
            // The loading flag is cleared once the build is done, so a later preview is not
            // refused.
            Assert.False(CreateLayerPic.isLoading);
            Assert.Equal((shown, "S1"), (Model2DAssets.layerIndex, Model2DAssets.sizeStr));
        }
    }

    [Fact]
    public void OnlyImageSettingLayersAreMirroredAndTiled()
    {
        using (App app = new App())
        {
            app.Open("JEANS1", CategoryType.JEANS);
            app.Do("click showTex");
            Assert.True(app.WaitFor("previewwork.html?productcode=JEANS1&preCount=2&"));
            Assert.Equal("L1 y,L1 n,L2 y", Layers());
            // One image setting: a strip of two 260 tiles.
            Assert.Equal((520, 260), (Model2DAssets.product.productRefImg.img.width, Model2DAssets.product.productRefImg.img.height));
        }
    }

    [Fact]
    public void APreviewAskedWhileOneIsBuildingIsIgnored()
    {
        using (App app = new App())
        {
            app.Open("SHOE1", CategoryType.SHOE);
            // Cleared so the counts below see only the three requests sent next.
            app.Clear();
            UniWebView.Message("TitleWebView", "uniwebview://showPreview?param=");
            UniWebView.Message("CtlWebView", "uniwebview://showPreview?param=");
            UniWebView.Message("ProductWebView", "uniwebview://showPreview?param=");
            Assert.True(app.WaitFor("previewwork.html"));
            // Runs the host half a second past the first load, giving any second build time to
            // reach the log before lines are counted.
            UnityEngine.Host.Run(0.5f);
            Assert.Equal(2, app.Log.Split("showPreview").Length - 1);
            Assert.Single(app.Log.Split('\n'), l => l.Contains("Load file://" + app.Data + "/web/previewwork.html"));
        }
    }
}
