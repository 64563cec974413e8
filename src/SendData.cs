/*
 * Uploads a designed product from Unity to a server and reports each outcome to web-view
 * GameObjects through SendMessage. doAddToCart, doSave and openShare record the action and start
 * sendToLibrary. If the product is not yet saved, sendToLibrary first uploads the shot images and
 * the reference image with blocking HttpPost calls, all under one new GUID. It then starts
 * sendData, which builds a WWWForm from the caller's JSON and the Model2DAssets product state,
 * posts it and stores the returned work id. Depending on the action, sendData then chains
 * addToCart or the share menu. The action and isReadyToSend fields are shared by all these steps,
 * so action always holds whichever entry point ran last.
 */
using System;
using UnityEngine;
using System.Net;
using System.IO;
using System.Collections;
using LitJson;


[Serializable]
public class SendData : MonoBehaviour{

	private bool isDoSend;
	/// <summary>
	/// Busy flag: each upload method sets it false on entry and true on every return. sendToLibrary
	/// polls it between steps, and sendData sets it true when it finishes.
	/// </summary>
	private bool isReadyToSend;
	/// <summary>
	/// Set to "idle" in Start and to "sending" when sendToLibrary begins uploading.
	/// </summary>
	private string result;
	public CreateLayerPic createLayerPic;
	private string jsonDataTmp;
	private string getWorkId;
	/// <summary>
	/// Work id from the most recent data post. It is emptied before that post's result is checked,
	/// so a failed post leaves it empty, and addToCart starts only when it is non-empty.
	/// </summary>
	private string workIdTmp;
	/// <summary>
	/// Compared by string at each later step of the chain ("doSave", "doAddToCart", "openShare"),
	/// so set it before starting sendToLibrary.
	/// </summary>
	private string action;
	private string ctlWebViewShowName;

	/// <summary>
	/// Name of the GameObject that receives every success and error message sent by this class. It
	/// has to be set before any entry point runs.
	/// </summary>
	private string productWebViewShowName;

	public virtual void setCtlWebViewShowName (string name ){
		ctlWebViewShowName = name;
	}

	public virtual void setProductWebViewShowName (string name ){
		UnityEngine.Debug.Log("setProductWebViewShowName");
		productWebViewShowName = name;
	}

	/// <summary>
	/// action is set before the coroutine starts, and sendToLibrary reads it only after waiting two
	/// frames.
	/// </summary>
	public virtual void doAddToCart ( string jsonData ){
		action = "doAddToCart";
		UnityEngine.Debug.Log("doAddToCart");
		StartCoroutine(sendToLibrary(jsonData) );
	}

	public virtual void doSave (string jsonData ){
		action = "doSave";
		UnityEngine.Debug.Log("doSave");
		StartCoroutine(sendToLibrary(jsonData) );
	}

	public virtual void openShare( string jsonData ){
		action = "openShare";
		StartCoroutine(sendToLibrary(jsonData) );
	}

	/// <summary>
	/// Finds the CreateLayerPic component on the "Main Camera" object by its type name, then puts
	/// the flags and result into their idle state.
	/// </summary>
	public virtual void Start (
	){
		createLayerPic = ((CreateLayerPic)GameObject.Find("Main Camera").GetComponent("CreateLayerPic"));
		isDoSend = false;
		isReadyToSend = true;
		jsonDataTmp = string.Empty;
		result = "idle";
	}

	public virtual void Update (
	){
	}

	public virtual void OnGUI (
	){
	}

	/// <summary>
	/// Blocking POST of raw bytes that returns the response body read as UTF-8. An empty body gives
	/// null and any exception gives the string "error", so callers test for null and "error"
	/// separately. The elapsed milliseconds are logged only when there is a body.
	/// </summary>
	public virtual string HttpPost( string Url, byte[] datas ){
		try {
			System.DateTime dateTime1 = System.DateTime.Now;    
			HttpWebRequest request = ((HttpWebRequest)WebRequest.Create(Url));
			request.Method = "POST";
			request.ContentType = "application/octet-stream";
			request.ContentLength = datas.Length;
			Stream newStream = request.GetRequestStream();
			newStream.Write(datas, 0, datas.Length);
			newStream.Close();
			HttpWebResponse response = ((HttpWebResponse)request.GetResponse());
			Stream stream1 = response.GetResponseStream();
			StreamReader reader1 = new StreamReader(stream1, System.Text.Encoding.GetEncoding("utf-8"));
			string content = reader1.ReadToEnd();
			reader1.Close();
			stream1.Close();
			// Returns before the timing log, so an empty response logs no duration.
			if(content == null || content.Equals(string.Empty))		return null;
			System.DateTime dateTime2 = System.DateTime.Now;  
			UnityEngine.Debug.Log(Convert.ToInt32((dateTime2 - dateTime1).TotalMilliseconds).ToString());
			return content;
		} catch (System.Exception) {
			return "error";
		}
	}

