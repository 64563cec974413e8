// Job 9: a preview of the sample shoe gives the layer pictures, shots, reference picture and
// preview files, then previewwork.html with preCount.
using System.IO;
using System.Linq;
using Xunit;

public class PreviewTests
{
    [Fact]
    public void PreviewBuildsLayerPicturesAndShowsThePreviewPage()
    {
        using (App app = new App())
        {
            app.Open("SHOE1", CategoryType.SHOE);
            int shown = Model2DAssets.layerIndex;
            app.Do("web CtlWebView uniwebview://showPreview?param=");
            Assert.True(app.WaitFor("previewwork.html"));

            // Both layers are named by an image setting: a front picture and its mirror each.
            Assert.Equal("L1 y,L1 n,L2 y,L2 n", string.Join(",", Model2DAssets.layerPicList.ToArray()
                .Select(p => ((LayerPic)p).getId() + " " + ((LayerPic)p).getIsFront())));
            Assert.All(Model2DAssets.layerPicList.ToArray(), p => Assert.Equal(520, ((LayerPic)p).tex.width));
            Assert.Equal(2, Model2DAssets.product.productShotImgList.Count);
            Assert.Equal((520, 520), (Model2DAssets.product.productRefImg.img.width, Model2DAssets.product.productRefImg.img.height));
            Assert.Equal(new[] { "pre0.png", "pre1.png" }, Directory.GetFiles(app.Data + "/web/img/preimg").Select(Path.GetFileName).OrderBy(f => f));
            Assert.Contains("ProductWebView Load file://" + app.Data + "/web/previewwork.html?productcode=SHOE1&preCount=2&", app.Log);
            Assert.False(CreateLayerPic.isLoading);
            Assert.Equal((shown, "S1"), (Model2DAssets.layerIndex, Model2DAssets.sizeStr));
        }
    }
}
