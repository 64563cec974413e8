/*
 * Drives a product-detail web view that covers the lower part of the screen and routes messages
 * from its page to the colour, model, payment and navigation code. Other code asks for a show or
 * hide through the static showMySelf, which only sets flags. Update acts on those flags in the
 * frame loop, adding the UniWebView component the first time and reloading it on later requests.
 * Update also watches CreateLayerPic.isFinish: when a layer picture is done, it hides this view
 * and the title view and reloads the product view with a preview page. Page messages are ignored
 * while CreateLayerPic.isLoading is set.
 */
using UnityEngine;
using System;

public class CtlWebViewShow : MonoBehaviour
{
    private UniWebView _webView;
    private string _errorMessage;
    /// <summary>
    /// These request flags are static, so every instance shares them. showMySelf sets them, and
    /// Update clears each one once it has acted on it.
    /// </summary>
    private static bool isShowWebView = false;
    private static bool isHideWebView;
    private ColorBar _colorBar;
    private ModelCtl _modelCtl;
    private Model2DCtl _model2DCtl;
    private SendData _sendData;
    public DoShare _doShare;
    /// <summary>
    /// Counts frames while a show is pending, and the page loads when it reaches 10. The increment
    /// also runs on the loading frame, which leaves the counter at 1. So the first show waits 11
    /// frames and later shows wait 10.
    /// </summary>
    private int delayShow;
    private static int tempConut;
    private CreateLayerPic _createLayerPic;
    private int tempCount = 0;

    /// <summary>
    /// Clears the static flags so a new scene starts with no pending request. It then looks up its
    /// collaborators on the object named Main Camera; Update and the message handler use these
    /// without null checks.
    /// </summary>
    void Start()
    {
        delayShow = 0;
        isShowWebView = false;
        isHideWebView = false;
        _webView = GetComponent<UniWebView>();
        _colorBar = (ColorBar)GameObject.Find("Main Camera").GetComponent("ColorBar");
        _modelCtl = (ModelCtl)GameObject.Find("Main Camera").GetComponent("ModelCtl");
        _model2DCtl = (Model2DCtl)GameObject.Find("Main Camera").GetComponent("Model2DCtl");
        _sendData = (SendData)GameObject.Find("Main Camera").GetComponent("SendData");
        _createLayerPic = (CreateLayerPic)GameObject.Find("Main Camera").GetComponent("CreateLayerPic");
        _doShare = (DoShare)GameObject.Find("Main Camera").GetComponent("DoShare");
    }

    void Update()
    {

        // isFinish is set elsewhere when the layer picture is ready. It is cleared here after the
        // reload, so the reload runs once per finished picture.
        if (_createLayerPic.isFinish == true)
        {

            if (_webView != null)
            {
                _webView.Hide();
            }
            if (TitleWebViewShow._webView != null)
            {
                TitleWebViewShow._webView.Hide();
            }

            // The number of files in the preview image folder goes to the page as preCount. A new
            // Guid in r makes each URL different from the last one.
            string[] strs = System.IO.Directory.GetFiles(Application.persistentDataPath + "/web/img/preimg/");
            ProductWebViewShow.doReLoad("file://" + Application.persistentDataPath + "/web/previewwork.html?productcode=" + Model2DAssets.product.getProductId() + "&preCount=" + strs.Length + "&r=" + System.Guid.NewGuid()+ Model2DAssets.tempParms);
            _createLayerPic.isFinish = false;
        }

        if (CtlWebViewShow.isShowWebView)
        {
            if (delayShow == 10)
            {
                string styleId = Model2DAssets.productId;
                Debug.Log("file://" + Application.persistentDataPath + "/web/goodsdetailcontent.html?productcode=" + styleId + Model2DAssets.tempParms);
                // The first show adds the component, hooks its events and registers this object's
                // name with SendData. Later shows reuse the component and only swap the URL.
                if (_webView == null)
                {
                    
                    createWebView(InsetsForScreenOreitation, "file://" + Application.persistentDataPath + "/web/goodsdetailcontent.html?productcode=" + styleId + Model2DAssets.tempParms);
                    _sendData.setCtlWebViewShowName(this.name);

                }
                else
                {

                    _webView.url = "file://" + Application.persistentDataPath + "/web/goodsdetailcontent.html?productcode=" + styleId + Model2DAssets.tempParms;
                    _webView.Load();
                    showWebView();

                }
                isShowWebView = false;
                delayShow = 0;
            }
            delayShow++;
        }

        if (CtlWebViewShow.isHideWebView)
        {
            if (_webView != null)
            {
                _webView.Hide();
            }

            CtlWebViewShow.isHideWebView = false;
        }
    }

