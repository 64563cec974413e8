/*
 * Hosts one UniWebView component on this game object and routes messages from the web page to
 * scene controllers found on the "Main Camera" object. createWebView adds the component and
 * subscribes the handlers the first time it runs, then loads and shows the given URL on every
 * call. closeWebView and the "close" message hide and destroy the view, detach the handlers and
 * clear the field, so the next createWebView builds a fresh one. OnReceivedMessage dispatches on
 * the message path to color, drawing, layer, model, tattoo and photo actions, while callJSFun and
 * ShowAlertInWebview push script into the page.
 */
using UnityEngine;

public class UniWebViewShow : MonoBehaviour {

	UniWebView _webView;
	string  _errorMessage;

	ColorBar _colorBar;
	ModelCtl _modelCtl;
	Model2DCtl _model2DCtl;

	bool isShowWebView;

	/// <summary>
	/// Toggled by each "changeModel" message, so successive calls alternate between the requested
	/// model and a fixed one.
	/// </summary>
	bool tempIsModel;

	public UniWebView getWebView(){
		return _webView;
	}

	// Use this for initialization
	void Start () {
		tempIsModel=false;
		isShowWebView=false;

		// Start must run before any message arrives, because the dispatch uses these three
		// references; the "as" cast leaves a field null if that component is absent.
		_colorBar = GameObject.Find("Main Camera").GetComponent("ColorBar") as ColorBar;
		_modelCtl = GameObject.Find("Main Camera").GetComponent("ModelCtl") as ModelCtl;
		_model2DCtl = GameObject.Find("Main Camera").GetComponent("Model2DCtl") as Model2DCtl;
	}
	
	// Update is called once per frame
	void Update () {

	}


	void OnGUI(){

	}

	void createWebView(UniWebView.InsetsForScreenOreitationDelegate screenOreitationFun,string url){
		// Handlers are attached only when the component is created, so later calls reuse the view
		// and only change the URL; an insets delegate passed on a later call is not added.
		if(_webView == null){
			_webView = gameObject.AddComponent<UniWebView>();
			_webView.OnReceivedMessage+= (OnReceivedMessage);
			_webView.OnLoadComplete += (OnLoadComplete);
			_webView.OnWebViewShouldClose += OnWebViewShouldClose;
			_webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
			_webView.InsetsForScreenOreitation += screenOreitationFun;
		}
		
		_webView.url = url;
		_webView.Load();
		// Cleared on each load; OnLoadComplete sets it again if loading fails.
		_errorMessage = null;
		_webView.Show();
	}

	void hideWebView(){
		_webView.Hide ();
	}
	void showWebView(){
		_webView.Show ();
	}
	/// <summary>
	/// Expects a created view; with _webView null the first call throws.
	/// </summary>
	void closeWebView(){
		_webView.Hide();
		Destroy(_webView);
		_webView.OnReceivedMessage -= OnReceivedMessage;
		_webView.OnLoadComplete -= OnLoadComplete;
		_webView.OnWebViewShouldClose -= OnWebViewShouldClose;
		_webView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
		_webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
		_webView = null;
	}
	void OnLoadComplete(UniWebView webView, bool success, string errorMessage){
		if(success){

		}else{
			Debug.Log("Something wrong in webview loading: " + errorMessage);
			_errorMessage = errorMessage;
		}
	}


	void OnReceivedMessage(UniWebView webView, UniWebViewMessage message){
		Debug.Log(message.rawMessage);
		if(string.Equals(message.path,"changeColor")){
			// Builds a single-quoted, JSON-like string from four arguments; each key must be
			// present in message.args.
			string str = "{\'setID\':\'"+message.args["setID"]+"\',\'objType\':\'"+message.args["objType"]+"\',\'texture\':\'"+message.args["texture"]+"\',\'picType\':\'"+message.args["picType"]+"\'}";
			_colorBar.getMesFromWebColorChange(str);
		}else if(string.Equals(message.path,"showDrawBar")){
			DrawTexCtl.showDrawBar(message.args["partName"]);
		}else if(string.Equals(message.path,"showSignView")){
			TextToTexCtl.showView();
		}else if(string.Equals(message.path,"changePart")){
			_model2DCtl.changeLayer(message.args["setID"]);
		}else if(string.Equals(message.path,"changeModel")){


			// Example: a first "changeModel" with modelName "a" loads modelUrl +
			// "/android/a/model.unity3d" at the parsed version; the next one loads the fixed path
			// at version 30, and the one after returns to the requested model.
			if(tempIsModel==false){
				_modelCtl.loadModel("hero","UV",
				                   ValnorixInfo.modelUrl + "/android/"+message.args["modelName"]+"/model.unity3d"
				                    ,int.Parse(message.args["version"])
				                    );
			
				tempIsModel=true;
			}else{
				_modelCtl.loadModel("hero","UV",
				                    ValnorixInfo.modelUrl + "/android/wanshe/model.unity3d"
				                    ,30
				                    );
				tempIsModel=false;
			}


		}else if(string.Equals(message.path,"changeTattoo")){
			// posX and posY must be integer text, since int.Parse throws otherwise.
			_colorBar.changeTattoo(message.args["name"],int.Parse(message.args["posX"]),int.Parse(message.args["posY"]));
		}else if(string.Equals(message.path,"doSign")){


		}else if(string.Equals(message.path,"callPhotoActivity")){
			CallActivity.callPhotoActivity();
		}else if(string.Equals(message.path,"close")){
			webView.Hide();
			Destroy(webView);
			webView.OnReceivedMessage -= OnReceivedMessage;
			webView.OnLoadComplete -= OnLoadComplete;
			webView.OnWebViewShouldClose -= OnWebViewShouldClose;
			webView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
			webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
			// Clearing the field makes createWebView add a new component.
			_webView = null;
		}else if(string.Equals(message.path,"setProduct")){
			_webView.Hide();

			// Replaces the full-screen insets with the partial ones before loading the next page.
			_webView.InsetsForScreenOreitation -= InsetsForScreenOreitation_allScreen;
			_webView.InsetsForScreenOreitation += InsetsForScreenOreitation;

			_webView.url = "file:///android_asset/web/index2D_2.html";
			_webView.Load();
			_webView.Show();


		}
	}
	public void ShowAlertInWebview(float time, bool first){
		if(first){
			// Sends only when first is true; time is concatenated into the call in its default
			// string form.
			_webView.EvaluatingJavaScript("sample("+time+")");
		}
		
	}
	public void callJSFun(string str){
		_webView.EvaluatingJavaScript (str);
	}
	void OnEvalJavaScriptFinished(UniWebView webView, string result){
		Debug.Log("js result: " + result);
	}

	bool OnWebViewShouldClose(UniWebView webView) {
		// Returning false keeps the view open when the platform asks to close it.
		return false;
	}

	UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation){
		// Example: a screen height of 1000 gives a top inset of 700 in portrait, so the view
		// covers the lower 30%; in landscape the left inset is 70% of the width.
		int screenH = (int)(UniWebViewHelper.screenHeight*0.7f);
		int screenW = (int)(UniWebViewHelper.screenWidth*0.7f);
		if(orientation == UniWebViewOrientation.Portrait){
			return new UniWebViewEdgeInsets(screenH,0,0,0);
		}
		else {
			return new UniWebViewEdgeInsets(0,screenW,0,0);
		}
	}
	UniWebViewEdgeInsets InsetsForScreenOreitation_allScreen(UniWebView webView, UniWebViewOrientation orientation){
		// Zero insets let the view fill the whole screen.
		return new UniWebViewEdgeInsets (0,0,0,0);
	}




}
