// Save, cart, share, sign-in and avatar through the product page and the server
// stand-in; then the errors the page is told.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveShareTests
{
    /// <summary>
    /// URL-encoded form text: userid=u1, appKey=k1, an empty LoveWorkId, numSize=1, and empty
    /// param1 to param10.
    /// </summary>
    const string Form = "userid%3Du1%26appKey%3Dk1%26LoveWorkId%3D%26numSize%3D1%26param1%3D%26param2%3D%26param3%3D%26param4%3D%26param5%3D%26param6%3D%26param7%3D%26param8%3D%26param9%3D%26param10%3D";
    /// <summary>
    /// Appended to Form: size code Z40 of size 40, quantity 2 and sex 1, which the cart line below
    /// carries as SizeCode, Size, WorkNum and Sex.
    /// </summary>
    const string Size = "%26sizeID_1%3DZ40%26sizeSize_1%3D40%26sizeQuantity_1%3D2%26sex%3D1";

    /// <summary>The product opened with the user's picture on it, and previewed.</summary>
    static void Designed(App app, string productId, string category, bool severalPictures = false)
    {
        app.Open(productId, category);
        // With several pictures, the several-pictures texture is clicked and its use confirmed;
        // the host then runs up to 20 seconds until the 2D model is ready with isMorePic set.
        if (severalPictures)
        {
            app.Do("click isMorePicTex");
            app.Do("click 使用");
            Assert.True(Host.RunUntil(() => Model2DAssets.is2DModel && !CameraMove.isLoading && Model2DAssets.isMorePic, 20));
        }
        // A 300 by 200 PNG is written as the user's photo.
        File.WriteAllBytes(app.Data + "/photo.png", new Texture2D(300, 200).EncodeToPNG());
        PictureAndPreview(app);
    }

    /// <summary>The user's picture (photo.png) put on the shown layer, and previewed.</summary>
    static void PictureAndPreview(App app)
    {
        // The photo activity is opened and the camera object is told a picture was taken at
        // photo.png; the host waits up to 10 seconds for TypeCtl to finish loading it.
        app.Do("web CtlWebView uniwebview://callPhotoActivity");
        app.Do("send \"Main Camera\" doneTakePic file://" + app.Data + "/photo.png");
        Assert.True(Host.RunUntil(() => !TypeCtl.isLoading, 10));
        app.Do("web CtlWebView uniwebview://showPreview?param=");
        Assert.True(app.WaitFor("previewwork.html"));
        // Cleared so each test's assertions see only what its own action logs.
        app.Clear();
    }

    static string Get(string path) { using (HttpClient c = new HttpClient()) return c.GetStringAsync(App.Server.BaseUrl + path).Result; }

    static List<NameValueCollection> Cart()
    {
        // Reads the server's private cart list by reflection.
        return (List<NameValueCollection>)typeof(StubServer).GetField("cart", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(App.Server);
    }

    /// <summary>Points the app's server URLs at another address.</summary>
    static void ServerAt(string url)
    {
        string old = ValnorixInfo.server;
        // Each public static field keeps its text after the old server address and gets url in
        // front, so old + "/Work/Get" would become url + "/Work/Get"; old is read once, before any
        // field changes.
        foreach (FieldInfo f in typeof(ValnorixInfo).GetFields())
            f.SetValue(null, url + ((string)f.GetValue(null)).Substring(old.Length));
    }

    [Fact]
    public void SaveUploadsShotsReferenceAndPictureThenPostsTheWork()
    {
        using (App app = new App())
        {
            Designed(app, "SHOE1", CategoryType.SHOE);
            app.Do("web ProductWebView uniwebview://doSave?dataStr=" + Form);
            Assert.True(app.WaitFor("EvaluatingJavaScript doSaveSuccess()"));
            // The three product-shot uploads: counters 0 and 999, then one keyed by id.
            foreach (string shot in new[] { "?counter=0&", "?counter=999&", "?id=" })
                Assert.Contains("POST /Work/UploadProductShot" + shot, app.Log);
            Assert.Contains("POST /Image/Upload?userid=u1&", app.Log);
            // Both image settings take the id of the one upload.
            Assert.DoesNotContain("picid=fromUser", app.Log);
            string id = Model2DAssets.product.workId;
            // The work id the server returned is logged and kept on the product, and the saved
            // work is read back from the server.
            Assert.Contains("保存成功 获取的workid=" + id, app.Log);
            string work = Get("/Work/Get?id=" + id);
            Assert.Contains("<Author id=\"u1\" />", work);
            Assert.Contains("layerId=\"L1\"", work);
            // isSave marks the work as saved, which lets the cart and share steps skip posting it
            // again.
            Assert.True(Model2DAssets.isSave);
        }
    }

    [Fact]
    public void CartSavesThenAddsTheLineAndASavedWorkIsNotPostedAgain()
    {
        using (App app = new App())
        {
            Designed(app, "SHOE1", CategoryType.SHOE);
            app.Do("web ProductWebView uniwebview://addShopCart?dataStr=" + Form + Size);
            Assert.True(app.WaitFor("EvaluatingJavaScript addShopCartSuccess()"));
            NameValueCollection line = Cart()[Cart().Count - 1];
            // WorkNum 2 and Sex 1 come from sizeQuantity_1 and sex; Size 40 and SizeCode Z40 come
            // from sizeSize_1 and sizeID_1.
            Assert.Equal((Model2DAssets.product.workId, "2", "2", "40", "Z40", "1"),
                (line["WorkId"], line["WorkNum"], line["CategoryId"], line["Size"], line["SizeCode"], line["Sex"]));

            app.Clear();
            // A second add with size Z41: the work is already saved, so no /Work/ request is made
            // and the line reuses its id.
            app.Do("web ProductWebView uniwebview://addShopCart?dataStr=" + Form + Size.Replace("Z40", "Z41"));
            Assert.True(app.WaitFor("EvaluatingJavaScript addShopCartSuccess()"));
            Assert.DoesNotContain("/Work/", app.Log);
            Assert.Equal((Model2DAssets.product.workId, "Z41"), (Cart()[Cart().Count - 1]["WorkId"], Cart()[Cart().Count - 1]["SizeCode"]));
        }
    }

    [Fact]
    public void ShareSavesThenSharesTheWorkAndThePagesContent()
    {
        using (App app = new App())
        {
            Designed(app, "SHOE1", CategoryType.SHOE);
            app.Do("web ProductWebView uniwebview://openShare?dataStr=" + Form);
            // Share saves first; the page is told the new work's id and openShareClose, and the
            // shared image is the first preview file with the work's share address.
            Assert.True(app.WaitFor("EvaluatingJavaScript openShareSuccess("));
            string id = Model2DAssets.product.workId;
            Assert.Contains("EvaluatingJavaScript openShareSuccess(" + id + ")", app.Log);
            Assert.Contains("EvaluatingJavaScript openShareClose()", app.Log);
            Assert.Contains("imagePath=" + app.Data + "/web/img/preimg/pre0.png", app.Log);
            Assert.Contains("url=http://m.valnorix.example/H5/Share/" + id, app.Log);

            app.Clear();
            // openShare3 with an empty picUrl puts the content in comment, site, text and title,
            // with share type 4 and no image address.
            app.Do("web ProductWebView uniwebview://openShare3?picUrl=&url=http%3A%2F%2Fshop.example%2Fa&content=Look");
            Assert.Contains("ShareSDK share QZone: comment=Look shareType=4 site=Look siteUrl=http://shop.example/a text=Look title=Look", app.Log);
            // openShareInfo with a picture shares it with share type 0, title T as title and site,
            // and C as comment and text.
            app.Do("web ProductWebView uniwebview://openShareInfo?title=T&content=C&picUrl=http%3A%2F%2Fshop.example%2Fp.png");
            Assert.Contains("ShareSDK share QZone: comment=C imageUrl=http://shop.example/p.png shareType=0 site=T text=C title=T", app.Log);
            // openShare2 builds the share address from the given workid.
            app.Do("web ProductWebView uniwebview://openShare2?picUrl=&workid=77");
            Assert.Contains("url=http://m.valnorix.example/H5/Share/77", app.Log);
            Assert.Equal(3, app.Log.Split("openShareSuccess(" + id + ")").Length - 1);
            // The picture goes on the platforms' own content too.
            app.Do("web ProductWebView uniwebview://openShare2?picUrl=http%3A%2F%2Fshop.example%2Fq.png&workid=77");
            Assert.Contains("imageUrl=http://shop.example/q.png shareType=4 site=", app.Log);
            app.Do("web ProductWebView uniwebview://openShare3?picUrl=http%3A%2F%2Fshop.example%2Fr.png&url=&content=Look");
            Assert.Contains("ShareSDK share QZone: comment=Look imageUrl=http://shop.example/r.png shareType=4", app.Log);
        }
    }

    [Fact]
    public void SignInWithEachPlatformGivesTheServersUserId()
    {
        using (App app = new App())
        {
            Directory.CreateDirectory(app.Data + "/sharesdk");
            // Profiles for three platforms: QQ's open id is its auth userID Q1, WeChat's is its
            // unionid W1, and Sina Weibo's is its auth uid S1; the name "W&b" checks that the
            // query is URL-encoded as %26.
            File.WriteAllText(app.Data + "/sharesdk/profile.json", "{\"QQ\":{\"user\":{\"nickname\":\"Li\",\"gender\":\"m\",\"figureurl_qq_1\":\"\"},\"auth\":{\"userID\":\"Q1\"}},"
                + "\"WeChat\":{\"user\":{\"nickname\":\"Han\",\"headimgurl\":\"\",\"unionid\":\"W1\",\"sex\":1}},\"SinaWeibo\":{\"user\":{\"name\":\"W&b\"},\"auth\":{\"uid\":\"S1\"}}}");
            List<string> ids = new List<string>();
            // QQ comes twice: each platform gives a different user id, and the same platform gives
            // the same id again.
            foreach (string platform in new[] { "qq", "weixin", "weibo", "qq" })
            {
                app.Clear();
                app.Do("web ProductWebView uniwebview://call3thLogin?platformType=" + platform);
                Assert.True(app.WaitFor("EvaluatingJavaScript call3thLoginSuccess("));
                Assert.Contains("call3thLoginSuccess(" + Model2DAssets.userId + ")", app.Log);
                ids.Add(Model2DAssets.userId);
                if (platform == "weibo")
                    Assert.Contains("GET /ApiAccount/SinaWeiboLogin?openId=S1&nickname=W%26b&sex=&headimgurl= 200", app.Log);
            }
            Assert.Equal(3, new HashSet<string>(ids).Count);
            Assert.Equal(ids[0], ids[3]);
            Assert.Contains("GET /ApiAccount/QQLogin?openId=Q1&nickname=Li&sex=m&headimgurl= 200", app.Log);

            // Cancelling is logged for WeChat, though QQ was the last sign-in.
            app.Do("web ProductWebView uniwebview://cancelAuthorize");
            Assert.Contains("ShareSDK CancelAuthorize WeChat", app.Log);
        }
    }

    [Fact]
    public void AvatarIsUploadedAndItsAddressTold()
    {
        using (App app = new App())
        {
            File.WriteAllBytes(app.Data + "/face.png", new Texture2D(64, 48).EncodeToPNG());
            // The user id 10001 comes with the upload request; the photo then reaches the camera
            // object as it does for a design.
            app.Do("web ProductWebView uniwebview://callPhotoActivityUpIcon?userid=10001");
            app.Do("send \"Main Camera\" doneTakePic file://" + app.Data + "/face.png");
            Assert.True(app.WaitFor("EvaluatingJavaScript doUpIconSuccess('" + App.Server.BaseUrl + "/pic/"));
            // The address is the text between doUpIconSuccess(' and the next quote; the picture
            // downloaded from it keeps the 64 by 48 size.
            string url = app.Log.Split("doUpIconSuccess('")[1].Split('\'')[0];
            Texture2D icon = new Texture2D(1, 1);
            using (HttpClient c = new HttpClient()) icon.LoadImage(c.GetByteArrayAsync(url).Result);
            Assert.Equal((64, 48), (icon.width, icon.height));
        }
    }

    [Fact]
    public void PicturesOfJeansAndOfShoesWithSeveralAreUploaded()
    {
        // A fresh App for each case: jeans with one picture, and shoes switched to several
        // pictures.
        foreach (var (product, category, several) in new[] { ("JEANS1", CategoryType.JEANS, false), ("SHOE1", CategoryType.SHOE, true) })
            using (App app = new App())
            {
                Designed(app, product, category, several);
                app.Do("web ProductWebView uniwebview://doSave?dataStr=" + Form);
                Assert.True(app.WaitFor("doSaveSuccess()"));
                // The user's picture goes up as a public PNG named photo with image type 114, and
                // the saved work refers to its address on the server.
                Assert.Contains("POST /Image/Upload?userid=u1&clienttype=1&imgtypeid=114&ispublic=true&imgextension=png&imgname=photo 200", app.Log);
                Assert.Contains("url=\"" + App.Server.BaseUrl + "/pic/", Get("/Work/Get?id=" + Model2DAssets.product.workId));
            }
    }

    [Fact]
    public void JeansPicturesOfTwoSettingsAreNumberedOnInTheForm()
    {
        // JEANS2 is JEANS1 with an extra object O5 of type 3 in set S110-1, added after O2.
        App.Product("JEANS2", "JEANS1", "<Object id=\"O2\" type=\"1\" setID=\"S102\"/>\n      <Object id=\"O1\"",
            "<Object id=\"O2\" type=\"1\" setID=\"S102\"/>\n      <Object id=\"O5\" type=\"3\" setID=\"S110-1\"/>\n      <Object id=\"O1\"");
        // The second edit, of JEANS2 itself, adds a back layer L2 with a 300 by 400 clip at 110,
        // 60.
        App.Product("JEANS2", "JEANS2", "</frontLayer>", "</frontLayer>\n      <backLayer id=\"L2\"><clipRect x=\"110\" y=\"60\" width=\"300\" height=\"400\"/></backLayer>");
        using (App app = new App())
        {
            Designed(app, "JEANS2", CategoryType.JEANS);
            // After rightTex is clicked, a second picture is put on and previewed, so the saved
            // work has pictures on layers L1 and L2.
            app.Do("click rightTex");
            PictureAndPreview(app);
            app.Do("web ProductWebView uniwebview://doSave?dataStr=" + Form);
            Assert.True(app.WaitFor("doSaveSuccess()"));
            string work = Get("/Work/Get?id=" + Model2DAssets.product.workId);
            Assert.Contains("layerId=\"L1\"", work);
            Assert.Contains("layerId=\"L2\"", work);
        }
    }

    [Fact]
    public void AFormWithoutUserIdIsASaveError()
    {
        using (App app = new App())
        {
            Designed(app, "SHOE1", CategoryType.SHOE);
            // The form loses its userid pair, so the save fails before any work is submitted.
            app.Do("web ProductWebView uniwebview://doSave?dataStr=" + Form.Replace("userid%3Du1%26", ""));
            Assert.True(app.WaitFor("EvaluatingJavaScript doSaveError()"));
            Assert.Contains("上传数据异常", app.Log);
            Assert.DoesNotContain("/Work/Submit", app.Log);
        }
    }

    [Fact]
    public void ServerErrorsAreSaveAndCartErrors()
    {
        using (App app = new App())
        try
        {
            Designed(app, "SHOE1", CategoryType.SHOE);
            // The user's picture not uploaded: nothing posted.
            string upload = ValnorixInfo.uploadImageUrl, work = ValnorixInfo.upDataUrl;
            // Only the picture upload goes to /gone; the save fails and no work is submitted.
            ValnorixInfo.uploadImageUrl = App.Server.BaseUrl + "/gone";
            app.Do("web ProductWebView uniwebview://doSave?dataStr=" + Form);
            Assert.True(app.WaitFor("EvaluatingJavaScript doSaveError()"));
            Assert.DoesNotContain("/Work/Submit", app.Log);
            ValnorixInfo.uploadImageUrl = upload;
            app.Clear();
            // The work not posted: nothing shared.
            ValnorixInfo.upDataUrl = App.Server.BaseUrl + "/gone";
            app.Do("web ProductWebView uniwebview://openShare?dataStr=" + Form);
            Assert.True(app.WaitFor("作品上传错误"));
            Assert.DoesNotContain("openShareClose()", app.Log);
            Assert.DoesNotContain("ShareSDK share", app.Log);
            ValnorixInfo.upDataUrl = work;
            app.Clear();
            // Every URL is now under /gone: save and cart both fail, though the product shot is
            // still sent first.
            ServerAt(App.Server.BaseUrl + "/gone");
            app.Do("web ProductWebView uniwebview://doSave?dataStr=" + Form);
            Assert.True(app.WaitFor("EvaluatingJavaScript doSaveError()"));
            app.Do("web ProductWebView uniwebview://addShopCart?dataStr=" + Form + Size);
            Assert.True(app.WaitFor("EvaluatingJavaScript addShopCartError()"));
            Assert.Contains("POST /gone/Work/UploadProductShot", app.Log);

            // Saved, then the cart refused: the cart step's own error.
            ServerAt(App.Server.BaseUrl);
            app.Do("web ProductWebView uniwebview://doSave?dataStr=" + Form);
            Assert.True(app.WaitFor("doSaveSuccess()"));
            app.Clear();
            // With the work saved, only the cart add goes to the server, and its 404 gives
            // addShopCartError.
            ServerAt(App.Server.BaseUrl + "/gone");
            app.Do("web ProductWebView uniwebview://addShopCart?dataStr=" + Form + Size);
            Assert.True(app.WaitFor("EvaluatingJavaScript addShopCartError()"));
            Assert.Contains("POST /gone/Cart/Add?userid=u1 404", app.Log);
        }
        finally { ServerAt(App.Server.BaseUrl); }
    }

    [Fact]
    public void SignInWithoutProfileOrOpenIdIsALoginError()
    {
        using (App app = new App())
        {
            // No profile file exists yet, so fetching WeChat's user info fails.
            app.Do("web ProductWebView uniwebview://call3thLogin?platformType=weixin");
            Assert.True(app.WaitFor("EvaluatingJavaScript call3thLoginError()"));
            Assert.Contains("ShareSDK GetUserInfo WeChat: no profile", app.Log);

            app.Clear();
            Directory.CreateDirectory(app.Data + "/sharesdk");
            // A Weibo profile with no auth section: the sign-in request goes out with an empty
            // openId and the page gets an error.
            File.WriteAllText(app.Data + "/sharesdk/profile.json", "{\"SinaWeibo\":{\"user\":{\"name\":\"Wb\"}}}");
            app.Do("web ProductWebView uniwebview://call3thLogin?platformType=weibo");
            Assert.True(app.WaitFor("EvaluatingJavaScript call3thLoginError()"));
            Assert.Contains("GET /ApiAccount/SinaWeiboLogin?openId=&", app.Log);
        }
    }

    [Fact]
    public void AvatarWithoutUserIdIsAnUploadError()
    {
        using (App app = new App())
        {
            File.WriteAllBytes(app.Data + "/face.png", new Texture2D(8, 8).EncodeToPNG());
            // An empty userid makes the avatar upload fail after the picture is taken.
            app.Do("web ProductWebView uniwebview://callPhotoActivityUpIcon?userid=");
            app.Do("send \"Main Camera\" doneTakePic file://" + app.Data + "/face.png");
            Assert.True(app.WaitFor("EvaluatingJavaScript doUpIconError()"));
            Assert.Contains("upIcon结束 异常", app.Log);
        }
    }
}