    /// <summary>
    /// Handlers are attached only when the component is first added, so calling this on an existing
    /// view does not subscribe them twice. The url is set before Load, and Show follows.
    /// </summary>
    private void createWebView(UniWebView.InsetsForScreenOreitationDelegate screenOreitationFun, string url)
    {
        
        if (_webView == null)
        {
            _webView = gameObject.AddComponent<UniWebView>();
            _webView.OnReceivedMessage += OnReceivedMessage;
            _webView.OnLoadComplete += OnLoadComplete;
            _webView.OnWebViewShouldClose += OnWebViewShouldClose;
            _webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
            // This hooks the delegate that was passed in, while closeWebView unhooks the class's
            // own method. The two match because Update passes that method.
            _webView.InsetsForScreenOreitation += screenOreitationFun;
        }
        _webView.url = url;
        _webView.Load();
        _errorMessage = null;
        _webView.Show();
        
    }

    private void hideWebView()
    {
        _webView.Hide();
    }

    private void showWebView()
    {
        _webView.Show();
    }


    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so the component can still be
    /// unsubscribed right after the call. Dropping the reference sends the next show through
    /// createWebView again.
    /// </summary>
    private void closeWebView()
    {
        _webView.Hide();
        Destroy(_webView);
        _webView.OnReceivedMessage -= OnReceivedMessage;
        _webView.OnLoadComplete -= OnLoadComplete;
        _webView.OnWebViewShouldClose -= OnWebViewShouldClose;
        _webView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
        _webView.InsetsForScreenOreitation -=InsetsForScreenOreitation;
        _webView = null;
    }

    /// <summary>
    /// Each of these callbacks runs the matching JavaScript function on the page. Only
    /// doAddShopCartError checks for a null view first.
    /// </summary>
    private void doAddShopCartSuccess(string str)
    {

        Debug.Log("doAddShopCartSuccess");
        _webView.EvaluatingJavaScript("addShopCartSuccess()");
    }

    private void doAddShopCartError(string str)
    {
        Debug.Log("doAddShopCartError");
        if (_webView != null)
        {
            _webView.EvaluatingJavaScript("addShopCartError()");
        }
    }

    private void doSaveSuccess(string str) {
        Debug.Log("doSaveSuccess");
        _webView.EvaluatingJavaScript("doSaveSuccess()");
    }

    private void doSaveError(string str) {
        Debug.Log("doSaveError");
        _webView.EvaluatingJavaScript("doSaveError()");
    }

