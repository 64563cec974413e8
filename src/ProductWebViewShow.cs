/*
 * Runs the main full-screen web view that holds the app's local HTML pages and links them to the
 * Unity scene. The Start coroutine first copies the bundled web assets into persistent storage if
 * they are missing. It then creates the web view on a loading page and compares the local, remote
 * and bundled info.xml to decide whether to download and unpack a new web.zip. Finally it loads
 * either the guide page or index.html. After that, other components request show, hide or reload
 * through static flags that Update acts on once per frame. Messages from the pages are dispatched
 * by path to the model, share, payment and data-sending components, and the string-argument result
 * methods push outcomes back into the page as JavaScript calls.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

#pragma warning disable 0221

/// <summary>
/// Expects the "Main Camera" GameObject to carry CameraMove, Model2DCtl, SendData, DoShare and
/// CreateLayerPic components, which Start looks up by name.
/// </summary>
public class ProductWebViewShow : MonoBehaviour
{

	public UniWebView _webView;
	private string _errorMessage;

	/// <summary>
	/// These statics let other components request a show, hide or reload without a reference to
	/// this object; the actual UniWebView calls happen later in Update.
	/// </summary>
	private static bool isShowWebView = false;
	private static bool isHideWebView = false;
	private static bool isReLoad = false;
	private static string reLoadUrl = string.Empty;
	public bool isBegin = false;
	/// <summary>
	/// Set from UpdateUtil.isFirst in Start; together with isforceFirstStart it decides whether the
	/// guide page is shown instead of index.html.
	/// </summary>
	public bool isFirstStart = false;
	/// <summary>
	/// Set after a successful web content update, so the guide is shown again even when this is not
	/// the first launch.
	/// </summary>
	public bool isforceFirstStart = false;
	private CameraMove _cameraMove;
	private Model2DCtl _model2DCtl;
    private SendData _sendData;
    public DoShare _doShare;
	private CreateLayerPic _createLayerPic;


	/// <summary>
	/// Installed globally in Start, so it applies to every System.Net connection in the process; a
	/// certificate is accepted only when no SSL policy error is reported.
	/// </summary>
	private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain,SslPolicyErrors errors)
	{
		return errors == SslPolicyErrors.None;
	}

	/// <summary>
	/// Runs as a coroutine so each WWW read can be yielded. Every yield break leaves the web view
	/// on whatever page it last loaded.
	/// </summary>
	IEnumerator Start ()
	{
		// Statics outlive the scene, so they are reset here; otherwise a stale reload or show
		// request could fire on the first Update.
		isShowWebView = false;
		isHideWebView = false;
		isReLoad = false;
		reLoadUrl = string.Empty;

		System.Net.ServicePointManager.ServerCertificateValidationCallback =new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
		ExceptHandler.Init("YOUR_EXCEPTION_HANDLER_APP_ID");
		MtaService.StartStatServiceWithAppKey ("YOUR_MTA_APP_KEY");
		
		// On first run there is no web folder under persistent storage. The bundled web.zip is
		// read with WWW, written out, unpacked and then deleted.
		if (!Directory.Exists(Application.persistentDataPath + "/web")) {
			Debug.Log ("执行web.zip文件的本地搬迁");
			WWW wwwWeb = assetsUtil.loadAssetsNoCache (PlatformDifference.streamingAssetsUrl + "/web/web.zip");
			yield return wwwWeb;
			FileUtil.write (Application.persistentDataPath + "/web.zip", wwwWeb.bytes);
			ZipUtil.unZipFile (Application.persistentDataPath + "/web.zip", string.Empty);
			File.Delete (Application.persistentDataPath + "/web.zip");
		}

		// This is null unless a UniWebView is already on this object, and that decides between
		// creating and showing at the branch below.
		_webView = gameObject.GetComponent<UniWebView> ();
		_cameraMove = (CameraMove)(GameObject.Find ("Main Camera").GetComponent ("CameraMove"));
		_model2DCtl = (Model2DCtl)(GameObject.Find ("Main Camera").GetComponent ("Model2DCtl"));
        _sendData = (SendData)(GameObject.Find("Main Camera").GetComponent("SendData"));
        _doShare = (DoShare)(GameObject.Find("Main Camera").GetComponent("DoShare"));
		_createLayerPic = (CreateLayerPic)(GameObject.Find ("Main Camera").GetComponent ("CreateLayerPic"));

		// loading.html and error.html are copied together, keyed only on whether loading.html
		// exists.
		if (!File.Exists(Application.persistentDataPath + "/loading.html")) {
			Debug.Log ("执行loadinghtml文件的本地搬迁");
			WWW wwwStreamLoading = assetsUtil.loadAssetsNoCache (PlatformDifference.streamingAssetsUrl + "/web/loading.html");
			yield return wwwStreamLoading;
			FileUtil.write(Application.persistentDataPath + "/loading.html",wwwStreamLoading.bytes);

			WWW wwwStreamError = assetsUtil.loadAssetsNoCache (PlatformDifference.streamingAssetsUrl + "/web/error.html");
			yield return wwwStreamError;
			FileUtil.write(Application.persistentDataPath + "/error.html",wwwStreamError.bytes);
		}

		if(_webView==null)
		{
			// The local loading page stays visible while the version check runs. The GameObject
			// name is passed on so SendData and DoShare can address this object.
			createWebView(InsetsForScreenOreitation,"file://" + Application.persistentDataPath + "/loading.html");
			_sendData.setProductWebViewShowName(this.name);
			DoShare.setProductWebViewShowName(this.name);
		}else
		{
			showWebView();
		}

		string infoXML=string.Empty;
		try
		{
			// If fetching the remote info.xml throws, for example when offline, the current local
			// index.html is shown and the update and guide steps are skipped.
			infoXML=NetUtil.doGetXml (ValnorixInfo.updateUrl + "/info/info.xml");
			Debug.Log(infoXML);
		}catch(System.Exception e)
		{
			Debug.Log (e);
			_webView.url = "file://" + Application.persistentDataPath + "/web/index.html";
			_webView.Load ();
			yield break;
		}

		// The bundled info.xml is read on every start. It seeds the persistent copy when none
		// exists and is the third input to the version check.
		WWW wwwStreamInfo = assetsUtil.loadAssetsNoCache (PlatformDifference.streamingAssetsUrl + "/info/info.xml");
		yield return wwwStreamInfo;
		if(!File.Exists(Application.persistentDataPath + "/info/info.xml"))
		{
			try
			{
				FileUtil.write(Application.persistentDataPath + "/info/info.xml",wwwStreamInfo.bytes);
			}catch(System.Exception e)
			{
				Debug.Log (e);
				yield break;
			}
		}

		WWW wwwInfo = assetsUtil.loadAssetsNoCache ("file:///" + Application.persistentDataPath + "/info/info.xml");
		yield return wwwInfo;	

		// All three XML texts have their BOM stripped first. A true result means the web content
		// must be replaced.
		if (UpdateUtil.checkVersion (XmlUtil.skipBOM (wwwInfo.text), XmlUtil.skipBOM (infoXML),XmlUtil.skipBOM(wwwStreamInfo.text))) {
			try
			{
				Debug.Log ("web版本需要更新");
				// The old web folder is deleted only after the download call returns. A failed
				// download therefore leaves the previous pages in place, but a failed unpack
				// leaves no web folder and shows error.html.
				string zipUrl = Application.persistentDataPath + "/cache/zip/web.zip";
				NetUtil.doGetFile (ValnorixInfo.updateUrl + "/web/web.zip", zipUrl);
				if (Directory.Exists (Application.persistentDataPath + "/web")) {
					Debug.Log ("删除旧版web目录");
					System.IO.Directory.Delete (Application.persistentDataPath + "/web", true);
				}
				ZipUtil.unZipFile (zipUrl, Application.persistentDataPath);
				File.Delete (zipUrl);
				UpdateUtil.updateLocalVersion (XmlUtil.skipBOM (File.ReadAllText (Application.persistentDataPath + "/info/info.xml")));
				Debug.Log ("web版本更新完毕");
				isforceFirstStart = true;
				
			}catch(System.Exception e)
			{
				Debug.Log (e);
				_webView.url = "file://" + Application.persistentDataPath + "/error.html";
				_webView.Load ();
				yield break;
			}
		};

		if (UpdateUtil.isFirst) {
			Debug.Log ("第一次启动");
			isFirstStart = true;
		} else {
			Debug.Log ("不是第一次启动");
			isFirstStart = false;
		}

		// On a first or forced start, guide.zip is copied from the bundle and unpacked, and
		// guide/guide.html is loaded instead of the index.
		if (isFirstStart || isforceFirstStart) {
			Debug.Log ("引导页展示");
			Debug.Log ("执行guide.zip文件的本地搬迁");
			WWW wwwGuide = assetsUtil.loadAssetsNoCache (PlatformDifference.streamingAssetsUrl + "/web/guide.zip");
			yield return wwwGuide;
			FileUtil.write (Application.persistentDataPath + "/guide.zip", wwwGuide.bytes);
			ZipUtil.unZipFile (Application.persistentDataPath + "/guide.zip", string.Empty);
			_webView.url = "file://" + Application.persistentDataPath + "/guide/guide.html";
			_webView.Load ();
		} else {
			_webView.url = "file://" + Application.persistentDataPath + "/web/index.html";
			_webView.Load ();
		}
		Debug.Log ("页面版本号:" + UpdateUtil.goalVersion);
		Debug.Log ("app版本号:" + UpdateUtil.nowApkVersion);
		
	}
	
	// Update is called once per frame
	void Update ()
	{	
		// Each flag is cleared once handled, so a request acts exactly once. Show rebuilds the web
		// view on index.html if it was closed.
		if(isShowWebView)
		{
			if(_webView==null)
			{
				createWebView(InsetsForScreenOreitation,"file://" + Application.persistentDataPath + "/web/index.html");
			}else
			{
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
		// Unlike show and hide, this branch does not check _webView for null, so doReLoad should
		// only be used once the web view exists.
		if(isReLoad)
		{
			_webView.url = reLoadUrl;
			_webView.Load();
			_webView.Show();
			isReLoad=false;
		}
	}
	
	/// <summary>
	/// Handlers are subscribed only when the component is newly added. A later call on an existing
	/// view just changes the URL, reloads and shows it, without subscribing twice.
	/// </summary>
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
		
		// Clears the last load error before the new page reports its own result through
		// OnLoadComplete.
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
	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so the reference can still be used to
	/// unsubscribe. Nulling it makes the next show go through createWebView.
	/// </summary>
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
	

	
	/// <summary>
	/// A failed load is logged and its message kept in _errorMessage; a successful load does
	/// nothing.
	/// </summary>
	void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
	{
		if (success) {
		} else {
			Debug.Log("Something wrong in webview loading: " + errorMessage);
			_errorMessage = errorMessage;
		}
	}

	/// <summary>
	/// 设置3d模型
	/// </summary>
	public void changeModel(string productId,string workId,string typeId)
	{
		Model2DAssets.productId=productId;
        _model2DCtl.loadModelTransfer(productId,workId,typeId);
		_webView.Hide ();
		TitleWebViewShow.showMySelf (true);
        CtlWebViewShow.showMySelf(true);
	}
	
	/// <summary>
	/// Dispatches on message.path. Each branch reads its own argument names from message.args.
	/// </summary>
	void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
	{
        if (string.Equals(message.path, "changeModel"))
		{
            Model2DAssets.productId = message.args["modelId"];
			// The unescaped parms are kept in Model2DAssets.tempParms, which TitleWebViewShow
			// appends to its header URL.
			Model2DAssets.tempParms=MathUtil.UnEscape (message.args["parms"]);
			_model2DCtl.loadModelTransfer(message.args["modelId"],message.args["workId"],message.args["categoryType"]);  
            _webView.Hide();
            TitleWebViewShow.showMySelf(true);
			CtlWebViewShow.showMySelf(true);
		}else if (string.Equals(message.path, "changeModelByPic"))
		{
			Model2DAssets.productId = message.args["modelId"];
			Model2DAssets.tempParms=MathUtil.UnEscape (message.args["parms"]);
			_model2DCtl.loadModeByPiclTransfer(message.args["modelId"],message.args["picId"],message.args["picUrl"],message.args["categoryType"]);  
			_webView.Hide();
			TitleWebViewShow.showMySelf(true);
			CtlWebViewShow.showMySelf(true);
		}else if (string.Equals(message.path, "goBackToCtlView"))
		{
            _webView.Hide();
            TitleWebViewShow.showMySelf(true);
			CtlWebViewShow.showMySelf(true);
		}else if (string.Equals(message.path, "setUserId"))
		{
			Model2DAssets.userId = message.args["id"];
		}else if (string.Equals(message.path, "callAliPay"))
		{
			Debug.Log ("callAliPay");
			Debug.Log (message.args["detail"]);
			Debug.Log (message.args["price"]);
			Debug.Log (MathUtil.UnEscape(message.args["notifyUrl"]));
			Debug.Log (message.args["out_trade_no"]);
			Debug.Log (message.args["productName"]);
			// The payment fields are assembled into one single-quoted object string for the native
			// side; only notifyUrl is unescaped first.
			CallActivity.callAliPay("{'detail':'"+message.args["detail"]+
			                        "','price':'"+ message.args["price"] + "','notifyUrl':'"+ MathUtil.UnEscape(message.args["notifyUrl"])+
			                        "','outTradeNo':'"+ message.args["out_trade_no"] + "','productName':'"+ message.args["productName"]+ "'}");
		}else if (string.Equals(message.path, "callWxPay"))
		{
			Debug.Log ("callWxPay");
			Debug.Log("{'payid':'"+message.args["payid"]+"','price':'" + message.args["price"] + "'}");
			CallActivity.callWxPay("{'payid':'"+message.args["payid"]+"','price':'" + message.args["price"] + "'}");
		}else if (string.Equals(message.path, "callPhotoActivityUpIcon"))
		{
			Model2DAssets.photoAction = "upIcon";
			Model2DAssets.upIconUserId=message.args["userid"];
			CallActivity.callTuActivity("upIcon");
		}else if (string.Equals(message.path, "gotoIndex"))
		{
			_webView.url = "file://" + Application.persistentDataPath + "/web/index.html";
			_webView.Load ();
		}else if (string.Equals(message.path, "closeApp"))
		{
			Application.Quit();
		}else if (string.Equals(message.path, "getVersion"))
		{
			// Answers the page's version request by calling its getVersionFromU3d function with
			// the page version and the app version.
			_webView.EvaluatingJavaScript("getVersionFromU3d('"+UpdateUtil.goalVersion+"','"+UpdateUtil.nowApkVersion+"')");
		}else if (string.Equals(message.path, "showCtlView"))
		{
			_webView.Hide();
			TitleWebViewShow.showMySelf(true);
			CtlWebViewShow.showMySelf(true);
		}else if (string.Equals(message.path, "openShareInfo"))
		{
			Debug.Log ("openShareInfo");
			_doShare.shareInfo(message.args["title"],message.args["content"],MathUtil.UnEscape(message.args["picUrl"]));
		}else if (string.Equals(message.path, "cancelAuthorize"))
		{
			Debug.Log ("cancelAuthorize");
			_doShare.cancelAuthorize();
		}else if (string.Equals(message.path, "showPreview"))
		{
			Debug.Log ("showPreview");
			Model2DAssets.tempParms=MathUtil.UnEscape (message.args["param"]);
			_model2DCtl.doCreateLayerPic();
		}else if (string.Equals(message.path, "addShopCart") || string.Equals(message.path, "doSave") || string.Equals(message.path, "openShare"))
		{
			Debug.Log (MathUtil.UnEscape(message.args["dataStr"]));
			// dataStr is unescaped and split on '&'. Each pair is split on the first '=' only, so
			// an '=' inside a value survives. Only the listed keys are copied, so
			// "appKey=a&foo=1&param1=x=y" becomes "{'appKey':'a','param1':'x=y','end':' '}".
			string[] strs=MathUtil.UnEscape(message.args["dataStr"]).Split('&');
			string str="{";
			for(int i=0;i<strs.Length;i++)
			{
				string[] s=strs[i].Split(new char[]{'='}, 2);
				switch(s[0])
				{
				   case "sizeID_1":
					  str=str+"'sizeID_1':'"+s[1]+"',";
					  break;
				   case "sizeSize_1":
					  str=str+"'sizeSize_1':'"+s[1]+"',";
					  break;
				   case "sizeQuantity_1":
					  str=str+"'sizeQuantity_1':'"+s[1]+"',";
					  break;
				   case "USPId_1":
					  str=str+"'USPId_1':'"+s[1]+"',";
					  break;
				   case "appKey":
					  str=str+"'appKey':'"+s[1]+"',";
					  break;
				   case "param1":
					  str=str+"'param1':'"+s[1]+"',";
					  break;
				   case "param2":
					  str=str+"'param2':'"+s[1]+"',";
					  break;
				   case "param3":
					  str=str+"'param3':'"+s[1]+"',";
					  break;
				   case "param4":
					  str=str+"'param4':'"+s[1]+"',";
					  break;
				   case "param5":
					  str=str+"'param5':'"+s[1]+"',";
					  break;
				   case "param6":
					  str=str+"'param6':'"+s[1]+"',";
					  break;
				   case "param7":
					  str=str+"'param7':'"+s[1]+"',";
					  break;
				   case "param8":
					  str=str+"'param8':'"+s[1]+"',";
					  break;
				   case "param9":
					  str=str+"'param9':'"+s[1]+"',";
					  break;
				   case "param10":
					  str=str+"'param10':'"+s[1]+"',";
					  break;
				   case "imageId":
					  str=str+"'imageId':'"+s[1]+"',";
					  break;
				   case "imageUrl":
					  str=str+"'imageUrl':'"+s[1]+"',";
					  break;
				   case "allowSave":
					  str=str+"'allowSave':'"+s[1]+"',";
					  break;
				   case "userid":
					  str=str+"'userid':'"+s[1]+"',";
					  break;
				   case "userType":
                      str=str+"'userType':'"+s[1]+"',";
                      break;
                   case "shoeID":
                      str=str+"'shoeID':'"+s[1]+"',";
                      break;
                   case "embedMode":
                      str=str+"'embedMode':'"+s[1]+"',";
                      break;
                   case "LoveWorkBtn":
                      str=str+"'LoveWorkBtn':'"+s[1]+"',";
                      break;
                   case "LoveWorkId":
                      str=str+"'LoveWorkId':'"+s[1]+"',";
                      break;
                   case "isMyWork":
                      str=str+"'isMyWork':'"+s[1]+"',";
                      break;
                   case "flipImage":
                      str=str+"'flipImage':'"+s[1]+"',";
                      break;
                   case "insideOutsideFlipImage":
                      str=str+"'insideOutsideFlipImage':'"+s[1]+"',";
                      break;
                   case "overwrite":
                      str=str+"'overwrite':'"+s[1]+"',";
                      break;
                   case "ToolVer":
                      str=str+"'ToolVer':'"+s[1]+"',";
                      break;
                   case "numSize":
                      str=str+"'numSize':'"+s[1]+"',";
                      break;
                   case "sex":
                      str=str+"'sex':'"+s[1]+"',";
                      break;
                   default:
					  break;
				}
			}
			// The closing 'end' entry follows the trailing comma left by the last copied key,
			// which keeps the object well formed.
			str=str+"'end':' '}";
			Debug.Log (str);
			if (string.Equals(message.path, "addShopCart"))
			{
				Debug.Log ("addShopCart");
				_sendData.doAddToCart(str);
			}
			else if(string.Equals(message.path, "doSave"))
			{
				_sendData.doSave(str);
			}
            else if (string.Equals(message.path, "openShare"))
            {
                _sendData.openShare(str);
            }
		}else if (string.Equals(message.path, "goodsdetailcontentReLoad"))
		{
			// An empty param loads web/<url> as it is. Otherwise the unescaped param is appended
			// after '?', so url "detail.html" with param "id=5" gives ".../web/detail.html?id=5".
			// The load happens in the next Update.
			string param=message.args["param"];
			if(param.Equals(string.Empty))
			{
				doReLoad("file://" + Application.persistentDataPath + "/web/"+message.args["url"]);
			}else
			{
				doReLoad("file://" + Application.persistentDataPath + "/web/"+message.args["url"]+"?"+MathUtil.UnEscape(param));
			}
			CtlWebViewShow.showMySelf(false);
			TitleWebViewShow.showMySelf(false);
		}else if (string.Equals(message.path, "upIcon"))
		{
			CallActivity.callPhotoActivity();
			
		}else if (string.Equals(message.path, "clearData"))
		{
			Debug.Log ("clearData");
			Model2DAssets.clearAllModel();
			// Tells the page through clearOver() that the stored models have been cleared.
			_webView.EvaluatingJavaScript("clearOver()");
		}else if (string.Equals(message.path, "openPhoneCall"))
		{
			Debug.Log ("openPhoneCall");
			CallActivity.openPhoneCall(message.args["phoneno"]);
		}else if (string.Equals(message.path, "openQQ"))
		{
			Debug.Log ("openQQ");
			CallActivity.openQQ(message.args["qqno"]);
		}else if (string.Equals(message.path, "openShare2"))
		{
			Debug.Log ("openShare2");
			_doShare.shareMenu2(MathUtil.UnEscape(message.args["picUrl"]),message.args["workid"]);
		}else if (string.Equals(message.path, "openShare3"))
		{
			Debug.Log ("openShare3");
			_doShare.shareMenu3(MathUtil.UnEscape(message.args["picUrl"]),MathUtil.UnEscape(message.args["url"]),message.args["content"]);
		}else if(string.Equals(message.path, "call3thLogin"))
		{
			Debug.Log("platformtype="+message.args["platformType"]);
			_doShare.getUserInfo(message.args["platformType"]);
		}else if(string.Equals(message.path, "open2DbarcodeScan"))
		{
			Debug.Log ("open2DbarcodeScan");
			CallActivity.open2DbarcodeScan();
		}

	}
	
	void OnEvalJavaScriptFinished(UniWebView webView, string result)
	{
		Debug.Log("js result: " + result);
	}
	
	/// <summary>
	/// Returning false keeps the view open and leaves the decision to the page's quit() function.
	/// </summary>
	bool OnWebViewShouldClose(UniWebView webView) {
		_webView.EvaluatingJavaScript("quit()");
		return false;
	}
	
	/// <summary>
	/// Each result method below logs, then calls the page function of the same name. The string
	/// argument is ignored except in doUpIconSuccess and call3thLoginSuccess.
	/// </summary>
	void doAddShopCartSuccess(string str)
	{
		Debug.Log ("doAddShopCartSuccess");
		_webView.EvaluatingJavaScript("addShopCartSuccess()");
	}
	
	void doAddShopCartError(string str)
	{
		Debug.Log ("doAddShopCartError");
		if(_webView!=null)
		{
			_webView.EvaluatingJavaScript("addShopCartError()");
		}
	}
	
	void doSaveSuccess(string str)
	{
		Debug.Log ("doSaveSuccess");
		_webView.EvaluatingJavaScript("doSaveSuccess()");
	}
	
	void doSaveError(string str)
	{
		Debug.Log ("doSaveError");
		_webView.EvaluatingJavaScript("doSaveError()");

	}

	void openShareSuccess(string str)
	{
		Debug.Log ("openShareSuccess");
        string workId;
        if (Model2DAssets.product.workId == null)
        {
            workId = string.Empty;
        }else
        {
            workId = Model2DAssets.product.workId;
        }
        // workId is inserted without quotes, and a null workId gives openShareSuccess() with no
        // argument.
        _webView.EvaluatingJavaScript("openShareSuccess(" + workId + ")");
	}
	
	void openShareError(string str)
	{
		Debug.Log ("openShareError");
		_webView.EvaluatingJavaScript("openShareError()");
	}

	void openShareClose(string str)
	{
		Debug.Log ("openShareClose");
		_webView.EvaluatingJavaScript("openShareClose()");
	}

	void doUpIconSuccess(string str)
	{
		Debug.Log ("doUpIconSuccess");
		// str is wrapped in single quotes here, so the page receives it as a string.
		_webView.EvaluatingJavaScript("doUpIconSuccess('"+str+"')");
	}
	
	void doUpIconError(string str)
	{
		Debug.Log ("doUpIconError");
		_webView.EvaluatingJavaScript("doUpIconError()");
	}

	void call3thLoginSuccess(string str)
	{
		Debug.Log ("call3thLoginSuccess");
		// str is inserted unquoted, so it must already be a valid JavaScript expression such as an
		// object literal.
		_webView.EvaluatingJavaScript("call3thLoginSuccess("+str+")");
	}
	
	void call3thLoginError(string str)
	{
		Debug.Log ("call3thLoginError");
		_webView.EvaluatingJavaScript("call3thLoginError()");
	}
	
	/// <summary>
	/// Does the same as the page's setUserId message, but takes the id as a plain string argument.
	/// </summary>
	void setUserId(string userId)
	{
		Debug.Log ("setUserId="+userId);
		Model2DAssets.userId = userId;
	}
	/// <summary>
	/// Zero insets make this web view fill the whole screen in every orientation.
	/// </summary>
	UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {
		return new UniWebViewEdgeInsets(0, 0, 0, 0);
	}
	/// <summary>
	/// Show and hide are set as opposites, so showMySelf(false) queues a hide.
	/// </summary>
	public static void showMySelf(bool isShow)
	{
		isShowWebView = isShow;
		isHideWebView = !isShow;
	}

	/// <summary>
	/// If this is called more than once before the next Update, only the last URL is loaded.
	/// </summary>
	public static void doReLoad(string url)
	{
		reLoadUrl = url;
		isReLoad = true;
	}
}