	/// <summary>
	/// Uploads every product shot as PNG, one blocking request at a time, all tagged with the same
	/// id. On a "200" reply the shot keeps the message and ReturnClientStr, which sendData later
	/// puts into its form. The first failing shot returns false, and any later shots are not sent.
	/// </summary>
	public virtual bool sendProductShotImage( string id ){
		isReadyToSend = false;
		for(int index = 0;index<Model2DAssets.product.productShotImgList.Count;index++) {
			ProductShotImg productShotImg = Model2DAssets.product.productShotImgList[index] as ProductShotImg;
			int counter = 0;
			// Every shot but the last sends its index, and the last sends 999. Three shots send
			// counters 0, 1 and 999; a single shot sends only 999.
			if(index<Model2DAssets.product.productShotImgList.Count-1)	counter = index;
			else counter = 999;
			byte[] shotTmp = productShotImg.img.EncodeToPNG();
			string data = HttpPost(ValnorixInfo.upProductShotImageUrl + "?counter=" + counter + "&id=" + id,shotTmp);
			UnityEngine.Debug.Log(data);
			if(data != null){
				if(data.Equals("error")){
					isReadyToSend = true;
					return false;
				}
				XMLParser parser1 = new XMLParser();
				XMLNode rootNode = parser1.Parse(data);
				// The reply is XML, and the code text is read from the first code element under
				// the first response element.
				string code = rootNode.GetValue("response>0>code>0>_text");
				// Only a response code of "200" counts as success; sendToLibrary reports the failure.
				if(code.Equals("200")) {
					productShotImg.message = rootNode.GetValue("response>0>message>0>_text");
					productShotImg.returnClientStr = rootNode.GetValue("response>0>ReturnClientStr>0>_text");
				}else {
					parser1 = null;
					rootNode = null;
					UnityEngine.Debug.Log("sendProductShotImage结束 异常");
					isReadyToSend = true;
					return false;
				}
				parser1 = null;
				rootNode = null;
			}else{
				UnityEngine.Debug.Log("sendProductShotImage结束 异常");
				isReadyToSend = true;
				return false;
			}
		}
		UnityEngine.Debug.Log("sendProductShotImage结束");
		isReadyToSend = true;
		return true;
	}

	/// <summary>
	/// Uploads the reference image to the same URL as the shots but with no counter parameter. A
	/// "200" reply stores message and ReturnClientStr on productRefImg, and any other outcome
	/// returns false.
	/// </summary>
	public virtual bool sendRefImage( string id ){
		isReadyToSend = false;
		string data = HttpPost(ValnorixInfo.upProductShotImageUrl + "?id=" + id,Model2DAssets.product.productRefImg.img.EncodeToPNG());
		if(data != null){
			if(data.Equals("error")){
				isReadyToSend = true;
				return false;
			}
			UnityEngine.Debug.Log(data);
			XMLParser parser1 = new XMLParser();
			XMLNode rootNode = parser1.Parse(data);
			string code = rootNode.GetValue("response>0>code>0>_text");
			if(code.Equals("200")) {
				Model2DAssets.product.productRefImg.message = rootNode.GetValue("response>0>message>0>_text");
				Model2DAssets.product.productRefImg.returnClientStr = rootNode.GetValue("response>0>ReturnClientStr>0>_text");
			}else {
				parser1 = null;
				rootNode = null;
				UnityEngine.Debug.Log("sendRefImage结束 异常");
				isReadyToSend = true;
				return false;
			}
			parser1 = null;
			rootNode = null;
		}else{
			UnityEngine.Debug.Log("sendRefImage结束 异常");
			isReadyToSend = true;
			return false;
		}
		UnityEngine.Debug.Log("sendRefImage结束");
		isReadyToSend = true;
		return true;
	}

	/// <summary>
	/// Uploads a texture and returns the server's materialId, or an empty string for a null
	/// texture, a non-"0" Code or any exception. Callers treat the empty string as an error. The
	/// query takes the extension and the name from picName split on '.': "photo.png" gives png and
	/// photo, while a name with no dot throws, is caught and returns empty.
	/// </summary>
	public virtual string getPicId(Texture2D texTmp, string userId, string picName ){
		try{
			if(texTmp != null){
				string data = HttpPost(ValnorixInfo.uploadImageUrl + "?userid=" + userId + "&clienttype=1&imgtypeid=114&ispublic=true&imgextension=" + picName.Split(new char[]{'.'})[1] + "&imgname=" + picName.Split(new char[]{'.'})[0],texTmp.EncodeToPNG());
				// The reply is read as JSON, and a reply that cannot be parsed throws into the
				// catch below.
				JsonData json = JsonMapper.ToObject(data);
				if(json["Code"].ToString().Equals("0")){
					JsonData jdata = json["Data"];
					return jdata["materialId"].ToString();
				}else {
					return string.Empty;
				}
			}else {
				return string.Empty;
			}
		}catch (System.Exception) {
			return string.Empty;
		}
	}