    /// <summary>
    /// Keeps the last failure text in _errorMessage, which createWebView sets back to null each
    /// time it loads a page.
    /// </summary>
    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success)
        {
            
         
        }
        else
        {
            Debug.Log("Something wrong in webview loading: " + errorMessage);
            _errorMessage = errorMessage;
        }
    }

    /// <summary>
    /// Dispatches on message.path, and each branch reads its arguments from message.args by key.
    /// While CreateLayerPic.isLoading is true, every message is dropped rather than queued.
    /// </summary>
    void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        if (!CreateLayerPic.isLoading)
        {

            if (string.Equals(message.path, "changeColor"))
            {

                // Packs the arguments into one single-quoted, JSON-like string for ColorBar,
                // inserting each value as it is. Then it tells the page setDesigned().
                _colorBar.getMesFromWebColorChange("{'setID':'" + message.args["setID"] + "','objType':'" + message.args["objType"] + "','texture':'" + message.args["texture"] + "','picType':'" + message.args["picType"] +
                    "','picId':'" + message.args["picId"] + "','color':'" + message.args["color"] + "'}");
                this._webView.EvaluatingJavaScript("setDesigned()");
            }
            else if (string.Equals(message.path, "changeMaterial"))
            {

                _colorBar.getMesFromWebMaterialChange(message.args["setID"], message.args["objType"], message.args["materialId"], message.args["colorId"]);
            }
            else if (string.Equals(message.path, "showDrawBar"))
            {

                DrawTexCtl.showDrawBar(message.args["partName"]);

            }
            else if (string.Equals(message.path, "showSignView"))
            {

                TextToTexCtl.showView();

            }
            else if (string.Equals(message.path, "changeSet"))
            {
                _model2DCtl.changeLayer(message.args["setId"]);
            }
            else if (string.Equals(message.path, "changeTattoo"))
            {
                // posX and posY must be integer text, because int.Parse throws on anything else.
                _colorBar.changeTattoo(message.args["name"], int.Parse(message.args["posX"]), int.Parse(message.args["posY"]));
            }
            else if (string.Equals(message.path, "doSign"))
            {
                Debug.Log("执行签名");
                Debug.Log("doSign");
                Debug.Log(message.args["position"] + " " + message.args["value"] + " " + message.args["fontType"] + " " + message.args["color"] + " " +  message.args["fontTypeId"]);
                _model2DCtl.signWork(message.args["position"], message.args["value"], message.args["fontType"], message.args["color"], message.args["fontTypeId"]);
            }
            else if (string.Equals(message.path, "getVersion")) {
                // Answers the page by calling getVersionFromU3d with the goal version and the
                // current app version as quoted strings.
                this._webView.EvaluatingJavaScript("getVersionFromU3d('"+UpdateUtil.goalVersion + "','" + UpdateUtil.nowApkVersion+"')");
            }
            else if (string.Equals(message.path, "callPhotoActivity"))
            {
                
                // photoAction tells GetMessageFromAndroid what to do with the picture that comes
                // back; with upPic it goes to TypeCtl.
                Model2DAssets.isSave = false;
                Model2DAssets.photoAction = "upPic";
                CallActivity.callTuActivity("upPic");

            }
            else if (string.Equals(message.path, "open2DbarcodeScan"))
            {
                Debug.Log("open2DbarcodeScan");
                CallActivity.open2DbarcodeScan();
            }
            else if (string.Equals(message.path, "callAliPay"))
            {
                Debug.Log("callAliPay");
                // notifyUrl arrives escaped and is unescaped before it goes into the string. The
                // page's out_trade_no key is passed on under the name outTradeNo.
                CallActivity.callAliPay("{'detail':'" + message.args["detail"] + "','price':'" + message.args["price"] + "','notifyUrl':'" + MathUtil.UnEscape(message.args["notifyUrl"]) + "','outTradeNo':'" + message.args["out_trade_no"] + "','productName':'" + message.args["productName"] + "'}");
            }
            else if (string.Equals(message.path, "callWxPay")) {
                Debug.Log("callWxPay");
                CallActivity.callWxPay("{'payid':'" + message.args["payid"] + "','price':'" + message.args["price"] + "'}");
            }
            else if (string.Equals(message.path, "setUserId")) {
                Model2DAssets.userId = message.args["id"];
            }
            else if (string.Equals(message.path, "quit"))
            {
                // quit and showProductView both hide this view and the title view and show the
                // product view. goodsdetailcontentReLoad does the same before it reloads.
                _webView.Hide();
              
                TitleWebViewShow.showMySelf(false);
                ProductWebViewShow.showMySelf(true);
            }
            else if (string.Equals(message.path, "showProductView"))
            {
                _webView.Hide();
              
                TitleWebViewShow.showMySelf(false);
                ProductWebViewShow.showMySelf(true);
            }
            else if (string.Equals(message.path, "goodsdetailcontentReLoad"))
            {
                _webView.Hide();
                        
                TitleWebViewShow.showMySelf(false);
                ProductWebViewShow.showMySelf(true);
                string param = message.args["param"];
                // An empty param loads the bare page from the web folder. Otherwise the unescaped
                // param follows a question mark; for example, url x.html with param p gives
                // x.html?p after p is unescaped.
                if (param.Equals(string.Empty))
                {
                    ProductWebViewShow.doReLoad("file://" + Application.persistentDataPath + "/web/" + message.args["url"]);
                   
                }
                else
                {
                    Debug.Log(MathUtil.UnEscape(param));
                    ProductWebViewShow.doReLoad("file://" + Application.persistentDataPath + "/web/" + message.args["url"] + "?" + MathUtil.UnEscape(param));
                }

               
            }
            else if (string.Equals(message.path, "showPreview")) {
                Debug.Log("showPreview");
              
                // The unescaped param is kept in Model2DAssets.tempParms. Update appends it to the
                // preview URL once isFinish is later set.
                Model2DAssets.tempParms = MathUtil.UnEscape(message.args["param"]);
                _model2DCtl.doCreateLayerPic();
                
            }
            else if (string.Equals(message.path, "close"))
            {
                // Does what closeWebView does, but on the view that sent the message. Afterwards
                // the next show goes through createWebView.
                webView.Hide();
                Destroy(webView);

                webView.OnReceivedMessage -= OnReceivedMessage;
                webView.OnLoadComplete -= OnLoadComplete;
                webView.OnWebViewShouldClose -= OnWebViewShouldClose;
                webView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
                webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
                _webView = null;
            }

        }
    }

    void OnEvalJavaScriptFinished(UniWebView webView, string result)
    {
        Debug.Log("js result: " + result);
    }

    /// <summary>
    /// Returning false keeps the view open; the page's quit() function is run instead.
    /// </summary>
    bool OnWebViewShouldClose(UniWebView webView)
    {

        _webView.EvaluatingJavaScript("quit()");
        return false;
    }

    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView,
                                                    UniWebViewOrientation orientation)
    {
        // Sets a top inset of 57.2% of the screen height, so the page fills the lower part. For
        // example, a 1920-pixel-high screen gives a top margin of (int)1098.24 = 1098.
        int tempMargin = (int)(UniWebViewHelper.screenHeight * 0.572f);
        return new UniWebViewEdgeInsets(tempMargin, 0, 0, 0);
    }

    /// <summary>
    /// Only sets flags, so it is cheap to call from other scripts. true sets up a delayed show and
    /// clears any hide; false sets up a hide on the next Update.
    /// </summary>
    public static void showMySelf(bool isShow)
    {
        CtlWebViewShow.isShowWebView = isShow;
        
        CtlWebViewShow.isHideWebView = !isShow;
    }
}
