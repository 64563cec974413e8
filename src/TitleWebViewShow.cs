/*
 * Runs the header web view across the top of the screen. It loads goodsdetailheader.html for the
 * current product. When showMySelf(true) is called, Update loads the header URL built from
 * Model2DAssets.productId followed by Model2DAssets.tempParms, both set by ProductWebViewShow
 * before it hides itself. Messages from the header are ignored while CreateLayerPic.isLoading is
 * true. Otherwise, quit and reload requests return control to ProductWebViewShow through its
 * static showMySelf and doReLoad.
 */
using UnityEngine;

public class TitleWebViewShow : MonoBehaviour {

	/// <summary>
	/// Static, so the reference is shared by all instances of this component. Start overwrites it
	/// with this object's UniWebView, or null if there is none.
	/// </summary>
	public static UniWebView  _webView;
	private string _errorMessage;

	private static bool isShowWebView = false;
	private static bool isHideWebView = false;
    public DoShare _doShare;
    private Model2DCtl _model2DCtl;
	private CreateLayerPic _createLayerPic;



	// Use this for initialization
	void Start () {
		isShowWebView = false;
		isHideWebView = false;

		_webView = gameObject.GetComponent<UniWebView> ();
        _model2DCtl = (Model2DCtl)(GameObject.Find("Main Camera").GetComponent("Model2DCtl"));
        _doShare = (DoShare)(GameObject.Find("Main Camera").GetComponent("DoShare"));
		_createLayerPic = (CreateLayerPic)(GameObject.Find ("Main Camera").GetComponent ("CreateLayerPic"));
	}
	
	// Update is called once per frame
	void Update () {
	
		if(isShowWebView)
		{
			string productId = Model2DAssets.productId;
			if(_webView==null)
			{
				// tempParms is appended directly after the product code with no separator, so
				// productId "P1" and tempParms "&size=40" give
				// "...goodsdetailheader.html?productcode=P1&size=40".
				createWebView(InsetsForScreenOreitation,"file://" + Application.persistentDataPath + "/web/goodsdetailheader.html?productcode="+productId+Model2DAssets.tempParms);
			}else
			{
				// An existing view is reloaded on every show so the header always matches the
				// current product.
				_webView.url = "file://" + Application.persistentDataPath + "/web/goodsdetailheader.html?productcode="+productId+Model2DAssets.tempParms;
				_webView.Load();
				showWebView();
			}
			isShowWebView = false;
		}
		if(isHideWebView)
		{
			if(_webView!=null)
			{
				_webView.Hide();
			}
			isHideWebView = false;
		}
	}
	
	void createWebView(UniWebView.InsetsForScreenOreitationDelegate screenOreitationFun, string url) {
		if (_webView == null) {
			_webView = gameObject.AddComponent<UniWebView>();
			_webView.OnReceivedMessage += OnReceivedMessage;
			_webView.OnLoadComplete += OnLoadComplete;
			_webView.OnWebViewShouldClose += OnWebViewShouldClose;
			_webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
			_webView.InsetsForScreenOreitation += screenOreitationFun;
		}
		
		_webView.url = url;
		_webView.Load();
		
		_errorMessage = null;
		_webView.Show();
	}
	void hideWebView()
	{
		_webView.Hide();
	}
	void showWebView()
	{
		_webView.Show ();
	}
	void closeWebView()
	{
		_webView.Hide();
		Destroy(_webView);
		_webView.OnReceivedMessage -= OnReceivedMessage;
		_webView.OnLoadComplete -= OnLoadComplete;
		_webView.OnWebViewShouldClose -= OnWebViewShouldClose;
		_webView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
		_webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
		_webView = null;
	}
	
	
	
	void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
	{
		if (success) {
		} else {
			Debug.Log("Something wrong in webview loading: " + errorMessage);
			_errorMessage = errorMessage;
		}
	}
	


	void OnReceivedMessage(UniWebView webView, UniWebViewMessage message) {
        // While a layer picture is loading, every header message is dropped, including quit.
        if (!CreateLayerPic.isLoading)
        {
            if (string.Equals(message.path, "quit"))
            {
                _webView.Hide();
                CtlWebViewShow.showMySelf(false);
                // In ProductWebViewShow.Update the show flag is handled before the reload flag, so
                // a reload requested here runs on a visible view.
                ProductWebViewShow.showMySelf(true);
            }
            else if (string.Equals(message.path, "goodsdetailcontentReLoad"))
            {
                _webView.Hide();
                CtlWebViewShow.showMySelf(false);
                ProductWebViewShow.showMySelf(true);

                string param = message.args["param"];
                if (param.Equals(string.Empty))
                {
                    ProductWebViewShow.doReLoad("file://" + Application.persistentDataPath + "/web/" + message.args["url"]);
                }
                else
                {
                    ProductWebViewShow.doReLoad("file://" + Application.persistentDataPath + "/web/" + message.args["url"] + "?" + MathUtil.UnEscape(param));
                }
            }
            else if (string.Equals(message.path, "showPreview"))
            {
                Debug.Log("showPreview");
                Model2DAssets.tempParms = MathUtil.UnEscape(message.args["param"]);
                _model2DCtl.doCreateLayerPic();
            }
        }
	}
	
	void OnEvalJavaScriptFinished(UniWebView webView, string result)
	{
		Debug.Log("js result: " + result);
	}
	
	bool OnWebViewShouldClose(UniWebView webView) {
		_webView.EvaluatingJavaScript("quit()");
		return false;
	}
	/// <summary>
	/// The bottom inset is 92% of the screen height, so the view covers only the top strip. With a
	/// 1920-pixel screen the inset is 1766 (1766.4 truncated), leaving 154 pixels.
	/// </summary>
	UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {
		int webViewHeight=(int)(UniWebViewHelper.screenHeight*0.92f);
		return new UniWebViewEdgeInsets(0, 0, webViewHeight, 0);
	}
	/// <summary>
	/// Show and hide are set as opposites; Update clears whichever one it acts on.
	/// </summary>
	public static void showMySelf(bool isShow)
	{
		isShowWebView = isShow;
		isHideWebView = !isShow;
	}
}