	/// <summary>
	/// Posts a cart form for a saved work and reports doAddShopCartSuccess or doAddShopCartError.
	/// Quantity, Category and sex go through int.Parse, so a non-numeric value throws inside the
	/// coroutine and no message is sent.
	/// </summary>
	public virtual IEnumerator addToCart( string workId, string sizeQuantity_1, string sizeSize_1, string sizeID_1, string sex, string userid ){
		UnityEngine.Debug.Log("执行 加入购物车事件");
		WWWForm formCart = new WWWForm();
		formCart.AddField("WorkId",workId);
		formCart.AddField("WorkNum",int.Parse(sizeQuantity_1));
		formCart.AddField("CategoryId",int.Parse(Model2DAssets.product.Category));
		formCart.AddField("Size",sizeSize_1);
		formCart.AddField("SizeCode",sizeID_1);
		formCart.AddField("Sex",int.Parse(sex));
		WWW getCartData = new WWW(ValnorixInfo.addToShopCartUrl + "?userid=" + userid,formCart);
		yield return getCartData;
		if(getCartData.error != null ){
			UnityEngine.Debug.Log(getCartData.error);
			GameObject.Find(productWebViewShowName).SendMessage("doAddShopCartError",string.Empty);
			isReadyToSend = true;
		}else {
			UnityEngine.Debug.Log(getCartData.text);
			GameObject.Find(productWebViewShowName).SendMessage("doAddShopCartSuccess",string.Empty);
		}
	}

	/// <summary>
	/// Uploads a user icon as PNG for Model2DAssets.upIconUserId. Success sends the returned imgurl
	/// to doUpIconSuccess, and every failure path sends doUpIconError and returns false.
	/// </summary>
	public virtual bool upIcon( Texture2D tex ){
		isReadyToSend = false;
		string data = HttpPost(ValnorixInfo.uploadUserIcon + "?imgext=png&userid=" + Model2DAssets.upIconUserId, tex.EncodeToPNG());
		if(data != null){
			if(data.Equals("error")){
				GameObject.Find(productWebViewShowName).SendMessage("doUpIconError",string.Empty);
				UnityEngine.Debug.Log("upIcon 异常");
				isReadyToSend = true;
				return false;
			}
			UnityEngine.Debug.Log(data);
			JsonData json = JsonMapper.ToObject(data);
			string code = json["Code"].ToString();
			if(code.Equals("0")){
				UnityEngine.Debug.Log("upIcon 成功");
				UnityEngine.Debug.Log(json["Data"].ToJson());
				// Data is written back out to JSON and parsed again to get an object whose imgurl
				// can be read.
				JsonData jsonData = JsonMapper.ToObject(json["Data"].ToJson());
				GameObject.Find(productWebViewShowName).SendMessage("doUpIconSuccess",jsonData["imgurl"].ToString());
			}else {
				UnityEngine.Debug.Log("upIcon结束 异常");
				isReadyToSend = true;
				GameObject.Find(productWebViewShowName).SendMessage("doUpIconError",string.Empty);
				return false;
			}
		}else {
			UnityEngine.Debug.Log("upIcon结束 异常");
			GameObject.Find(productWebViewShowName).SendMessage("doUpIconError",string.Empty);
			isReadyToSend = true;
			return false;
		}
		UnityEngine.Debug.Log("upIcon结束");
		isReadyToSend = true;
		return true;
	}

	/// <summary>
	/// Works out the shoe transform for the first chartlet of each image setting and only logs it.
	/// It builds no form and makes no request.
	/// </summary>
	public virtual void test(
	){
		//录入图片信息
		System.Collections.ArrayList layerList = Model2DAssets.product.getLayerList();
		ProductLayer layer = null;
		System.Collections.ArrayList objectList = null;
		ProductPic productPic = null;
		int i=0,j=0,k=0;
		for(i=0;i<Model2DAssets.imageSettingList.Count;i++){
			ImageSetting imageSetting = Model2DAssets.imageSettingList[i] as ImageSetting;
			string layerId = imageSetting.getId();
			ProductPic tempObj = Model2DAssets.findObject3ByLayerId(layerId);
			string picid = tempObj.picId;
			string picName = tempObj.picName;
			PicInfo picInfoTmp = null;
			double aVal = 0,  bVal = 0,  txVal = 0,  tyVal = 0;
			if(Model2DAssets.product.Category.Equals(CategoryType.SHOE) && tempObj.chartletTexArr.Count>0){
				//默认只有一张图片
				picInfoTmp  = tempObj.chartletTexArr[0] as PicInfo;
				if(!picInfoTmp.isEmpty){
					// a is scale × limitScale ÷ (imageSizeLimit ÷ shorter side × 1.5384616). With
					// scale and limitScale at 1, imageSizeLimit 1000 and a 500×800 picture:
					// 1000/500 × 1.5384616 = 3.0769232, so a ≈ 0.325.
					if(picInfoTmp.pic.width<picInfoTmp.pic.height)	aVal = picInfoTmp.scale * picInfoTmp.limitScale/(Model2DAssets.imageSizeLimit/picInfoTmp.pic.width*1.5384616f);
					else aVal = picInfoTmp.scale * picInfoTmp.limitScale/(Model2DAssets.imageSizeLimit/picInfoTmp.pic.height*1.5384616f);
					bVal = aVal;
					txVal =  picInfoTmp.uvX * 800 * 0.65f;
					double TexHeight = picInfoTmp.pic.height * picInfoTmp.limitScale * picInfoTmp.scale;
					// Both branches give (800 − TexHeight − uvY × 800) × 0.65. TexHeight 600 with
					// uvY 0.1 gives 120 × 0.65 = 78, and TexHeight 1000 with uvY 0.1 gives −280 ×
					// 0.65 = −182.
					if(TexHeight <= 800)	tyVal = (800-TexHeight-picInfoTmp.uvY*800)*0.65f;
					else tyVal=(((-1)*(TexHeight-800))-picInfoTmp.uvY*800)*0.65f;
					UnityEngine.Debug.Log(TransformDataUtil.valueToString(new TransformData(aVal,bVal,txVal,tyVal)));
				}
			}
		}
	}

	/// <summary>
	/// Builds and posts the work form only while the product is unsaved, then runs the follow-up
	/// for the action. If the product is already saved, no post is made and workIdTmp keeps its
	/// value from the last post. Every error found while building the form sets isError, and the
	/// post is skipped.
	/// </summary>
	public virtual IEnumerator sendData( string jsonData, string id ){
		WWWForm form = null;
		bool isError = false;
		// Parsed outside the try, so invalid JSON ends the coroutine here before any message is
		// sent.
		JsonData json = JsonMapper.ToObject(jsonData);
		// For a product that is already saved, doSave is answered at once. openShare gets
		// openShareClose here and again in the final dispatch below.
		if(action.Equals("doSave") && Model2DAssets.isSave)	GameObject.Find(productWebViewShowName).SendMessage("doSaveSuccess",string.Empty);
		if(action.Equals("openShare") && Model2DAssets.isSave)	GameObject.Find(productWebViewShowName).SendMessage("openShareClose",string.Empty);
		if(!Model2DAssets.isSave){
			try{
				UnityEngine.Debug.Log("执行 保存事件");
				isReadyToSend = false;
				form = new WWWForm();
				form.AddField("id", id);
				form.AddField("userid", json["userid"].ToString());
				form.AddField("Category", Model2DAssets.product.Category);
				form.AddField("appKey", json["appKey"].ToString());
				form.AddField("workID", Model2DAssets.product.workId);
				form.AddField("UpdateWorkId", Model2DAssets.product.UpdateWorkId);
				form.AddField("shoeTags", Model2DAssets.product.shoeTags);
				form.AddField("overwrite",Model2DAssets.product.overwrite);
				form.AddField("LoveWorkId", json["LoveWorkId"].ToString());
				form.AddField("OrderWorkId", Model2DAssets.product.OrderWorkId);
				form.AddField("idea", Model2DAssets.product.idea);
				form.AddField("saveMode", Model2DAssets.product.saveMode);
				form.AddField("ToolVer", Model2DAssets.product.ToolVer);
				form.AddField("CraftID_1", Model2DAssets.product.CraftID_1);
				form.AddField("numSize",json["numSize"].ToString());
				int i = 0;
				int j = 0;
				int k = 0;
				//字符串消息传递
				for(i=0;i<10;i++)
					form.AddField("param"+(i+1),json["param"+(i+1)].ToString());
				// Keys use the shot's list index, so a shot with no ReturnClientStr leaves a gap
				// in the numbering.
				for(i=0;i<Model2DAssets.product.productShotImgList.Count;i++){
					ProductShotImg productShotImg = (Model2DAssets.product.productShotImgList[i] as ProductShotImg);
					if(productShotImg.returnClientStr != null)	form.AddField("flashsubmitworkimgs_"+i,productShotImg.returnClientStr);
					else UnityEngine.Debug.Log("上传的flashsubmitworkimgs图片没有收到服务器的反馈信息");
				}
				if(Model2DAssets.imageSettingList.Count > 0){
					// The reference image takes the next index after the shots: with three shots
					// they use _0 to _2 and this one uses _3.
					if(Model2DAssets.product.productRefImg.returnClientStr != null)	form.AddField("flashsubmitworkimgs_" + Model2DAssets.product.productShotImgList.Count,Model2DAssets.product.productRefImg.returnClientStr);
					else UnityEngine.Debug.Log("上传的整体预览图片没有收到服务器的反馈信息");
				}
				//录入单部件信息
				ArrayList tempList = new ArrayList();
				int ObjNum = 0;
				int signNum=1;
				ArrayList layerList = Model2DAssets.product.getLayerList();
				ProductLayer layer = null;
				ArrayList objectList = null;
				ProductPic productPic = null;
				// Parts of type "1", "3" or "4" whose getSendToServer is null give one numbered
				// entry per distinct object id, in the order first seen. Ids A, B, A give
				// objID_1=A, objID_2=B and numObj=2. Type "2" parts fill the signature slots
				// instead.
				for(i=0;i<layerList.Count;i++){
					layer = layerList[i] as ProductLayer;
					objectList = layer.getObjectList();
					for(j=0;j<objectList.Count;j++){
						productPic = objectList[j] as ProductPic;
						if(productPic.getType().Equals("1") || productPic.getType().Equals("3") || productPic.getType().Equals("4")){
							if(productPic.getSendToServer() == null){
								bool isIn = false;
								for(k=0;k<tempList.Count;k++){
									if(tempList[k].Equals(productPic.getObjectId())){
										isIn = true;
										break;
									}
								}
								if(!isIn){
									tempList.Add(productPic.getObjectId());
									ObjNum++;
									form.AddField("objID_"+ObjNum,productPic.getObjectId());
									form.AddField("matID_"+ObjNum,productPic.getMaterialId());
									form.AddField("colorID_"+ObjNum,productPic.getColorId());
									form.AddField("setID_"+ObjNum,productPic.getSetId());
								}
							}
						}else if(productPic.getType().Equals("2")){
							// A signature on the right goes to slot 2, and any other position goes
							// to slot 1.
							if(productPic.getPosition().Equals("right"))	signNum=2;
							else signNum=1;
							form.AddField("signatureSetID_"+signNum,productPic.getSetId());
							form.AddField("signatureMatID_"+signNum,productPic.getMaterialId());
							form.AddField("signatureText_"+signNum,productPic.getSign());
							form.AddField("signaturePosition_"+signNum,productPic.getPosition());
							form.AddField("signatureColorID_"+signNum,productPic.signColorId);
							UnityEngine.Debug.Log("签名信息:");
							UnityEngine.Debug.Log("signatureSetID_"+signNum+" = "+productPic.getSetId());
							UnityEngine.Debug.Log("signatureMatID_"+signNum+" = "+productPic.getMaterialId());
							UnityEngine.Debug.Log("signatureText_"+signNum+" = "+productPic.getSign());
							UnityEngine.Debug.Log("signaturePosition_"+signNum+" = "+productPic.getPosition());
							UnityEngine.Debug.Log("signatureColorID_"+signNum+" = "+productPic.signColorId);
							// With a single signature, the same text, set, material and color are
							// also written to the other slot with the opposite position. A right
							// signature in slot 2 therefore also fills slot 1 as left.
							if(Model2DAssets.isSingleSign()) {
								UnityEngine.Debug.Log("单签名");
								if(productPic.getPosition().Equals("right"))	signNum=1;
								else signNum=2;
								form.AddField("signatureSetID_"+signNum,productPic.getSetId());
								form.AddField("signatureMatID_"+signNum,productPic.getMaterialId());
								form.AddField("signatureText_"+signNum,productPic.getSign());
								UnityEngine.Debug.Log("签名信息:");
								if(productPic.getPosition().Equals("right")){
									form.AddField("signaturePosition_"+signNum,"left");
									UnityEngine.Debug.Log("signaturePosition_"+signNum+" = "+"left");
								}else{
									form.AddField("signaturePosition_"+signNum,"right");
									UnityEngine.Debug.Log("signaturePosition_"+signNum+" = "+"right");
								}
								form.AddField("signatureColorID_"+signNum,productPic.signColorId);
								UnityEngine.Debug.Log("signatureSetID_"+signNum+" = "+productPic.getSetId());
								UnityEngine.Debug.Log("signatureMatID_"+signNum+" = "+productPic.getMaterialId());
								UnityEngine.Debug.Log("signatureText_"+signNum+" = "+productPic.getSign());
								UnityEngine.Debug.Log("signatureColorID_"+signNum+" = "+productPic.signColorId);
							}
						}
					}
				}
				form.AddField("numObj",ObjNum);
				tempList.Clear();
				tempList = null;


				// Size fields are added only when saveMode equals ADD_TO_CART, and they are read
				// from the caller's JSON.
				if(Model2DAssets.product.saveMode.Equals(DataSenderAction.ADD_TO_CART)){
					form.AddField("sizeID_1",json["sizeID_1"].ToString());
					form.AddField("sizeSize_1",json["sizeSize_1"].ToString());
					form.AddField("sizeQuantity_1",json["sizeQuantity_1"].ToString());
					form.AddField("USPId_1",json["USPId_1"].ToString());
				}
				form.AddField("imageSeniorEditor", Model2DAssets.product.imageSeniorEditor);
				form.AddField("insideOutsideFlipImage", Model2DAssets.product.insideOutsideFlipImage);
				form.AddField("flipImage", Model2DAssets.product.flipImage);
				//录入图片信息
				bool isPicUpdatahasDo = false;//染色图只会获取一次图片Id
				string userPicId = string.Empty;
				// Counts the image settings that were handled. The check after the loop requires
				// it to equal the number of settings.
				int imageSettingConut = 0;
				for(i=0;i<Model2DAssets.imageSettingList.Count;i++){
					ImageSetting imageSetting = Model2DAssets.imageSettingList[i] as ImageSetting;
					string layerId = imageSetting.getId();
					// The layer id is numbered by setting index in every branch, even when the
					// jeans branch numbers images differently.
					form.AddField("transformLayerId_"+(i+1), layerId);
					ProductPic tempObj = Model2DAssets.findObject3ByLayerId(layerId);
					if(tempObj == null){
						UnityEngine.Debug.Log("获取不到裁片对应object数据");
						isError = true;
					}
					string picid = tempObj.picId;
					string picName = tempObj.picName;
					Texture2D texTmp = null;
					PicInfo picInfoTmp = null;
					double aVal = 0,  dVal = 0,  txVal = 0,  tyVal = 0;
					// Shoes with several pictures use only the first chartlet. A "fromUser" id
					// means the picture is uploaded first to get a real id. The count goes up once
					// per setting, even when there is no picture.
					if(Model2DAssets.product.Category.Equals(CategoryType.SHOE) && Model2DAssets.isMorePic){
						if(tempObj.chartletTexArr.Count>0){
							//默认只有一张图片
							picInfoTmp  = tempObj.chartletTexArr[0] as PicInfo;
							if(!picInfoTmp.isEmpty){
								picid = picInfoTmp.picId;
								if(picid.Equals("fromUser")){
									texTmp = picInfoTmp.pic;
									picid = getPicId(texTmp,json["userid"].ToString(),picInfoTmp.picName);
									if(picid.Equals(string.Empty))	isError = true;
								}
								form.AddField("imageId_"+(i+1),picid);
								UnityEngine.Debug.Log("picid="+picid);
								if(picInfoTmp.pic.width<picInfoTmp.pic.height)	aVal = picInfoTmp.scale * picInfoTmp.limitScale/(Model2DAssets.imageSizeLimit/picInfoTmp.pic.width*1.5384616f);
								else aVal = picInfoTmp.scale * picInfoTmp.limitScale/(Model2DAssets.imageSizeLimit/picInfoTmp.pic.height*1.5384616f);
								dVal = aVal;
								txVal =  picInfoTmp.uvX * 800 * 0.65f;
								double TexHeight = picInfoTmp.pic.height * picInfoTmp.limitScale * picInfoTmp.scale;
								if(TexHeight <= 800)	tyVal = (800-TexHeight-picInfoTmp.uvY*800)*0.65f;
								else tyVal=(((-1)*(TexHeight-800))-picInfoTmp.uvY*800)*0.65f;
								UnityEngine.Debug.Log("scale:"+picInfoTmp.scale+"uvX:"+picInfoTmp.uvX+"uvY:"+picInfoTmp.uvY+"limitScale:"+picInfoTmp.limitScale);
								UnityEngine.Debug.Log("width:"+picInfoTmp.pic.width+"height:"+picInfoTmp.pic.height);
								UnityEngine.Debug.Log(TransformDataUtil.valueToString(new TransformData(aVal,dVal,txVal,tyVal)));
								form.AddField("transformData_"+(i+1),TransformDataUtil.valueToString(new TransformData(aVal,dVal,txVal,tyVal)));
								imageSettingConut++;
							}else imageSettingConut++;
						}else imageSettingConut++;
					}else if(Model2DAssets.product.Category.Equals(CategoryType.JEANS)){
						// For jeans, every non-empty chartlet is numbered by piccount rather than
						// by the setting index, going on from the pictures of the settings before.
						// A setting that has no picture adds nothing to the count, which trips the
						// mismatch check below.
						if(tempObj.chartletTexArr.Count>0){
							// Settings with two and then one non-empty chartlets give imageId_1
							// and _2, then imageId_3.
							int piccount = imageSettingConut;
							for(int m = 0;m<tempObj.chartletTexArr.Count;m++){
								picInfoTmp  = tempObj.chartletTexArr[m] as PicInfo;
								if(!picInfoTmp.isEmpty){
									picid = picInfoTmp.picId;
									if(picid.Equals("fromUser")){
										picid = getPicId(picInfoTmp.pic,json["userid"].ToString(),picInfoTmp.picName);
										if(picid.Equals(string.Empty))	isError = true;
									}
									piccount++;
									form.AddField("imageId_"+piccount,picid);
									UnityEngine.Debug.Log("picid="+picid);
									if(picInfoTmp.pic.width<picInfoTmp.pic.height)	aVal = picInfoTmp.scale * picInfoTmp.limitScale/(Model2DAssets.imageSizeLimit/picInfoTmp.pic.width*1.5384616f);
									else aVal = picInfoTmp.scale * picInfoTmp.limitScale/(Model2DAssets.imageSizeLimit/picInfoTmp.pic.height*1.5384616f);
									dVal = aVal;
									txVal =  picInfoTmp.uvX * 800 * 0.65f;
									double TexHeight = picInfoTmp.pic.height * picInfoTmp.limitScale * picInfoTmp.scale;
									if(TexHeight <= 800)	tyVal = (800-TexHeight-picInfoTmp.uvY*800)*0.65f;
									else tyVal=(((-1)*(TexHeight-800))-picInfoTmp.uvY*800)*0.65f;
									UnityEngine.Debug.Log(TransformDataUtil.valueToString(new TransformData(aVal,dVal,txVal,tyVal)));
									form.AddField("transformData_"+piccount,TransformDataUtil.valueToString(new TransformData(aVal,dVal,txVal,tyVal)));
									imageSettingConut++;
								}
							}
						}
					}else{
						// A "fromUser" picture is taken from the global chartlet list at the
						// object's index. An index out of range leaves texTmp null, so getPicId
						// returns empty and the send is marked as an error.
						if(picid.Equals("fromUser")){
							int chartletTexIndex = Model2DAssets.getChartletTexIndex(tempObj);
							if(Model2DAssets.chartletTexArr.Count>0 && chartletTexIndex<Model2DAssets.chartletTexArr.Count)	texTmp = Model2DAssets.chartletTexArr[chartletTexIndex] as Texture2D;
							if(Model2DAssets.product.Category.Equals(CategoryType.SHOE)){
								if(!isPicUpdatahasDo){
									userPicId = getPicId(texTmp,json["userid"].ToString(),picName);
									isPicUpdatahasDo = true;
								} 
								picid = userPicId;
							}else picid = getPicId(texTmp,json["userid"].ToString(),picName);
							if(picid.Equals(string.Empty))	isError = true;
						}
						form.AddField("imageId_"+(i+1),picid);
						UnityEngine.Debug.Log("picid="+picid);
						// Takes the transform from the first object in the matching layer whose
						// edit layer id equals this setting's layer. If no object matches, the
						// values stay at the zeros set for this setting.
						for(k=0; k<layerList.Count; k++){
							layer = layerList[k] as ProductLayer;
							if(layer.getLayerId().Equals(layerId)){
								objectList = layer.getObjectList();
								for(j=0; j<objectList.Count; j++){
									productPic = objectList[j] as ProductPic;
									if(productPic.getEditLayerID() != null && productPic.getEditLayerID().Equals(layerId)){
										UnityEngine.Debug.Log("picWidth:" +productPic.picWidth+ " picHeiht:" +productPic.picHeight);
										if(productPic.picWidth<productPic.picHeight)	aVal = productPic.scale * productPic.limitScale/(Model2DAssets.imageSizeLimit/productPic.picWidth*1.5384616f);
										else aVal = productPic.scale * productPic.limitScale/(Model2DAssets.imageSizeLimit/productPic.picHeight*1.5384616f);
										dVal = aVal;
										txVal =  productPic.uvX * 800 * 0.65f;
										double TexHeight = productPic.picHeight * productPic.limitScale * productPic.scale;
										if(TexHeight <= 800)	tyVal = (800-TexHeight-productPic.uvY*800)*0.65f;
										else tyVal=(((-1)*(TexHeight-800))-productPic.uvY*800)*0.65f;
										break;
									}
								}
								break;
							}
						}
						UnityEngine.Debug.Log(TransformDataUtil.valueToString(new TransformData(aVal,dVal,txVal,tyVal)));
						form.AddField("transformData_"+(i+1),TransformDataUtil.valueToString(new TransformData(aVal,dVal,txVal,tyVal)));
						imageSettingConut++;
					} 
				}
				// A mismatch, for example a jeans setting with no picture, stops the post.
				if(Model2DAssets.imageSettingList.Count != imageSettingConut){
					UnityEngine.Debug.Log("发送的裁片数据不一致");
					isError = true;
				} 
			}catch (System.Exception e) {
				UnityEngine.Debug.Log("上传数据异常");
				UnityEngine.Debug.Log(e);
				isError = true;
			}
			if(!isError){
				// The query sends imgType, sizeID and sizeCounter with empty values, and
				// everything else goes in the form.
				WWW getData = new WWW(ValnorixInfo.upDataUrl + "?id=" + id + "&imgType=" + "&sizeID=" + "&sizeCounter=",form);
				yield return getData;
				workIdTmp = string.Empty;
				if(getData.error != null ){
					UnityEngine.Debug.Log(getData.error);
					isError = true;
				}else {
					XMLParser xmlParser = new XMLParser();
					XMLNode rootNode = xmlParser.Parse(getData.text);
					// The new work id is read from the reply's message element and stored on the
					// product. isSave is then set, so later calls skip every upload and the form.
					workIdTmp=rootNode.GetValue("response>0>message>0>_text");
					//赋值给workId
					Model2DAssets.product.workId = workIdTmp;
					UnityEngine.Debug.Log("保存成功 获取的workid=" + workIdTmp);
					xmlParser = null;
					rootNode = null;
					if(action.Equals("doSave")) GameObject.Find(productWebViewShowName).SendMessage("doSaveSuccess",string.Empty);
					Model2DAssets.isSave = true;
				}
			}
		}
		// Follow-up after a save, or straight away when the product was already saved. The cart
		// coroutine gets the work id together with the size, quantity, sex and user values from
		// the JSON.
		if(!isError){
			if(action.Equals("doAddToCart")){
				// The cart step runs only with a work id from this save. An empty id reports a
				// cart error.
				if(!workIdTmp.Equals(string.Empty))	StartCoroutine(addToCart(workIdTmp,json["sizeQuantity_1"].ToString(),json["sizeSize_1"].ToString(),json["sizeID_1"].ToString(),json["sex"].ToString(),json["userid"].ToString()) );
				else GameObject.Find(productWebViewShowName).SendMessage("doAddShopCartError",string.Empty);
			}
			// Share closes the web view and passes the product's work id to shareMenu on the "Main
			// Camera" object.
			if(action.Equals("openShare")){
				GameObject.Find(productWebViewShowName).SendMessage("openShareClose",string.Empty);
				GameObject.Find("Main Camera").SendMessage("shareMenu",Model2DAssets.product.workId);
			}
		}else{
			UnityEngine.Debug.Log("作品上传错误");
			if(action.Equals("doSave"))	GameObject.Find(productWebViewShowName).SendMessage("doSaveError",string.Empty);
			if(action.Equals("doAddToCart"))	GameObject.Find(productWebViewShowName).SendMessage("doAddShopCartError",string.Empty);
			isReadyToSend = true;
		} 
		// Runs on every path that reaches the end, so the busy flag is cleared whether the send
		// failed or succeeded.
		isReadyToSend = true;
	}

	/// <summary>
	/// Entry coroutine for all three actions. After two end-of-frame waits it uploads the images
	/// for an unsaved product under one GUID, then starts sendData. A failed upload ends the chain
	/// with an error message for doSave or doAddToCart; openShare gets no message on this path.
	/// </summary>
	public virtual IEnumerator sendToLibrary( string jsonData ){
		string id = null;
		isReadyToSend = false;
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if(!Model2DAssets.isSave){
			UnityEngine.Debug.Log("sendToLibrary");
			result = "sending";
			Model2DAssets.product.saveMode = DataSenderAction.SAVE_TO_LIBRARY;
			// The same GUID tags the shot uploads, the reference upload and the data post, which
			// together form one submission.
			id = System.Guid.NewGuid().ToString();
			if(!sendProductShotImage(id) ){
				if(action.Equals("doAddToCart"))	GameObject.Find(productWebViewShowName).SendMessage("doAddShopCartError",string.Empty);
				else if(action.Equals("doSave"))	GameObject.Find(productWebViewShowName).SendMessage("doSaveError",string.Empty);
				yield break;
			}
			// Both upload methods set isReadyToSend to true before they return, so this loop waits
			// only if another coroutine has cleared the flag.
			while(!isReadyToSend)
				yield return new WaitForEndOfFrame();
			// The reference image is sent only when there are image settings, the same condition
			// sendData uses before adding its form key.
			if(Model2DAssets.imageSettingList.Count > 0 && !sendRefImage(id) ){
				if(action.Equals("doAddToCart"))	GameObject.Find(productWebViewShowName).SendMessage("doAddShopCartError",string.Empty);
				else if(action.Equals("doSave"))	GameObject.Find(productWebViewShowName).SendMessage("doSaveError",string.Empty);
				yield break;
			}
			while(!isReadyToSend)
				yield return new WaitForEndOfFrame();
		}
		// When the product is already saved, id is still null, and sendData then skips the form
		// and the post.
		StartCoroutine(sendData(jsonData,id) );
	}
}
