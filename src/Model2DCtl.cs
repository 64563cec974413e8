/*
 * Loads a product's asset bundle from a local cache or by download and unzip, parses its XML
 * definition into static Model2DAssets lists and a Product of layered ProductPic objects, and
 * builds sprites for the one layer shown. State is shared through Model2DAssets statics and the
 * static isLoading flags of this class, CameraMove and CreateLayerPic, which most entry points
 * test first. The load coroutine runs the parsers in a fixed order, then setDefaultLayerId and
 * setModel. Each frame, Update rebuilds after a flagged size or layer change, feeds colors,
 * decals, offsets and scales into shared materials, and turns drag, pinch and wheel input into
 * checked pan and zoom steps.
 */
using UnityEngine;
using System;
using System.Collections;
[System.Serializable]
public class Model2DCtl : MonoBehaviour
{
    	/// <summary>
    	/// Static, so every instance and every caller sees one value. load sets it true and clears
    	/// it on success or on any early exit. loadModel refuses to start a second load while it is
    	/// set, and OnGUI uses it to show progress and hide the toolbar buttons.
    	/// </summary>
    	[System.NonSerialized]
	public static bool isLoading = false;
	/// <summary>
	/// Set by load when a download or the definition parse fails. While it is true, Update does
	/// nothing at all; the next load clears it.
	/// </summary>
	public bool isError = false;
	
	/// <summary>
	/// Screen strip for the download and loading progress labels. Awake computes it once from the
	/// screen size.
	/// </summary>
	private Rect isLoadingShowRect;
	/// <summary>
	/// Only the values 0 and 1 map to a size string (0 to "S1", 1 to "S2"). The toolbar clamps it
	/// after each step, so the toggle works whichever of the two values it starts from.
	/// </summary>
	private int sizeIndex = 0;
	
	/// <summary>
	/// Change requests raised by OnGUI and changeLayer. Update consumes them on a later frame by
	/// calling setModel and then clearing them.
	/// </summary>
	bool isChangeLayer = false;
	bool isChangeSize = false;
	/// <summary>
	/// When set, Update advances picConut and applies one of three fixed test pictures, cycling 1,
	/// 2, 3 and back to 1.
	/// </summary>
	bool isChangePic = false;
	
	/// <summary>
	/// Drag gain. Update multiplies each mouse axis value by this and by 0.2, so an axis value of 1
	/// becomes a 16-unit offset passed to limitCtl.
	/// </summary>
	float xSpeed = 80.0f;
	float ySpeed = 80.0f;

	/// <summary>
	/// Last two-finger positions, compared by isEnlarge and overwritten after every pinch frame.
	/// They start at the origin, so the first pinch frame measures a start distance of 0 and counts
	/// as enlarging whenever the fingers are apart.
	/// </summary>
	Vector2 oldPosition1 = new Vector2(0, 0);
	Vector2 oldPosition2 = new Vector2(0, 0);

    	/// <summary>
    	/// Toolbar icons assigned in the inspector. Some are drawn only for one category:
    	/// isMorePicTex for shoes; delTex, mirrorTex, upFTex and downFTex for jeans.
    	/// </summary>
    	public Texture2D upTex;
	public Texture2D downTex;
	public Texture2D leftTex;
	public Texture2D rightTex;
	public Texture2D resetTex;
	public Texture2D showTex;
	public Texture2D isMorePicTex;
	public Texture2D delTex;
	public Texture2D downFTex;
	public Texture2D upFTex;
	public Texture2D mirrorTex;
	
	string stringLeftEdit = string.Empty;	
	string stringRightEdit = string.Empty;	
 
	/// <summary>
	/// Components on the "Main Camera" object, looked up in Start. Anything that calls into them
	/// before Start has run would use null references.
	/// </summary>
	TypeCtl _typeCtl = null;
	CameraMove _cameraMove = null;
	CreateLayerPic _createLayerPic = null;
	
	/// <summary>
	/// Tag label drawn by OnGUI when Model2DAssets.isDouble() is true. setModel clears it and then
	/// sets it from a type "3" object whose edit layer is the layer being shown.
	/// </summary>
	string globeImgTagText = string.Empty;
	
	/// <summary>
	/// Carries a picture request across the asynchronous load. loadModeByPiclTransfer fills the
	/// temp fields and sets this flag; load hands them to TypeCtl.setTexture2DPic at the end and
	/// clears it; loadModelTransfer clears it for a plain load.
	/// </summary>
	bool isLoadModelByPic = false;
	string tempPicId = null;
	string tempPicUrl = null;
	string tempPicName = null;
	
	public UnityEngine.GUISkin gskin;
	public UnityEngine.GUISkin dialogkin;
	public UnityEngine.GUISkin designBox;
	public UnityEngine.GUISkin lableSkin;
	/// <summary>
	/// Text of the latest progress percentage, formatted with two decimals, for example 0.4567
	/// becomes "45.67".
	/// </summary>
	public string progressStr = null;
	bool showDialogWindow = false;
	bool showDialogWindow_isMorePic = false;
	/// <summary>
	/// Dialog size, recomputed every OnGUI frame while a dialog is visible, as 80% of screen width
	/// by 20% of screen height.
	/// </summary>
	public double dialogWindowWidth = Screen.width * 0.8f;
	public double dialogWindowHeight =  Screen.height * 0.2f;
	/// <summary>
	/// Step counter for the isChangePic cycle in Update. It returns to 0 after step 3.
	/// </summary>
	public int picConut;
	
	/// <summary>
	/// Resets the shared static state so a new instance starts with no product, not saving, not
	/// loading, size "S1" and single-picture mode, and clears the local change flags.
	/// </summary>
	public virtual void  Awake ()
	{
		Model2DAssets.isSave = false;
		isLoading = false;
		isError = false;
		Model2DAssets.is2DModel = false;
		// Full-width strip 7% of the screen tall. Its top is 0.5h - 0.21h - 0.035h = 0.255h, so on
		// a 1000-pixel-high screen it spans y 255 to 325.
		isLoadingShowRect = new Rect(0, Screen.height * 0.5f - Screen.height * 0.42f / 2 - Screen.height * 0.07f / 2, Screen.width, Screen.height * 0.07f);
		Model2DAssets.sizeStr = "S1";
		sizeIndex = 1;
		
		Model2DAssets.productId = string.Empty;
		
		isChangeSize = false;
		isChangePic = false;
		isChangeLayer = false;
		Model2DAssets.isMorePic = false;
	}
	
	/// <summary>
	/// The string form of GetComponent returns a Component, so each result is cast to its concrete
	/// type. A missing component leaves the field null.
	/// </summary>
	public virtual void  Start ()
	{
		_typeCtl = (TypeCtl) GameObject.Find("Main Camera").GetComponent("TypeCtl");
		_cameraMove = (CameraMove) GameObject.Find("Main Camera").GetComponent("CameraMove");
		_createLayerPic = (CreateLayerPic) GameObject.Find("Main Camera").GetComponent("CreateLayerPic");
	}
	
	/// <summary>
	/// Starts picture generation only when CreateLayerPic is not already running one, so two runs
	/// never overlap.
	/// </summary>
	public virtual void  doCreateLayerPic ()
	{
		if (!CreateLayerPic.isLoading)
            StartCoroutine(_createLayerPic.doCreateLayerPic());
	}
	
	/// <summary>
	/// Delegates the load to CameraMove, which receives a work id. The picture flag is cleared so a
	/// picture requested earlier is not applied to this load.
	/// </summary>
	public virtual void  loadModelTransfer (string productId, string workId, string categoryType)
	{
		StartCoroutine(_cameraMove.loadModel(productId, workId, categoryType));
		isLoadModelByPic = false;
	}
	
	public virtual void  loadModeByPiclTransfer (string productId, string picId, string picUrl, string categoryType)
	{
		Debug.Log("loadModeByPiclTransfer");
		Debug.Log(picUrl);
		if (picUrl.Substring(0, 5).Equals("https"))
		{
			if (!picUrl.Substring(0, 8).Equals("https://"))
				picUrl = picUrl.Replace("https", "https://");
		}
		else
		{
			if (!picUrl.Substring(0, 7).Equals("http://"))
				picUrl = picUrl.Replace("http", "http://");
		}
		// The file name is the last '/'-separated segment, so a value ending in "/dir/p.png"
		// yields "p.png". The load that follows is started with an empty work id.
		string[] splitStr = picUrl.Split(new char[]{'/'});
     	tempPicId = picId;
     	tempPicUrl = picUrl;
		tempPicName = splitStr[splitStr.Length - 1];
		isLoadModelByPic = true;
		StartCoroutine(_cameraMove.loadModel(productId, string.Empty, categoryType));
	}
	
	//是否是任意两指之间的距离变大了
	public virtual bool  isEnlarge (Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
	{
		//函数传入上一次触摸两点的位置与本次触摸两点的位置计算出用户的手势
		float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
		// Both distances are plain Euclidean lengths between the two fingers, old pair against new
		// pair.
		float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
		// Only a strictly larger spread counts as enlarging. An equal spread returns false, so
		// Update treats a moved pinch of unchanged width as a shrink and lowers the scale by one
		// step.
		if (leng1 < leng2)
		{
			//放大手势  
			return true;
		}
		else
		{
			//缩小手势   
			return false;
		}
	}
	
	/// <summary>
	/// Tears down the display objects of every layer, not just the one shown, and leaves the parsed
	/// data intact. Text objects (type "2") lose their text model and stored old sign, so Update
	/// rebuilds their text once they are shown again. Every object that has a model loses it and
	/// ends with a null model reference. With no product this does nothing.
	/// </summary>
	public virtual void  destroyAllListModel ()
	{
		if (Model2DAssets.product != null)
		{
			ArrayList layerList = Model2DAssets.product.getLayerList();
			for (int i = 0; i < layerList.Count; i ++)
			{
				ProductLayer layer = layerList[i] as ProductLayer;
				ArrayList objectList = layer.getObjectList();
				for (int j = 0; j < objectList.Count; j ++)
				{
					ProductPic ppic = objectList[j] as ProductPic;
					if (ppic.getType().Equals("2"))
					{
						SpriteText.destroyTextModel(ppic);
						ppic.setOldSign(string.Empty);
					}
					GameObject model = ppic.getModel();
					if (model != null)
					{
						SpriteRenderer renderer = model.GetComponent("SpriteRenderer") as SpriteRenderer;
						// Sprites marked as coming from the bundled assets are left in place.
						// Every other sprite is destroyed with allowDestroyingAssets set to true
						// before its GameObject is destroyed.
						if (renderer != null && renderer.sprite != null && !ppic.isTexLoadFromU3DAssets)
							UnityEngine.Object.DestroyImmediate(renderer.sprite, true);
						UnityEngine.Object.DestroyImmediate(model, true);
						ppic.setModel(null);
						// Runs once for every destroyed model, so a layer with many objects
						// triggers many unload passes.
						Resources.UnloadUnusedAssets();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same walk as destroyAllListModel, but it only discards text models and resets the stored old
	/// sign. Sprites and GameObjects stay.
	/// </summary>
	public virtual void  destroyAllListModelSign ()
	{
		if (Model2DAssets.product != null)
		{
			ArrayList layerList = Model2DAssets.product.getLayerList();
			for (int i = 0; i < layerList.Count; i ++)
			{
				ProductLayer layer = layerList[i] as ProductLayer;
				ArrayList objectList = layer.getObjectList();
				for (int j = 0; j < objectList.Count; j ++)
				{
					ProductPic ppic = objectList[j] as ProductPic;
					if (ppic.getType().Equals("2"))
					{
						SpriteText.destroyTextModel(ppic);
						ppic.setOldSign(string.Empty);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the sprites of the current layer after tearing down every layer. The first pass
	/// gives each object its own sprite and sets type "3" decal offsets. The second pass handles
	/// "clone" objects, which copy their source object's texture, so it must run after the first
	/// pass has set every source's sTex. Update calls this again after a size or layer change.
	/// </summary>
	public virtual void  setModel ()
	{
		globeImgTagText = string.Empty;
        //设置type0类型
		ArrayList layerList = Model2DAssets.product.getLayerList();
		// Destroys everything before building so no sprite from another layer or size stays in the
		// scene.
		destroyAllListModel();
		
		// Relies on Model2DAssets.layerIndex being a valid index into layerList. setDefaultLayerId
		// and setLayerIndex keep it within 0 to Count-1.
		ProductLayer layer = layerList[Model2DAssets.layerIndex] as ProductLayer;
		ArrayList objectList = layer.getObjectList();
		Texture2D tex = null;
		for (int j = 0; j < objectList.Count; j ++)
		{
			ProductPic ppic = objectList[j] as ProductPic;
			// Text objects keep the sTex they already have. Every other object fetches its sprite
			// again at the current size string, which is how switching between "S1" and "S2"
			// changes the art.
			if (!ppic.getType().Equals("2"))
				ppic.sTex = Model2DAssets.getSpriteByAssets(ppic, Model2DAssets.sizeStr);
			if (ppic.sTex != null)
			{
				if (ppic.getRespectInsideOutsideFlip().Equals("y"))
				{
					// The first argument counts down through the list: with 4 objects, positions 0
					// to 3 pass 4, 3, 2 and 1. A flip flag of "y" selects the mirror shader
					// whatever the type. Otherwise the type, and for types 3, 4 and 0 the product
					// category, picks the shader name, with "Custom/type0" for any unlisted type.
					ppic.setModel(Model2DAssets.bulidSprite(objectList.Count - j, ppic.sTex.name, ppic.sTex, "Custom/type3_mirror", new Rect(0, 0, 0, 0)));	
				}
				else
				{
					if (ppic.getType().Equals("1"))
					{
						ppic.setModel(Model2DAssets.bulidSprite(objectList.Count - j, ppic.sTex.name, ppic.sTex, "Custom/type1", new Rect(0, 0, 0, 0)));
					}
					else
					if (ppic.getType().Equals("3"))
					{
						if (Model2DAssets.product.Category.Equals(CategoryType.SWEATER))
							ppic.setModel(Model2DAssets.bulidSprite(objectList.Count - j, ppic.sTex.name, ppic.sTex, "Custom/type3_tshit", new Rect(0, 0, 0, 0)));	
						else
						if (Model2DAssets.product.Category.Equals(CategoryType.JEANS))
							ppic.setModel(Model2DAssets.bulidSprite(objectList.Count - j, ppic.sTex.name, ppic.sTex, "Custom/type3_jeans", new Rect(0, 0, 0, 0)));	
						else
							ppic.setModel(Model2DAssets.bulidSprite(objectList.Count - j, ppic.sTex.name, ppic.sTex, "Custom/type3", new Rect(0, 0, 0, 0)));	
					}
					else
					if (ppic.getType().Equals("4"))
					{
						if (Model2DAssets.product.Category.Equals(CategoryType.JEANS))
							ppic.setModel(Model2DAssets.bulidSprite(objectList.Count - j, ppic.sTex.name, ppic.sTex, "Custom/type4_jeans", new Rect(0, 0, 0, 0)));	
						else
							ppic.setModel(Model2DAssets.bulidSprite(objectList.Count - j, ppic.sTex.name, ppic.sTex, "Custom/type4", new Rect(0, 0, 0, 0)));	
					}
					else
					if (ppic.getType().Equals("0"))
					{
						if (Model2DAssets.product.Category.Equals(CategoryType.JEANS))
							ppic.setModel(Model2DAssets.bulidSprite(objectList.Count - j, ppic.sTex.name, ppic.sTex, "Custom/type0_jeans", new Rect(0, 0, 0, 0)));	
						else
							ppic.setModel(Model2DAssets.bulidSprite(objectList.Count - j, ppic.sTex.name, ppic.sTex, "Custom/type0", new Rect(0, 0, 0, 0)));	
					}
					else
					{
						ppic.setModel(Model2DAssets.bulidSprite(objectList.Count - j, ppic.sTex.name, ppic.sTex, "Custom/type0", new Rect(0, 0, 0, 0)));	
					}
				}
				// Stores the sprite's texture and sprite rectangles on the object. limitCtl and
				// limitCtlScale read them as spriteRect and rect to compute pan bounds.
				ppic.spriteRect = ppic.sTex.textureRect;      
				ppic.rect = ppic.sTex.rect;
			}
			
			// Decal selection for type "3" objects. For shoes in multi-picture mode it uses the
			// object's own first picture unless that picture is empty. Otherwise it indexes the
			// shared chartletTexArr, which load seeds with a single null entry, so index 0 gives
			// no texture until a picture has been added. tex may stay null and is still passed to
			// setOffset.
			if (ppic.getType().Equals("3"))
            {               	
               //替换贴图
				string ssourceLayerId = ppic.getSourceLayerId();
				int chartletTexIndex = Model2DAssets.getChartletTexIndex(ppic);
				tex = null;
				if (Model2DAssets.product.Category.Equals(CategoryType.SHOE) && Model2DAssets.isMorePic)
				{
					if (ppic.chartletTexArr.Count > 0)
					{
						PicInfo pPicInfo = ppic.chartletTexArr[0] as PicInfo;
						if (!pPicInfo.isEmpty)
							tex = pPicInfo.pic;
					}
				}
				else
				{
					if (Model2DAssets.chartletTexArr.Count > 0 && chartletTexIndex < Model2DAssets.chartletTexArr.Count)
						tex = Model2DAssets.chartletTexArr[chartletTexIndex] as Texture2D;
				}
				// Offsets are applied only to objects that name a source layer; an empty id skips
				// them.
				if (!ssourceLayerId.Equals(string.Empty))
					Model2DAssets.setOffset(ppic, tex, ssourceLayerId, Model2DAssets.sizeStr);
				
				// If several objects match, the last one in list order sets the tag label.
				if (layer.getLayerId().Equals(ppic.getEditLayerID()))
				{
					globeImgTagText = ppic.imgTagText;
					Debug.Log("globeImgTagText = " + ppic.imgTagText);
					Debug.Log("globeImgTagText = object.imgTagText;");
				}
            }
            // Objects with material id "HD" get sorting order -2, which draws them behind sprites
            // left at the default order 0 within the same sorting layer.
            if (ppic.getMaterialId().Equals("HD"))
				{
				   		SpriteRenderer spriteRenderer=(SpriteRenderer)ppic.getModel().GetComponent("SpriteRenderer");
				   		spriteRenderer.sortingOrder= -2;
			   }
           
		}
		//设置type0类型 over
		
		//设置镜像图层
		for (int j = 0; j < objectList.Count; j ++)
		{
			// Second pass. It runs over the whole list again, after every non-clone object already
			// has its sprite and sTex.
			ProductPic ppic = objectList[j] as ProductPic;
			
			// A clone throws away the model the first pass gave it. It is rebuilt from the texture
			// of the object named by its source object id in the same layer, with "_clone" added
			// to the name. Its shader follows the source's type and flip flag, without the
			// category variants used in the first pass.
			if (ppic.getMode().Equals("clone"))
			{
				//销毁对象
				GameObject model = ppic.getModel();
				if (model != null)
				{
					UnityEngine.Object.DestroyImmediate(model, true);
					ppic.setModel(null);
					Resources.UnloadUnusedAssets();
				}
				
				ProductPic sppic = Model2DAssets.findObjectById(layer, ppic.getSourceObjId());
			
				if (sppic.sTex != null)
				{
					if (sppic.getRespectInsideOutsideFlip().Equals("y") && sppic.getType().Equals("3"))
					{
						ppic.setModel(Model2DAssets.bulidSprite(objectList.Count - j, sppic.sTex.name + "_clone", sppic.sTex, "Custom/type3_mirror", new Rect(0, 0, 0, 0)));
					}
					else
					{
						if (sppic.getType().Equals("1"))
						{
							ppic.setModel(Model2DAssets.bulidSprite(objectList.Count - j, sppic.sTex.name + "_clone", sppic.sTex, "Custom/type1", new Rect(0, 0, 0, 0)));
						}
						else
						if (sppic.getType().Equals("3"))
						{
							ppic.setModel(Model2DAssets.bulidSprite(objectList.Count - j, sppic.sTex.name + "_clone", sppic.sTex, "Custom/type3", new Rect(0, 0, 0, 0)));
						}
						else
						if (sppic.getType().Equals("4"))
						{
							ppic.setModel(Model2DAssets.bulidSprite(objectList.Count - j, sppic.sTex.name + "_clone", sppic.sTex, "Custom/type4", new Rect(0, 0, 0, 0)));
							
						}
						else
						{
							ppic.setModel(Model2DAssets.bulidSprite(objectList.Count - j, sppic.sTex.name + "_clone", sppic.sTex, "Custom/type0", new Rect(0, 0, 0, 0)));
						}
					}
				ppic.sTex = sppic.sTex; //克隆对象的中心点被捕获为原始对象的中心
				ppic.spriteRect = sppic.sTex.textureRect;      
				ppic.rect = sppic.sTex.rect;
				}
				// The clone takes the source's source layer id, so the type "3" offset step below
				// positions it like the source.
				ppic.setSourceLayerId(sppic.getSourceLayerId());
				
				// Setting the Y Euler angle to 180 turns the clone around its vertical axis, which
				// shows it as a horizontal mirror of the source.
				int angle = 180; //y轴旋转 180度
				Vector3 ang = ppic.getModel().transform.localEulerAngles;
				ang.y = angle;
				ppic.getModel().transform.localEulerAngles = ang;
			}
			
			// Offsets are set again for every type "3" object, including those handled in the
			// first pass. The clones are now covered too, using the source layer id copied above.
			if (ppic.getType().Equals("3"))
            {               	
               //替换贴图
				string ssourceLayerId = ppic.getSourceLayerId();
				tex = null;
				if (Model2DAssets.product.Category.Equals(CategoryType.SHOE) && Model2DAssets.isMorePic)
				{
					if (ppic.chartletTexArr.Count > 0)
					{
						PicInfo pPicInfo = ppic.chartletTexArr[0] as PicInfo;
						if (!pPicInfo.isEmpty)
							tex = pPicInfo.pic;
					}
				}
				else
				{
					// Unlike the first pass, the shared texture index is looked up only on this
					// branch, where it is used.
					int chartletTexIndex = Model2DAssets.getChartletTexIndex(ppic);
					if (Model2DAssets.chartletTexArr.Count > 0 && chartletTexIndex < Model2DAssets.chartletTexArr.Count)
						tex = Model2DAssets.chartletTexArr[chartletTexIndex] as Texture2D;
				}
				
				if (!ssourceLayerId.Equals(string.Empty))
					Model2DAssets.setOffset(ppic, tex, ssourceLayerId, Model2DAssets.sizeStr);
            }
            	if (ppic.getMaterialId().Equals("HD"))
				{
				   	SpriteRenderer spriteRenderer=(SpriteRenderer)ppic.getModel().GetComponent("SpriteRenderer");
				   	spriteRenderer.sortingOrder= -2;
			   }
		}

	}

	/// <summary>
	/// Replaces the shared pure-color list with the Color entries of the definition. Each value is
	/// three comma-separated 0–255 channels, scaled to Unity's 0–1 range with alpha 1. For example
	/// "255,128,0" becomes (1, 0.502, 0, 1).
	/// </summary>
	public virtual void  bulidPureColor (string xmlStr)
	{
		if (Model2DAssets.purcColorList != null)
		{
			Model2DAssets.purcColorList.Clear();
			Model2DAssets.purcColorList = null;
			Resources.UnloadUnusedAssets();
		}
		
		Model2DAssets.purcColorList = new ArrayList();
		
		int ccount_XmlList = XmlUtil.getCount(xmlStr, "Root>0>Def>0>Colors>0>Color");
		PureColor pc = null;
		for (int i = 0; i < ccount_XmlList; i++)
		{
			string id = XmlUtil.getValue(xmlStr, "Root>0>Def>0>Colors>0>Color>" + i + ">@id");
			string name = XmlUtil.getValue(xmlStr, "Root>0>Def>0>Colors>0>Color>" + i + ">@name");
			string val = XmlUtil.getValue(xmlStr, "Root>0>Def>0>Colors>0>Color>" + i + ">@value");
			// When an entry has no value, pc keeps the previous entry's color, or null for the
			// first entry. One item is still added, so the list length always equals the number of
			// Color entries.
			if (val != null)
				pc = new PureColor(id, name, new Color((float)(Double.Parse(val.Split(new char[]{','})[0]) / 255), (float)(Double.Parse(val.Split(new char[]{','})[1]) / 255), (float)(Double.Parse(val.Split(new char[]{','})[2]) / 255), 1));
			Model2DAssets.purcColorList.Add(pc);
		}
	}
	
	/// <summary>
	/// Replaces the shared material definition list, one item per Material entry, with id, name,
	/// type and action type.
	/// </summary>
	public virtual void  bulidValnorixMaterial (string xmlStr)
	{
		if (Model2DAssets.valnorixMaterialList != null)
		{
			Model2DAssets.valnorixMaterialList.Clear();
			Model2DAssets.valnorixMaterialList = null;
			Resources.UnloadUnusedAssets();
		}
		
		Model2DAssets.valnorixMaterialList = new ArrayList();
		
		int ccount_XmlList = XmlUtil.getCount(xmlStr, "Root>0>Def>0>Materials>0>Material");
		for (int i = 0; i < ccount_XmlList; i++)
		{
			string id = XmlUtil.getValue(xmlStr, "Root>0>Def>0>Materials>0>Material>" + i + ">@id");
			string name = XmlUtil.getValue(xmlStr, "Root>0>Def>0>Materials>0>Material>" + i + ">@name");
			string type = XmlUtil.getValue(xmlStr, "Root>0>Def>0>Materials>0>Material>" + i + ">@type");
			string actionType = XmlUtil.getValue(xmlStr, "Root>0>Def>0>Materials>0>Material>" + i + ">@actionType");

			// Missing type and action type become empty strings, so code that later compares them
			// can call Equals without a null check.
			if (type == null)
				type = string.Empty;
			if (actionType == null)
				actionType = string.Empty;
			
			ValnorixMaterial valnorixMaterial = new ValnorixMaterial(id, name, type, actionType);
			
			Model2DAssets.valnorixMaterialList.Add(valnorixMaterial);
		}
	}

	/// <summary>
	/// Replaces the shared color-set list. Missing attributes stay null. getLayerIdBySetId skips
	/// entries whose id is null.
	/// </summary>
	public virtual void  bulidColorSet (string xmlStr)
	{
		if (Model2DAssets.colorSetList != null)
		{
			Model2DAssets.colorSetList.Clear();
			Model2DAssets.colorSetList = null;
			Resources.UnloadUnusedAssets();
		}
		
		Model2DAssets.colorSetList = new ArrayList();
		
		int ccount_XmlList = XmlUtil.getCount(xmlStr, "Root>0>Def>0>ColorSet>0>Set");
		for (int i = 0; i < ccount_XmlList; i++)
		{
			string id = XmlUtil.getValue(xmlStr, "Root>0>Def>0>ColorSet>0>Set>" + i + ">@id");
			string name = XmlUtil.getValue(xmlStr, "Root>0>Def>0>ColorSet>0>Set>" + i + ">@name");
			string matID = XmlUtil.getValue(xmlStr, "Root>0>Def>0>ColorSet>0>Set>" + i + ">@matID");
			string colorID = XmlUtil.getValue(xmlStr, "Root>0>Def>0>ColorSet>0>Set>" + i + ">@colorID");
			string stepID = XmlUtil.getValue(xmlStr, "Root>0>Def>0>ColorSet>0>Set>" + i + ">@stepID");
			string layerID = XmlUtil.getValue(xmlStr, "Root>0>Def>0>ColorSet>0>Set>" + i + ">@layerID");
			
			// Each set links a material, color, step and layer id under one set id. bulid2DModel
			// reads the same entries directly from the XML rather than from this list.
			ColorSet colorSet = new ColorSet(id, name, matID, colorID, stepID, layerID);

			Model2DAssets.colorSetList.Add(colorSet);
		}
	}
	
	/// <summary>
	/// Replaces the product-shot list with one item per ProductShot entry.
	/// </summary>
	public virtual void  bulidProductShot (string xmlStr)
	{
		if (Model2DAssets.productShotXmlList != null)
		{
			Model2DAssets.productShotXmlList.Clear();
			Model2DAssets.productShotXmlList = null;
			Resources.UnloadUnusedAssets();
		}
		
		Model2DAssets.productShotXmlList = new ArrayList();
		
			int ccount_XmlList = XmlUtil.getCount(xmlStr, "Root>0>Def>0>ProductShot>0>Item");
			for (int i = 0; i < ccount_XmlList; i++)
			{
				string layerId = XmlUtil.getValue(xmlStr, "Root>0>Def>0>ProductShot>0>Item>" + i + ">Layer>0>@id");
				// Every width, height, scale, x and y must be present and numeric, otherwise
				// Double.Parse throws and the load ends with its flags cleared.
				double width = Double.Parse(XmlUtil.getValue(xmlStr, "Root>0>Def>0>ProductShot>0>Item>" + i + ">@width"));
				double height = Double.Parse(XmlUtil.getValue(xmlStr, "Root>0>Def>0>ProductShot>0>Item>" + i + ">@height"));
				double scale = Double.Parse(XmlUtil.getValue(xmlStr, "Root>0>Def>0>ProductShot>0>Item>" + i + ">Layer>0>@scale"));
				double x = Double.Parse(XmlUtil.getValue(xmlStr, "Root>0>Def>0>ProductShot>0>Item>" + i + ">Layer>0>@x"));
				double y = Double.Parse(XmlUtil.getValue(xmlStr, "Root>0>Def>0>ProductShot>0>Item>" + i + ">Layer>0>@y"));
				
				ProductShotItemXml productShotItemXml = new ProductShotItemXml(layerId, width, height, scale, x, y);
				
				Model2DAssets.productShotXmlList.Add(productShotItemXml);
			    // Adds a null slot to the product's shot image list for every item, which keeps
			    // the two lists index-aligned. It needs Model2DAssets.product, so load calls this
			    // after bulid2DModel.
			    Model2DAssets.product.productShotImgList.Add(null);
			}

	}
	
	/// <summary>
	/// Rebuilds the image-setting list with System.Xml, because each child of Root/Def/ImageSetting
	/// is identified by its own tag name. A clipRect child sets the clip rectangle on both the
	/// setting and the type "3" object of the matching layer id. ImageMaskPoint children are
	/// appended in document order. After the list is filled, the tag text of every type "3" object
	/// in every layer is recomputed.
	/// </summary>
	public virtual void  bulidImageSetting (string xmlStr)
	{
		// These two variables serve as counters for the XML loops and again for the layer loops at
		// the end.
		int start = 0; //起始下标
		int end = 0; //截止下标
		//清除内存记录
		if (Model2DAssets.imageSettingList != null)
		{
			Model2DAssets.imageSettingList.Clear();
			Model2DAssets.imageSettingList = null;
			Resources.UnloadUnusedAssets();
		}
		//重新集中读取XML
		Model2DAssets.imageSettingList = new ArrayList();
		System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
		// skipBOM runs before LoadXml, which would reject a leading byte-order mark as text before
		// the root element.
		xDoc.LoadXml(XmlUtil.skipBOM(xmlStr));
		System.Xml.XmlNode xRootNode = xDoc.SelectSingleNode("Root/Def/ImageSetting");
		if (xRootNode != null)
		{
			// Non-element children such as comments are skipped by the node-type test below.
			System.Xml.XmlNodeList xNodeList = xRootNode.ChildNodes;
			for (start = 0; start < xNodeList.Count; start ++)
			{
				System.Xml.XmlNode option = xNodeList[start];
				if (option.NodeType == System.Xml.XmlNodeType.Element)
				{
					ImageSetting imageSetting = new ImageSetting();
					System.Xml.XmlElement xe = option as System.Xml.XmlElement;
					string name = xe.Name;
					string id = xe.GetAttribute("id");
					imageSetting.setName(name);
					imageSetting.setId(id);
					double currClipRectX = 0;
					double currClipRectY = 0;
					double currClipRectWidth = 0;
					double currClipRectHeight = 0;
					
					System.Xml.XmlNodeList xxNodeList = xe.ChildNodes;
					for (end = 0; end < xxNodeList.Count; end ++)
					{
						System.Xml.XmlNode xxOption = xxNodeList[end];
						System.Xml.XmlElement xxe = xxOption as System.Xml.XmlElement;
						if (xxOption.NodeType == System.Xml.XmlNodeType.Element)
						{
							// Only the clipRect and ImageMaskPoint child names are recognized.
							// Other children are ignored.
							if (xxOption.Name.Equals("clipRect"))
							{
								// GetAttribute returns an empty string for an absent attribute,
								// and Double.Parse throws on it. The exception leaves this method
								// and is caught by load, which ends the load.
								currClipRectX = Double.Parse(xxe.GetAttribute("x"));
								currClipRectY = Double.Parse(xxe.GetAttribute("y"));
								currClipRectWidth = Double.Parse(xxe.GetAttribute("width"));
								currClipRectHeight = Double.Parse(xxe.GetAttribute("height"));
								
								imageSetting.setClipRectX(currClipRectX);
								imageSetting.setClipRectY(currClipRectY);
								imageSetting.setClipRectWidth(currClipRectWidth);
								imageSetting.setClipRectHeight(currClipRectHeight);
								// The clip rectangle is copied straight onto that layer's type "3"
								// object and marked as set. limitCtl and limitCtlScale measure pan
								// bounds against it.
								ProductPic tPic = Model2DAssets.getType3ObjectByLayer(id);
								if (tPic != null)
								{
									tPic.clipRectX = currClipRectX;
									tPic.clipRectY = currClipRectY;
									tPic.clipRectWidth = currClipRectWidth;
									tPic.clipRectHeight = currClipRectHeight;
									tPic.isSetClipRect = true;
								}
							}
							else
							if (xxOption.Name.Equals("ImageMaskPoint"))
							{
								// Mask points keep their document order in the setting's list.
								double currimgMaskPointX = Double.Parse(xxe.GetAttribute("x"));
								double currimgMaskPointY = Double.Parse(xxe.GetAttribute("y"));

								ImageMaskPoint imp = new ImageMaskPoint(currimgMaskPointX, currimgMaskPointY);
								imageSetting.imageMaskPointList.Add(imp);
							}
						}
					}
					
					// Four names map to a mask side. The left outside and left inside names, like
					// any unlisted name, get no mask rectangle but are still added to the list.
					if (name.Equals("outsideLayer"))
						Model2DAssets.setMaskRect(imageSetting, ShoeData.OUTSIDE);
					else
					if (name.Equals("insideLayer"))
						Model2DAssets.setMaskRect(imageSetting, ShoeData.INSIDE);
					else
					if (name.Equals("leftOutsideLayer") || name.Equals("leftInsideLayer"))
					{
					}
					else
					if (name.Equals("frontLayer"))
						Model2DAssets.setMaskRect(imageSetting, ShoeData.FRONT);
					else
					if (name.Equals("backLayer"))
						Model2DAssets.setMaskRect(imageSetting, ShoeData.BACK);
					
					
					Model2DAssets.imageSettingList.Add(imageSetting);
				}
			}
		}
		Resources.UnloadUnusedAssets();
		// Tag texts are refreshed for every layer, not only the one shown, so a later layer change
		// finds them ready.
		ArrayList lli = Model2DAssets.product.getLayerList();
		if (lli != null)
		{
			for (start = 0; start < lli.Count; start ++)
			{
				ProductLayer layer = lli[start] as ProductLayer;
				ArrayList objli = layer.getObjectList();
				for (end = 0; end < objli.Count; end ++)
				{
					ProductPic ppic = objli[end] as ProductPic;
					if (ppic.getType().Equals("3"))
					{
						ppic.imgTagText = Model2DAssets.getImgTagText(ppic);
					}
				}
			}
		}
	}

	/// <summary>
	/// The load runs over several frames. It resets state, fetches the product info XML, loads the
	/// bundle from cache or downloads it, and parses the definition. It then sets the layer, builds
	/// sprites, applies a work or picture if one was given, and finally sets is2DModel. Every early
	/// exit clears the loading flags, so a later call can retry.
	/// </summary>
	public virtual System.Collections.IEnumerator load (string name, string modelUrl, int modelVersion, string productXML, string xmlInfoUrl, string categoryType, string workId)
	{

		Model2DAssets.isSave = false;
		isError = false;
        isLoading = true;
        // Yielding a plain value resumes on the next frame, so the flags set above are visible to
        // OnGUI and other scripts for one frame before the blocking work starts.
        yield return 1;

		Debug.Log("workid=" + workId);

		//清空原data
		if (Model2DAssets.www != null)
		{
			if (Model2DAssets.www.assetBundle != null)
				Model2DAssets.www.assetBundle.Unload(true);
			Model2DAssets.www = null;
		}
		destroyAllListModelSign();
		destroyAllListModel();
		if (Model2DAssets.productXML != null)
			Model2DAssets.productXML = null;

		
		// Both branches leave a new list holding one null entry, so shared index 0 always resolves
		// to no texture.
		if (Model2DAssets.chartletTexArr != null)
		{
			Model2DAssets.chartletTexArr = null;
			Model2DAssets.chartletTexArr = new ArrayList();
			Model2DAssets.chartletTexArr.Add(null);
		}
		else
		{
			Model2DAssets.chartletTexArr = new ArrayList();
			Model2DAssets.chartletTexArr.Add(null);
		}
		if (XmlUtil.xmlParser != null)
			XmlUtil.xmlParser = null;

		//清空原data over
		
		Model2DAssets.productXML = productXML;
		// doGetXml returns the document directly and blocks the frame while it waits. When it
		// fails, the three loading flags are cleared but isError is left false, so Update resumes
		// with whatever product is still loaded.
		try
		{
			//读取产品信息情况xml
			string productInfoXML = NetUtil.doGetXml(xmlInfoUrl);
			Model2DAssets.productInfoXML = productInfoXML;
			
			//读取产品信息情况xml over
		}
		catch (Exception exc)
		{
			Debug.Log(exc);
			isLoading = false;
			CameraMove.isLoading = false;
			CreateLayerPic.isLoading = false;
			//没网络时处理的情况
			yield break;
		}

		// A cached bundle is read from persistentDataPath/cache/model/<name>.unity3d with the
		// given version, and the coroutine waits for the request.
		if (Model2DAssets.isLoadModelFromCache(name))
        {
            Model2DAssets.www = assetsUtil.loadAssets("file:///" + Application.persistentDataPath + "/cache/model/" + name + ".unity3d", modelVersion);
            yield return Model2DAssets.www;
        }
        else
        {
            // The bundle is downloaded to the same cache path first. The loop polls once per frame
            // until the network helper's work message changes from "downLoadFileToLocal".
            string u3dUrl = Application.persistentDataPath + "/cache/model/" + name + ".unity3d";
            //下载新的模型
            GlobalAssets.netWork.downLoadFileToLocal(modelUrl, u3dUrl);
            while (GlobalAssets.netWork.workMessage.Equals("downLoadFileToLocal"))
            {
                yield return new WaitForEndOfFrame();
            }
            // Any of the three known error messages, "404" among them, aborts the load with
            // isError set and any text models discarded.
            if (GlobalAssets.netWork.errorMessage.Equals("中断下载") || GlobalAssets.netWork.errorMessage.Equals("错误发生")  || GlobalAssets.netWork.errorMessage.Equals("404"))
            {
                Debug.Log("请求中断 或者 错误发生");
                isLoading = false;
                Resources.UnloadUnusedAssets();
                CameraMove.isLoading = false;
                isError = true;
				//销毁当前页面显示的对象

				destroyAllListModelSign();
                yield break;                
            }

            // The companion archive URL swaps every "unity3d" for "zip" and every "android" for
            // "zipAssets", so a path ending "/android/m.unity3d" becomes "/zipAssets/m.zip".
            modelUrl = modelUrl.Replace("unity3d", "zip");
            modelUrl = modelUrl.Replace("android", "zipAssets");
            string zipUrl = Application.persistentDataPath + "/cache/model/" + name + ".zip";
            //下载新的模型
            GlobalAssets.netWork.downLoadFileToLocal(modelUrl, zipUrl);

            while (GlobalAssets.netWork.workMessage.Equals("downLoadFileToLocal"))
            {
                yield return new WaitForEndOfFrame();
            }

            // A failed archive download deletes the bundle just saved and aborts. A "404" on the
            // archive is tolerated: the unzip is skipped and the bundle is loaded on its own.
            if (GlobalAssets.netWork.errorMessage.Equals("中断下载") || GlobalAssets.netWork.errorMessage.Equals("错误发生") || GlobalAssets.netWork.errorMessage.Equals("404"))
            {
                Debug.Log("请求中断 或者 错误发生");
                if (!GlobalAssets.netWork.errorMessage.Equals("404"))
                {
                    System.IO.File.Delete(u3dUrl);
                    isLoading = false;
                    Resources.UnloadUnusedAssets();
                    CameraMove.isLoading = false;
                    isError = true;
					//销毁当前页面显示的对象
				 	destroyAllListModelSign();
					yield break;                    
                }
            }

            if (!GlobalAssets.netWork.errorMessage.Equals("404"))
            {
                ZipUtil.unZipFile(zipUrl, string.Empty);
                System.IO.File.Delete(zipUrl);
            }

            Model2DAssets.www = assetsUtil.loadAssets("file:///" + Application.persistentDataPath + "/cache/model/" + name + ".unity3d", modelVersion);
            yield return Model2DAssets.www;
        }        
        try
        {
        // The order matters. bulid2DModel calls getColor, which reads the pure-color list. Product
        // shots and image settings write into the product that bulid2DModel creates.
        // setDefaultLayerId must set the index before setModel reads it.
        bulidColorSet(Model2DAssets.getXml());
        bulidPureColor(Model2DAssets.getXml());
        bulidValnorixMaterial(Model2DAssets.getXml());
		bulid2DModel(Model2DAssets.getXml(), categoryType);
		bulidProductShot(Model2DAssets.getXml());
		bulidImageSetting(Model2DAssets.getXml());
		
		setDefaultLayerId();
		setModel();
        }
        catch (Exception exc)
        {
            // A definition that can't be read ends the load like a failed download.
            Debug.Log(exc);
            isLoading = false;
            CameraMove.isLoading = false;
            isError = true;
            yield break;
        }
		
		// bulid2DModel set workId to null, so the requested id is stored again here. An empty id
		// is stored as well, but not applied.
		if (Model2DAssets.product != null)
			Model2DAssets.product.workId = workId;
			
		// Reset mode 0 means a failure in setWorkId only clears flags and does not reload the
		// product.
		if (workId != null && !workId.Equals(string.Empty))
			setWorkId(workId, 0);
			
		// A picture chosen before the load is applied only now, once the product and its type "3"
		// objects exist.
		if (isLoadModelByPic)
		{
			_typeCtl.setTexture2DPic(tempPicId, tempPicUrl, tempPicName);
			isLoadModelByPic = false;
		}

		Debug.Log("加载完毕");
		// is2DModel enables Update's per-frame work and OnGUI's toolbar.
		Model2DAssets.is2DModel = true;
		isLoading = false;
		Resources.UnloadUnusedAssets();
		CameraMove.isLoading = false;
	}
	/// <summary>
	/// A call made while a load is running is dropped, not queued.
	/// </summary>
	public virtual void  loadModel (string name, string modelUrl, int modelVersion, string productXML, string xmlInfoUrl, string categoryType, string workId)
	{
    	if (!isLoading)
            StartCoroutine(load(name, modelUrl, modelVersion, productXML, xmlInfoUrl, categoryType, workId));
	}
    
    /// <summary>
    /// Picks the layer whose id matches the product's default layer id. It falls back to index 0
    /// when no layer matches.
    /// </summary>
    public virtual void  setDefaultLayerId ()
	{
		Model2DAssets.layerIndex = 0;
		ArrayList layerList = Model2DAssets.product.getLayerList();
		for (int i = 0; i < layerList.Count; i ++)
		{
			ProductLayer layer = layerList[i] as ProductLayer;
			if (layer.getLayerId().Equals(Model2DAssets.product.getDefaultLayerId()))
			{
				Model2DAssets.layerIndex = i;
				break;
			}
		}
	}
	
	/// <summary>
	/// Applies a saved work in two requests. The first, with user id 0, only finds the Author
	/// element's id. The second, with that id, returns the work. Its Signature, ColorSet and
	/// ImageSetting elements are replayed through signWork, TypeCtl.setSprite and one TypeCtl image
	/// coroutine per child. Any exception clears the loading flags; with isReset 1 the plain
	/// product is then reloaded through CameraMove.
	/// </summary>
	public virtual void  setWorkId (string workId, int isReset)
	{
		try
		{
			// The Guid parameter makes every request URL different. When no Author element is
			// found, id stays null and the second request is sent with an empty user id.
			string xmlStr1 = NetUtil.doGetXml(ValnorixInfo.workIdUrl + "?id=" + workId + "&type=1&userid=0&r=" + Guid.NewGuid());
			System.Xml.XmlDocument xDoc1 = new System.Xml.XmlDocument();
			xDoc1.LoadXml(XmlUtil.skipBOM(xmlStr1));
			System.Xml.XmlNode xRootNode1 = xDoc1.SelectSingleNode("root");
			string id = null;
			if (xRootNode1 != null)
			{
				System.Xml.XmlNodeList xNodeList1 = xRootNode1.ChildNodes;
				for (int ii = 0; ii < xNodeList1.Count; ii ++)
				{
					System.Xml.XmlNode option = xNodeList1[ii];
					if (option.NodeType == System.Xml.XmlNodeType.Element)
					{
						System.Xml.XmlElement xe1 = option as System.Xml.XmlElement;
						if (option.Name.Equals("Author"))
						{
							id = xe1.GetAttribute("id");
							
							break;
						}
					}
				}
			}

			string xmlStr = NetUtil.doGetXml(ValnorixInfo.workIdUrl + "?id=" + workId + "&type=1&userid=" + id + "&r=" + Guid.NewGuid());
			Debug.Log("读取作品信息成功");
			Debug.Log(xmlStr);
			System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
			xDoc.LoadXml(XmlUtil.skipBOM(xmlStr));
			System.Xml.XmlNode xRootNode = xDoc.SelectSingleNode("root");
			if (xRootNode != null)
			{
				System.Xml.XmlNodeList xNodeList = xRootNode.ChildNodes;
				for (int i = 0; i < xNodeList.Count; i ++)
				{
					System.Xml.XmlNode option = xNodeList[i];
					if (option.NodeType == System.Xml.XmlNodeType.Element)
					{
						System.Xml.XmlElement xe = option as System.Xml.XmlElement;
						// The first two branches take their values from attributes and child
						// elements. Other element names are ignored.
						if (option.Name.Equals("Signature"))
						{
							string setID = xe.GetAttribute("setID");
							string matID = xe.GetAttribute("matID");
							string colorID = xe.GetAttribute("colorID");
							string position = xe.GetAttribute("position");
							string value = xe.GetAttribute("value");
							string fontStyle = null;
							//修正上一个版本的系统错误，以免影响以前设计的作品
							if (matID.Equals("F001"))
								fontStyle = "OCRAEXT";
							else if (matID.Equals("F002"))
								fontStyle = "HARLOWSI";
							else if (matID.Equals("F003"))
								fontStyle = "Segoe Script";
							else if (matID.Equals("F004"))
								fontStyle = "MTCORSVA";
							else
								fontStyle = "OCRAEXT";
							//修正上一个版本的系统错误，以免影响以前设计的作品 over
							signWork(position, value, fontStyle, colorID, matID);
						}
						else
						if (option.Name.Equals("ColorSet"))
						{
							// Each ColorSet child names a set, material and color, which are
							// applied through TypeCtl, one call per child.
							System.Xml.XmlNodeList xNodeList1 = xe.ChildNodes;
							for (int j = 0; j < xNodeList1.Count; j ++)
							{
								System.Xml.XmlNode option1 = xNodeList1[j];
								System.Xml.XmlElement xe1 = option1 as System.Xml.XmlElement;
								string tID = xe1.GetAttribute("id");
								string matId = xe1.GetAttribute("matID");
								string colorId = xe1.GetAttribute("colorID");
								_typeCtl.setSprite(tID, matId, colorId);
							}
						}
						else
						if (option.Name.Equals("ImageSetting"))
						{
							System.Xml.XmlNodeList xNodeList1 = xe.ChildNodes;
							for (int j = 0; j < xNodeList1.Count; j ++)
							{
								System.Xml.XmlNode option1 = xNodeList1[j];
								System.Xml.XmlElement xe1 = option1 as System.Xml.XmlElement;
								string tId = xe1.GetAttribute("id");
								string picUrl = xe1.GetAttribute("url");
								string layerId = xe1.GetAttribute("layerId");
								string transform = xe1.GetAttribute("transform");
								// The image file name is the URL's last '/'-separated segment.
								// Each child starts its own coroutine, so the images load in
								// parallel after this method returns.
								string[] splitStr = picUrl.Split(new char[]{'/'});
								StartCoroutine(_typeCtl.setTexture2DPicByLayer(tId, picUrl, splitStr[splitStr.Length - 1], layerId, transform));
							}
						}
					}
				}
			}
		}
		catch (Exception exc)
		{
			// Clears every loading flag so a later action is not blocked after a failed request.
			isLoading = false;
			CameraMove.isLoading = false;
			CreateLayerPic.isLoading = false;
			if (isReset == 1)
				StartCoroutine(_cameraMove.loadModel(Model2DAssets.product.getProductId(), string.Empty, Model2DAssets.product.Category));
			Debug.Log(exc);
		}
	}

	/// <summary>
	/// Discards any 3D model and bundle held by ModelAssets and the current product's display
	/// objects, then builds a new Product from the Shoe element. Its names and price come from the
	/// product info XML fetched earlier. Each Layer becomes a ProductLayer and each Object a
	/// ProductPic, with defaults filled in for missing attributes and its material and color
	/// resolved from the ColorSet entries.
	/// </summary>
	public virtual void  bulid2DModel (string xmlStr, string categoryType)
	{

		//清除老的数据
		if (ModelAssets.www != null)
		{
			if (ModelAssets.model != null)
			{
				UnityEngine.Object.DestroyImmediate(ModelAssets.cloneModel, true);
				UnityEngine.Object.DestroyImmediate(ModelAssets.model, true);
				ModelAssets.model = null;
				ModelAssets.cloneModel = null;
			}
			ModelAssets.www.assetBundle.Unload(true);
			ModelAssets.www = null;
		}
		//销毁当前页面显示的对象
		if (Model2DAssets.product != null)
		{
			destroyAllListModel();
			Model2DAssets.product = null;
			Resources.UnloadUnusedAssets();
		}
		//清除老的数据 over		

		int ccount_XmlList = XmlUtil.getCount(xmlStr, "Root>0>Shoe>0>Layer");
		// The product id and default layer id come from the Shoe element's attributes. The default
		// layer id is used later by setDefaultLayerId.
		string productId = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>@id");
		string defaultLayerId = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>@layerID");
		Model2DAssets.product = new Product(productId, categoryType);
		Model2DAssets.product.setDefaultLayerId(defaultLayerId);
		Model2DAssets.product.workId = null;
		
		//读取产品信息情况xml
     	XMLParser xp = new XMLParser();
        // The product info XML was stored by load before the bundle was fetched, so it is
        // available here.
        XMLNode xn = xp.Parse(Model2DAssets.productInfoXML);
		Model2DAssets.product.engName = xn.GetValue("data>0>Shoe>0>@engName");
		Model2DAssets.product.chiName = xn.GetValue("data>0>Shoe>0>@chiName");
		Model2DAssets.product.price = xn.GetValue("data>0>Shoe>0>@price");
		xp = null;
        xn = null;
	
		//读取产品信息情况xml over

		for (int i = 0; i < ccount_XmlList; i++)
		{
			
			//获取Layer xml
			string layerId = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">@id");
			// A missing inRotation attribute defaults to "y".
			string inRotation = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">@inRotation");
			ProductLayer productLayer = new ProductLayer(layerId);
			if (inRotation != null)
				productLayer.setInRotation(inRotation);
			else
				productLayer.setInRotation("y");
			
			int ccount_Object = XmlUtil.getCount(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object");
			
			for (int j = 0; j < ccount_Object; j ++)
			{
				string oId = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@id");
				string type = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@type");
				string setId = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@setID");
				string respectInsideOutsideFlip = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@respectInsideOutsideFlip");
				string sourceLayerId = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@sourceLayerId");
				string editLayerID = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@editLayerID");
				// Edit layer fallbacks: an explicit editLayerID wins, then sourceLayerId, then,
				// for type "3" only, the object's own layer. So a type "3" object in layer "L1"
				// with neither attribute edits "L1", while a type "1" object with neither ends
				// with an empty edit layer id.
				if (editLayerID == null)
					editLayerID = sourceLayerId;
				if ("3".Equals(type) && editLayerID == null)
					editLayerID = layerId;
				string sourceObjId = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@sourceObjId");
				string shiftX = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@shiftX");//某个偏移量X
				string shiftY = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@shiftY");//某个偏移量Y
				string disabled = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@disabled");//禁止状态
				string mode = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@mode");//模式状态
				string sendToServer = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@sendToServer");//是否传递到服务器

				ProductPic productPic = new ProductPic(productId, layerId, oId, type, setId);
				
				// Only text objects (type "2") read position, rotations, scale and pos.
				if (type.Equals("2"))
				{
					string position = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@position");
					productPic.setPosition(position);
					string szrotationZ = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@rotationZ");
					// An empty rotationZ becomes 0 and a missing one leaves the setter uncalled.
					// rotationX, rotationY and scale have no empty-string case, so an empty value
					// there throws in Double.Parse.
					if (szrotationZ != null)
					{
						if (szrotationZ.Equals(string.Empty))
							productPic.setRotationZ(0);
						else
							productPic.setRotationZ(Double.Parse(szrotationZ));
					}
					string szrotationX = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@rotationX");
					if (szrotationX != null)
						productPic.setRotationX(Double.Parse(szrotationX));
					string szrotationY = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@rotationY");
					if (szrotationY != null)
						productPic.setRotationY(Double.Parse(szrotationY));
					string szsignScale = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@scale");
					if (szsignScale != null)
						productPic.setSignScale(Double.Parse(szsignScale));
					string szpos = XmlUtil.getValue(xmlStr, "Root>0>Shoe>0>Layer>" + i + ">Object>" + j + ">@pos");
					if (szpos != null)
					{
						// pos is an "x,y" pair split on the comma, so "12.5,40" gives signPosX
						// 12.5 and signPosY 40.
						productPic.signPosX = Double.Parse(szpos.Split(new char[]{','})[0]);
						productPic.signPosY = Double.Parse(szpos.Split(new char[]{','})[1]);
					}
				}
				
				// Any non-null value, even "n", turns the flip flag on. Only a missing attribute
				// gives "n".
				if (respectInsideOutsideFlip != null)
					productPic.setRespectInsideOutsideFlip("y");
				else
					productPic.setRespectInsideOutsideFlip("n");
				
				if (editLayerID != null)
					productPic.setEditLayerId(editLayerID);
				else
					productPic.setEditLayerId(string.Empty);

				if (sourceLayerId != null)
					productPic.setSourceLayerId(sourceLayerId);
				else
					productPic.setSourceLayerId(string.Empty);
				if (sourceObjId != null)
					productPic.setSourceObjId(sourceObjId);
				else
					productPic.setSourceObjId(string.Empty);
				
				// Missing shift values default to 0. Present ones must parse as numbers.
				if (shiftX != null)
					productPic.setShiftX(Double.Parse(shiftX));
				else
					productPic.setShiftX(0);
				if (shiftY != null)
					productPic.setShiftY(Double.Parse(shiftY));
				else
					productPic.setShiftY(0);
				
				if (mode != null)
					productPic.setMode(mode);
				else
					productPic.setMode(string.Empty);

				if (disabled != null)
					productPic.setDisabled(disabled);
				else
					productPic.setDisabled(string.Empty);

				// When sendToServer is missing, no setter is called and the object keeps its
				// constructor default.
				if (sendToServer != null)
					productPic.setSendToServer(sendToServer);

				//时时获取颜色
				int ccount_XmlList1 = XmlUtil.getCount(xmlStr, "Root>0>Def>0>ColorSet>0>Set");
				// Every object scans all ColorSet entries from the start and stops at the first
				// set whose id equals its set id. An object with no matching set keeps its default
				// material and color.
				for (int m = 0; m < ccount_XmlList1; m ++)
				{
					string tempId = XmlUtil.getValue(xmlStr, "Root>0>Def>0>ColorSet>0>Set>" + m + ">@id");
					if (tempId.Equals(setId))
					{
						string matId = XmlUtil.getValue(xmlStr, "Root>0>Def>0>ColorSet>0>Set>" + m + ">@matID");
						productPic.setMaterialId(matId);
						string colorId = XmlUtil.getValue(xmlStr, "Root>0>Def>0>ColorSet>0>Set>" + m + ">@colorID");
						if (colorId != null)
						{
							// Stepped sets take their color from the Material child whose id
							// equals the set's material id. The rule applies when colorID is
							// present but empty and stepID is present and non-empty. That child's
							// first Color id is used. If no child matches, colorId stays empty.
							if (XmlUtil.getValue(xmlStr, "Root>0>Def>0>ColorSet>0>Set>" + m + ">@stepID") != null && colorId.Equals(string.Empty) && !XmlUtil.getValue(xmlStr, "Root>0>Def>0>ColorSet>0>Set>" + m + ">@stepID").Equals(string.Empty))
							{
								int ccount_XmlList2 = XmlUtil.getCount(xmlStr, "Root>0>Def>0>ColorSet>0>Set>" + m + ">Material");
								for (int n = 0; n < ccount_XmlList2; n ++)
								{
									if (XmlUtil.getValue(xmlStr, "Root>0>Def>0>ColorSet>0>Set>" + m + ">Material>" + n + ">@id").Equals(matId))
									{
										colorId = XmlUtil.getValue(xmlStr, "Root>0>Def>0>ColorSet>0>Set>" + m + ">Material>" + n + ">Color>0>@id");
										break;
									}
								}
							}
							productPic.setColorId(colorId);
						}
						else
						{
							productPic.setColorId(string.Empty);
						}
						// getColor returns white (1,1,1,1) when no pure color matches, which
						// includes a missing or empty color id.
						productPic.color = getColor(colorId);
						break;
					}
				}
				//时时获取颜色 over
				if (type.Equals("3"))
					Model2DAssets.setDefaultUV(productPic);

				// Objects keep document order, which setModel later uses for the countdown value
				// passed to bulidSprite.
				productLayer.getObjectList().Add(productPic);
			}
			
			Model2DAssets.product.getLayerList().Add(productLayer);
		}
	}
	
	/// <summary>
	/// Steps the shown layer by index and wraps around. With 3 layers, +1 from 2 gives 0 and -1
	/// from 0 gives 2. A step that lands beyond the list always wraps to 0, so +5 from 0 gives 0,
	/// not 2. It only changes the index; OnGUI also raises isChangeLayer so Update rebuilds.
	/// </summary>
	public virtual void  setLayerIndex (int index)
	{
		ArrayList layerList = Model2DAssets.product.getLayerList();
        Model2DAssets.layerIndex += index;//有一个下标记录哪个层在上面
        if (Model2DAssets.layerIndex >= layerList.Count)
            Model2DAssets.layerIndex = 0;
        else if (Model2DAssets.layerIndex < 0)
            Model2DAssets.layerIndex = layerList.Count - 1;
        
        ProductLayer layer = layerList[Model2DAssets.layerIndex] as ProductLayer;
	}
	
	/// <summary>
	/// Confirmation for a design reset. A null, empty or "0" work id reloads the bare product
	/// through CameraMove. Any other id marks the design unsaved and reapplies the work with reset
	/// mode 1. Either action is skipped while CreateLayerPic is busy, but the dialog still closes.
	/// </summary>
	public virtual void  dialogWindow ()
	{
		GUI.Label(new Rect(0, 0, (float)dialogWindowWidth, (float)dialogWindowHeight / 2), "是否重置设计");
		if (GUI.Button(new Rect(0, (float)(dialogWindowHeight / 2), (float)dialogWindowWidth / 2, (float)dialogWindowHeight / 2), "取消"))
		{
			showDialogWindow = false;
		}
		if (GUI.Button(new Rect((float)dialogWindowWidth / 2, (float)(dialogWindowHeight / 2), (float)dialogWindowWidth / 2, (float)dialogWindowHeight / 2), "确定"))
		{
			showDialogWindow = false;
			// workId is read from the product without a null check on the product, so this dialog
			// is only reachable once a product exists; OnGUI shows the button only after a load.
			if (Model2DAssets.product.workId == null || Model2DAssets.product.workId.Equals(string.Empty) || Model2DAssets.product.workId.Equals("0"))
			{
				if (!CreateLayerPic.isLoading)
		            StartCoroutine(_cameraMove.loadModel(Model2DAssets.product.getProductId(), string.Empty, Model2DAssets.product.Category));
			}
			else
			{
				Model2DAssets.isSave = false;
				if (!CreateLayerPic.isLoading)
					setWorkId(Model2DAssets.product.workId, 1);
			}
		}
	}
	
	/// <summary>
	/// Three equal buttons. "Use" and "don't use" set the multi-picture mode and then reset the
	/// design exactly like the reset dialog. The last button only closes the dialog.
	/// </summary>
	public virtual void  dialogWindow_isMorePic ()
	{
		GUI.Label(new Rect(0, 0, (float)dialogWindowWidth, (float)dialogWindowHeight / 2), "是否使用多涂鸦");
		// The three button widths are a third of the dialog each, starting at 0, w/3 and 2w/3.
		if (GUI.Button(new Rect(0, (float)(dialogWindowHeight / 2), (float)dialogWindowWidth / 3, (float)dialogWindowHeight / 2), "不使用"))
		{
			Model2DAssets.isMorePic = false;
			showDialogWindow_isMorePic = false;
			if (Model2DAssets.product.workId == null || Model2DAssets.product.workId.Equals(string.Empty) || Model2DAssets.product.workId.Equals("0"))
			{
				if (!CreateLayerPic.isLoading)
		            StartCoroutine(_cameraMove.loadModel(Model2DAssets.product.getProductId(), string.Empty, Model2DAssets.product.Category));
			}
			else
			{
				Model2DAssets.isSave = false;
				if (!CreateLayerPic.isLoading)
					setWorkId(Model2DAssets.product.workId, 1);
			}
		}
		if (GUI.Button(new Rect((float)dialogWindowWidth / 3, (float)(dialogWindowHeight / 2), (float)dialogWindowWidth / 3, (float)dialogWindowHeight / 2), "使用"))
		{
			Model2DAssets.isMorePic = true;
			showDialogWindow_isMorePic = false;
			if (Model2DAssets.product.workId == null || Model2DAssets.product.workId.Equals(string.Empty) || Model2DAssets.product.workId.Equals("0"))
			{
				if (!CreateLayerPic.isLoading)
		            StartCoroutine(_cameraMove.loadModel(Model2DAssets.product.getProductId(), string.Empty, Model2DAssets.product.Category));
			}
			else
			{
				Model2DAssets.isSave = false;
				if (!CreateLayerPic.isLoading)
					setWorkId(Model2DAssets.product.workId, 1);
			}
		}
		if (GUI.Button(new Rect((float)dialogWindowWidth / 3 * 2, (float)(dialogWindowHeight / 2), (float)dialogWindowWidth / 3, (float)dialogWindowHeight / 2), "取消"))
		{
			showDialogWindow_isMorePic = false;

		}
	}
	
	/// <summary>
	/// Draws progress labels while loading, then, once a product is built, the toolbar, the jeans
	/// side column and the tag label, and finally any open dialog. The toolbar buttons are drawn
	/// only when none of the three loading flags is set.
	/// </summary>
	public virtual void  OnGUI ()
	{
		GUI.skin = gskin;
		if (isLoading)
		{
			// Download progress and bundle progress use the same rectangle. When both apply, the
			// bundle label is drawn over the download label.
			if (GlobalAssets.netWork.workMessage.Equals("downLoadFileToLocal"))
			{
				progressStr = string.Empty;
				progressStr = System.Convert.ToDouble(GlobalAssets.netWork.progress * 100).ToString("0.00");
				GUI.Label(isLoadingShowRect, "下载中" + progressStr + "%");
			}
			if (Model2DAssets.www != null)
			{
				progressStr = string.Empty;
				progressStr = System.Convert.ToDouble(Model2DAssets.www.progress * 100).ToString("0.00");
				GUI.Label(isLoadingShowRect, "加载中" + progressStr + "%");
			}
		}
		
		
		if (Model2DAssets.is2DModel)
		{
         int countPicIndex = 5;
         // The button size is 7.2% of screen height, truncated by the int cast; 1080 pixels gives
         // 77.76, so 77.
         int picSize =  (int)(Screen.height * 0.072f);
         
         // The first area only draws an empty box across the full width as a backdrop for the
         // centered buttons drawn next.
         GUILayout.BeginArea(new Rect(0, Screen.height * 0.5f, Screen.width, Screen.height * 0.072f));
			GUILayout.BeginHorizontal("box");
			GUILayout.EndHorizontal();
			
		GUILayout.EndArea();
		
		
		// Centred for five buttons: the left edge is half the screen width minus 2.5 button sizes,
		// so on a 1000-wide screen with size 72 it starts at x 320.
		GUILayout.BeginArea(new Rect(Screen.width / 2f - picSize * countPicIndex / 2f, Screen.height * 0.5f , Screen.width, Screen.height * 0.072f));
			GUILayout.BeginHorizontal("box");
		
			if (!CreateLayerPic.isLoading && !isLoading && !CameraMove.isLoading)
			{
				// One button toggles between the two sizes. On "S1" it shows the up icon and moves
				// to "S2"; otherwise it shows the down icon and moves back to "S1". isChangeSize
				// makes Update rebuild the sprites at the new size.
				if (Model2DAssets.sizeStr.Equals("S1"))
				{
					if (GUILayout.Button(upTex, GUILayout.Height(picSize), GUILayout.Width(picSize)))
					{
						sizeIndex ++;
						if (sizeIndex > 1)
							sizeIndex = 1;
						if (sizeIndex == 0)
							Model2DAssets.sizeStr = "S1";
						if (sizeIndex == 1)
							Model2DAssets.sizeStr = "S2";
						isChangeSize = true;
					}
				}
				else
				{
					if (GUILayout.Button(downTex, GUILayout.Height(picSize), GUILayout.Width(picSize)))
					{
						sizeIndex --;
						if (sizeIndex < 0)
							sizeIndex = 0;
						if (sizeIndex == 0)
							Model2DAssets.sizeStr = "S1";
						if (sizeIndex == 1)
							Model2DAssets.sizeStr = "S2";
						isChangeSize = true;
					}
				}
				if (GUILayout.Button(rightTex, GUILayout.Height(picSize), GUILayout.Width(picSize)))
				{
					setLayerIndex(1);
					isChangeLayer = true;
				}
				if (GUILayout.Button(resetTex, GUILayout.Height(picSize), GUILayout.Width(picSize)))
				{
					showDialogWindow = true;
				}
				if (GUILayout.Button(showTex, GUILayout.Height(picSize), GUILayout.Width(picSize)))
				{
					StartCoroutine(_createLayerPic.doCreateLayerPic());
				}
				// The multi-picture choice is offered only for shoes, matching the shoe branches
				// that read an object's own first picture.
				if (Model2DAssets.product.Category.Equals(CategoryType.SHOE))
				{
					if (GUILayout.Button(isMorePicTex, GUILayout.Height(picSize), GUILayout.Width(picSize)))
					{
						showDialogWindow_isMorePic = true;
					}
				}
				
			}
			GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		// Jeans get a right-edge column of picture controls acting on the type "3" object's
		// layered pictures.
		if (Model2DAssets.product.Category.Equals(CategoryType.JEANS))
		{
			// The column's top is 0.08h + 0.246h - 2 × button size; with h 1000 and size 72 that
			// is 80 + 246 - 144 = 182.
			GUILayout.BeginArea(new Rect(Screen.width - picSize, Screen.height * 0.08f + (Screen.height * 0.492f / 2 - picSize * 4 / 2), picSize, picSize * 5));
				GUILayout.BeginVertical("box");
					PicInfo currentPic = null;
					if (GUILayout.Button(delTex, GUILayout.Height(picSize), GUILayout.Width(picSize)))
					{
						// The delete button clears the picture at the object's current picture
						// index, but only when that index is inside the list.
						ProductPic pPic = Model2DAssets.getType3Object();
						if (pPic.layerIndex < pPic.chartletTexArr.Count)
						{
							currentPic = pPic.chartletTexArr[pPic.layerIndex] as PicInfo;
							currentPic.delPic();
						
						}
					}
					if (GUILayout.Button(mirrorTex, GUILayout.Height(picSize), GUILayout.Width(picSize)))
					{
					}
					// The up and down buttons move the picture index within 0 to Count-1, so later
					// drags, zooms and deletes act on a different picture.
					if (GUILayout.Button(upFTex, GUILayout.Height(picSize), GUILayout.Width(picSize)))
					{
						ProductPic pPic = Model2DAssets.getType3Object();
						if (pPic.layerIndex < (pPic.chartletTexArr.Count - 1))
						{
							Debug.Log("upFTex");
							pPic.layerIndex = pPic.layerIndex + 1;
						}
					}
					if (GUILayout.Button(downFTex, GUILayout.Height(picSize), GUILayout.Width(picSize)))
					{
						ProductPic pPic = Model2DAssets.getType3Object();
						if (pPic.layerIndex > 0 && pPic.chartletTexArr.Count > 0)
						{
							Debug.Log("downFTex");
							pPic.layerIndex = pPic.layerIndex - 1;
						}
					}
				GUILayout.EndVertical();
			GUILayout.EndArea();
		}
			
			// The tag label appears only when Model2DAssets.isDouble() is true. Its text comes
			// from setModel.
			if (Model2DAssets.isDouble())
			{
				GUI.skin = lableSkin;
				GUI.Label(new Rect(20, Screen.height * 0.5f - Screen.height * 0.42f / 2, 30, 150), globeImgTagText);
			}
			
		}

		// The dialog skin is set even when no dialog is open.
		GUI.skin = dialogkin;
		if (showDialogWindow)
		{
			dialogWindowWidth = Screen.width * 0.8f;
			dialogWindowHeight =  Screen.height * 0.2f;
		    // The window is centered horizontally at 20% of screen height. Its callback ignores
		    // the window id and draws the dialog's controls.
		    GUI.Window(0, new Rect((float)(Screen.width / 2f - dialogWindowWidth / 2), Screen.height * 0.2f, (float)dialogWindowWidth, (float)dialogWindowHeight), id => dialogWindow(), string.Empty);
		}
		if (showDialogWindow_isMorePic)
		{
			dialogWindowWidth = Screen.width * 0.8f;
			dialogWindowHeight =  Screen.height * 0.2f;
		    GUI.Window(0, new Rect((float)(Screen.width / 2f - dialogWindowWidth / 2), Screen.height * 0.2f, (float)dialogWindowWidth, (float)dialogWindowHeight), id => dialogWindow_isMorePic(), string.Empty);
		}
	}
	
	//控制缩放
	public virtual bool  limitCtlScale (ProductPic pObject, Texture2D tex, double scale)
	{
		// Checks a proposed zoom. The result depends only on the new scale: anything below 0.15,
		// NaN included, is refused. For pillow, phone shell, sweater and shirt it also snaps the
		// object's offsets back inside the clip bounds; for jeans it does the same to the current
		// picture. It refuses everything while CreateLayerPic is busy.
		bool allow = true;
		
		// Returns false at once while pictures are being generated, so Update rolls back every
		// zoom step during that time.
		if (CreateLayerPic.isLoading)
			return false;
		
		double downValue = 0;
		double upValue = 0;
		double leftValue = 0;
		double rightValue = 0;
		double min_x = tex.width;
		double min_y = tex.height;

		// Other categories reach only the final scale check and have no offsets snapped here.
		if (Model2DAssets.product.Category.Equals(CategoryType.PILLOW) || Model2DAssets.product.Category.Equals(CategoryType.PHONE_SHELL) 
		 || Model2DAssets.product.Category.Equals(CategoryType.SWEATER) || Model2DAssets.product.Category.Equals(CategoryType.SHIRT))
		{
			if (!pObject.getDisabled().Equals("disabled"))
			{
				if (!pObject.limitScale.Equals(0))
				{
					min_x *= pObject.limitScale;
					min_y *= pObject.limitScale;
				}
			//修改图片为左上角为限制
				leftValue = pObject.clipRectX * (pObject.rect.width / 520) * 1;
				// Bounds are in sprite units. The clip rectangle is given on a 520-unit scale and
				// the image on an 800-unit scale. With rect width 520, clipRectX 100,
				// clipRectWidth 300, texture width 800, scale 1 and no limitScale, leftValue is
				// 100 and rightValue is 520 - 400 = 120. So uvX × 520 must lie between -120 and
				// 100.
				rightValue = min_x * pObject.scale * (pObject.rect.width / 800) - (pObject.clipRectX * 1 + pObject.clipRectWidth * 1) * (pObject.rect.width / 520);
				downValue = (min_y * pObject.scale * (pObject.rect.height / 800) - ((pObject.rect.height * (520 / pObject.rect.height)) - pObject.clipRectY) * (pObject.rect.height / 520)) * 1;
				upValue = ((pObject.rect.height * (520 / pObject.rect.height)) - (pObject.clipRectY + pObject.clipRectHeight)) * (pObject.rect.height / 520) * 1;
					// Four cases, by whether the scaled image is at least as large as the sprite
					// rectangle on each axis. On an axis where it is smaller, the test is written
					// the other way round (at most the negative bound and at least the positive
					// one). An offset failing its test snaps to upValue or leftValue, so in the
					// example above uvX becomes 100 / 520 ≈ 0.192.
					if (min_x * pObject.scale * (pObject.rect.width / 800) >= pObject.spriteRect.width && min_y * pObject.scale * (pObject.rect.height / 800) >= pObject.spriteRect.height)
				{
						if (!(pObject.uvY * 800 * (pObject.rect.height / 800) >= -downValue && pObject.uvY * 800 * (pObject.rect.height / 800) <= upValue))
							pObject.uvY = upValue / (800 * (pObject.rect.height / 800));
						if (!(pObject.uvX * 800 * (pObject.rect.width / 800) >= -rightValue && pObject.uvX * 800 * (pObject.rect.width / 800) <= leftValue))
							pObject.uvX = leftValue / (800 * (pObject.rect.width / 800));
				}
					else if (min_x * pObject.scale * (pObject.rect.width / 800) >= pObject.spriteRect.width && min_y * pObject.scale * (pObject.rect.height / 800) < pObject.spriteRect.height)
					{
						if (!(pObject.uvY * 800 * (pObject.rect.height / 800) <= -downValue && pObject.uvY * 800 * (pObject.rect.height / 800) >= upValue))
							pObject.uvY = upValue / (800 * (pObject.rect.height / 800));
						if (!(pObject.uvX * 800 * (pObject.rect.width / 800) >= -rightValue && pObject.uvX * 800 * (pObject.rect.width / 800) <= leftValue))
							pObject.uvX = leftValue / (800 * (pObject.rect.width / 800));
					}
					else if (min_x * pObject.scale * (pObject.rect.width / 800) < pObject.spriteRect.width && min_y * pObject.scale * (pObject.rect.height / 800) >= pObject.spriteRect.height)
					{
						if (!(pObject.uvY * 800 * (pObject.rect.height / 800) >= -downValue && pObject.uvY * 800 * (pObject.rect.height / 800) <= upValue))
							pObject.uvY = upValue / (800 * (pObject.rect.height / 800));
						if (!(pObject.uvX * 800 * (pObject.rect.width / 800) <= -rightValue && pObject.uvX * 800 * (pObject.rect.width / 800) >= leftValue))
							pObject.uvX = leftValue / (800 * (pObject.rect.width / 800));
					}
					else
					{
						if (!(pObject.uvY * 800 * (pObject.rect.height / 800) <= -downValue && pObject.uvY * 800 * (pObject.rect.height / 800) >= upValue))
							pObject.uvY = upValue / (800 * (pObject.rect.height / 800));
						if (!(pObject.uvX * 800 * (pObject.rect.width / 800) <= -rightValue && pObject.uvX * 800 * (pObject.rect.width / 800) >= leftValue))
							pObject.uvX = leftValue / (800 * (pObject.rect.width / 800));
					}
			}
		}
		else
		if (Model2DAssets.product.Category.Equals(CategoryType.JEANS))
		{
			// Jeans use the picture at the object's current picture index, with that picture's own
			// size, scale and limitScale.
			if (pObject.chartletTexArr.Count > 0 && !pObject.getDisabled().Equals("disabled"))
			{
				// A non-empty list is required, and layerIndex is expected to be a valid index
				// into it.
				PicInfo pPicInfo = pObject.chartletTexArr[pObject.layerIndex] as PicInfo;
				if (pPicInfo.isEmpty != true)
				{
					min_x = pPicInfo.pic.width;
					min_y = pPicInfo.pic.height;
					if (!pPicInfo.limitScale.Equals(0))
					{
						min_x *= pPicInfo.limitScale;
						min_y *= pPicInfo.limitScale;
					}
				//修改图片为左上角为限制
					leftValue = pObject.clipRectX * (pObject.rect.width / 520) * 1;
					rightValue = min_x * pPicInfo.scale * (pObject.rect.width / 800) - (pObject.clipRectX * 1 + pObject.clipRectWidth * 1) * (pObject.rect.width / 520);
					downValue = (min_y * pPicInfo.scale * (pObject.rect.height / 800) - ((pObject.rect.height * (520 / pObject.rect.height)) - pObject.clipRectY) * (pObject.rect.height / 520)) * 1;
					upValue = ((pObject.rect.height * (520 / pObject.rect.height)) - (pObject.clipRectY + pObject.clipRectHeight)) * (pObject.rect.height / 520) * 1;
		
						if (min_x * pPicInfo.scale * (pObject.rect.width / 800) >= pObject.spriteRect.width && min_y * pPicInfo.scale * (pObject.rect.height / 800) >= pObject.spriteRect.height)
					{
							if (!(pPicInfo.uvY * 800 * (pObject.rect.height / 800) >= -downValue && pPicInfo.uvY * 800 * (pObject.rect.height / 800) <= upValue))
								pPicInfo.uvY = (float)(upValue / (800 * (pObject.rect.height / 800)));
							if (!(pPicInfo.uvX * 800 * (pObject.rect.width / 800) >= -rightValue && pPicInfo.uvX * 800 * (pObject.rect.width / 800) <= leftValue))
							{
								Debug.Log("error ");
								pPicInfo.uvX = (float)(leftValue / (800 * (pObject.rect.width / 800)));
							}
					}
						else if (min_x * pPicInfo.scale * (pObject.rect.width / 800) >= pObject.spriteRect.width && min_y * pPicInfo.scale * (pObject.rect.height / 800) < pObject.spriteRect.height)
						{
							if (!(pPicInfo.uvY * 800 * (pObject.rect.height / 800) <= -downValue && pPicInfo.uvY * 800 * (pObject.rect.height / 800) >= upValue))
								pPicInfo.uvY = (float)(upValue / (800 * (pObject.rect.height / 800)));
							if (!(pPicInfo.uvX * 800 * (pObject.rect.width / 800) >= -rightValue && pPicInfo.uvX * 800 * (pObject.rect.width / 800) <= leftValue))
							{
								Debug.Log("error ");
								pPicInfo.uvX = (float)(leftValue / (800 * (pObject.rect.width / 800)));
							}
						}
						else if (min_x * pPicInfo.scale * (pObject.rect.width / 800) < pObject.spriteRect.width && min_y * pPicInfo.scale * (pObject.rect.height / 800) >= pObject.spriteRect.height)
						{
							if (!(pPicInfo.uvY * 800 * (pObject.rect.height / 800) >= -downValue && pPicInfo.uvY * 800 * (pObject.rect.height / 800) <= upValue))
								pPicInfo.uvY = (float)(upValue / (800 * (pObject.rect.height / 800)));
							if (!(pPicInfo.uvX * 800 * (pObject.rect.width / 800) <= -rightValue && pPicInfo.uvX * 800 * (pObject.rect.width / 800) >= leftValue))
								pPicInfo.uvX = (float)(leftValue / (800 * (pObject.rect.width / 800)));
						}
						else
						{
							if (!(pPicInfo.uvY * 800 * (pObject.rect.height / 800) <= -downValue && pPicInfo.uvY * 800 * (pObject.rect.height / 800) >= upValue))
								pPicInfo.uvY = (float)(upValue / (800 * (pObject.rect.height / 800)));
							if (!(pPicInfo.uvX * 800 * (pObject.rect.width / 800) <= -rightValue && pPicInfo.uvX * 800 * (pObject.rect.width / 800) >= leftValue))
								pPicInfo.uvX = (float)(leftValue / (800 * (pObject.rect.width / 800)));
						}
				}
			}
		}
		// The minimum scale is checked after any snapping, so offsets may be adjusted even when
		// the zoom is refused.
		if (!(scale >= 0.15f))
			allow = false;
		
		if (! allow)
			return false;
		return true;
	}
	
	//控制移动范围
	public virtual bool  limitCtl (ProductPic pObject, Texture2D tex, double posX, double posY, bool isJustLimit)
	{
		// Checks a pan and, unless isJustLimit is set, applies it. posX and posY are added in
		// sprite units and each axis is converted back to UV by dividing by 800 × (size / 800),
		// which is the rect's width or height. A 16-unit move on a 520-wide rect adds about 0.031
		// to uvX. Each axis is tested and applied on its own, so a move can update X while Y is
		// refused. It returns true only when both axes pass.
		if (CreateLayerPic.isLoading)
			return false;
		
		bool isXInRange = false;
		bool isYInRange = false;

		
		double downValue = 0;
		double upValue = 0;
		double leftValue = 0;
		double rightValue = 0;
		double min_x = tex.width;
		double min_y = tex.height;
		PicInfo pPicInfo = null;
		// Shoes in multi-picture mode test their first picture with a single range and no size
		// cases. A disabled object, or an empty or missing picture, leaves both axes out of range,
		// so the call returns false.
		if (Model2DAssets.product.Category.Equals(CategoryType.SHOE) && Model2DAssets.isMorePic)
		{
			if (pObject.chartletTexArr.Count > 0 && !pObject.getDisabled().Equals("disabled"))
			{
				pPicInfo = pObject.chartletTexArr[0] as PicInfo;
				if (pPicInfo.isEmpty != true)
				{
					min_x = pPicInfo.pic.width;
					min_y = pPicInfo.pic.height;
					if (!pPicInfo.limitScale.Equals(0))
					{
						min_x *= pPicInfo.limitScale;
						min_y *= pPicInfo.limitScale;
					}
				//修改图片为左上角为限制
					leftValue = pObject.clipRectX * (pObject.rect.width / 520) * 1;
					rightValue = min_x * pPicInfo.scale * (pObject.rect.width / 800) - (pObject.clipRectX * 1 + pObject.clipRectWidth * 1) * (pObject.rect.width / 520);
					downValue = (min_y * pPicInfo.scale * (pObject.rect.height / 800) - ((pObject.rect.height * (520 / pObject.rect.height)) - pObject.clipRectY) * (pObject.rect.height / 520)) * 1;
					upValue = ((pObject.rect.height * (520 / pObject.rect.height)) - (pObject.clipRectY + pObject.clipRectHeight)) * (pObject.rect.height / 520) * 1;
			
					// The test adds the proposed move to the current offset and checks it against
					// the bounds computed just above.
					if (pPicInfo.uvY * 800 * (pObject.rect.height / 800) + posY >= -downValue && pPicInfo.uvY * 800 * (pObject.rect.height / 800) + posY <= upValue)
					{
						if (!isJustLimit)
							pPicInfo.uvY = (float)(pPicInfo.uvY + posY / (800 * (pObject.rect.height / 800)));
						// isYInRange counts the Y axis as in range even when isJustLimit leaves uvY
						// unchanged.
						isYInRange = true;
					}
					if (pPicInfo.uvX * 800 * (pObject.rect.width / 800) + posX >= -rightValue && pPicInfo.uvX * 800 * (pObject.rect.width / 800) + posX <= leftValue)
					{
						if (!isJustLimit)
							pPicInfo.uvX = (float)(pPicInfo.uvX + posX / (800 * (pObject.rect.width / 800)));
						isXInRange = true;
					}
				}
			}
		}
		else
		if (Model2DAssets.product.Category.Equals(CategoryType.JEANS))
		{
			// Jeans test the picture at the object's current picture index, using the same four
			// size cases as limitCtlScale.
			if (pObject.chartletTexArr.Count > 0 && !pObject.getDisabled().Equals("disabled"))
			{
				pPicInfo = pObject.chartletTexArr[pObject.layerIndex] as PicInfo;
				if (pPicInfo.isEmpty != true)
				{
					min_x = pPicInfo.pic.width;
					min_y = pPicInfo.pic.height;
					if (!pPicInfo.limitScale.Equals(0))
					{
						min_x *= pPicInfo.limitScale;
						min_y *= pPicInfo.limitScale;
					}
					leftValue = pObject.clipRectX * (pObject.rect.width / 520) * 1;
					rightValue = min_x * pPicInfo.scale * (pObject.rect.width / 800) - (pObject.clipRectX * 1 + pObject.clipRectWidth * 1) * (pObject.rect.width / 520);
					downValue = (min_y * pPicInfo.scale * (pObject.rect.height / 800) - ((pObject.rect.height * (520 / pObject.rect.height)) - pObject.clipRectY) * (pObject.rect.height / 520)) * 1;
					upValue = ((pObject.rect.height * (520 / pObject.rect.height)) - (pObject.clipRectY + pObject.clipRectHeight)) * (pObject.rect.height / 520) * 1;
			
						// Each of the four branches applies the same move formula. They differ
						// only in which way round each axis test is written.
						if (min_x * pPicInfo.scale * (pObject.rect.width / 800) >= pObject.spriteRect.width && min_y * pPicInfo.scale * (pObject.rect.height / 800) >= pObject.spriteRect.height)
					{
							if (pPicInfo.uvY * 800 * (pObject.rect.height / 800) + posY >= -downValue && pPicInfo.uvY * 800 * (pObject.rect.height / 800) + posY <= upValue)
							{
								if (!isJustLimit)
									pPicInfo.uvY = (float)(pPicInfo.uvY + posY / (800 * (pObject.rect.height / 800)));
								isYInRange = true;
							}
							if (pPicInfo.uvX * 800 * (pObject.rect.width / 800) + posX >= -rightValue && pPicInfo.uvX * 800 * (pObject.rect.width / 800) + posX <= leftValue)
							{
								if (!isJustLimit)
									pPicInfo.uvX = (float)(pPicInfo.uvX + posX / (800 * (pObject.rect.width / 800)));
								isXInRange = true;
							}
					}
						else if (min_x * pPicInfo.scale * (pObject.rect.width / 800) >= pObject.spriteRect.width && min_y * pPicInfo.scale * (pObject.rect.height / 800) < pObject.spriteRect.height)
						{
							// Where the scaled image is shorter than the sprite, the Y test
							// requires the new offset to be at most -downValue and at least
							// upValue.
							if (pPicInfo.uvY * 800 * (pObject.rect.height / 800) + posY <= -downValue && pPicInfo.uvY * 800 * (pObject.rect.height / 800) + posY >= upValue)
							{
								if (!isJustLimit)
									pPicInfo.uvY = (float)(pPicInfo.uvY + posY / (800 * (pObject.rect.height / 800)));
								isYInRange = true;
							}
							if (pPicInfo.uvX * 800 * (pObject.rect.width / 800) + posX >= -rightValue && pPicInfo.uvX * 800 * (pObject.rect.width / 800) + posX <= leftValue)
							{
								if (!isJustLimit)
									pPicInfo.uvX = (float)(pPicInfo.uvX + posX / (800 * (pObject.rect.width / 800)));
								isXInRange = true;
							}
						}
						else if (min_x * pPicInfo.scale * (pObject.rect.width / 800) < pObject.spriteRect.width && min_y * pPicInfo.scale * (pObject.rect.height / 800) >= pObject.spriteRect.height)
						{
							if (pPicInfo.uvY * 800 * (pObject.rect.height / 800) + posY >= -downValue && pPicInfo.uvY * 800 * (pObject.rect.height / 800) + posY <= upValue)
							{
								if (!isJustLimit)
									pPicInfo.uvY = (float)(pPicInfo.uvY + posY / (800 * (pObject.rect.height / 800)));
								isYInRange = true;
							}
							if (pPicInfo.uvX * 800 * (pObject.rect.width / 800) + posX <= -rightValue && pPicInfo.uvX * 800 * (pObject.rect.width / 800) + posX >= leftValue)
							{
								if (!isJustLimit)
									pPicInfo.uvX = (float)(pPicInfo.uvX + posX / (800 * (pObject.rect.width / 800)));
								isXInRange = true;
							}
						}
						else
						{
							if (pPicInfo.uvY * 800 * (pObject.rect.height / 800) + posY <= -downValue && pPicInfo.uvY * 800 * (pObject.rect.height / 800) + posY >= upValue)
							{
								if (!isJustLimit)
									pPicInfo.uvY = (float)(pPicInfo.uvY + posY / (800 * (pObject.rect.height / 800)));
								isYInRange = true;
							}
							if (pPicInfo.uvX * 800 * (pObject.rect.width / 800) + posX <= -rightValue && pPicInfo.uvX * 800 * (pObject.rect.width / 800) + posX >= leftValue)
							{
								if (!isJustLimit)
									pPicInfo.uvX = (float)(pPicInfo.uvX + posX / (800 * (pObject.rect.width / 800)));
								isXInRange = true;
							}
						}
				}
			}
		}
		else
		if (Model2DAssets.product.Category.Equals(CategoryType.PILLOW) || Model2DAssets.product.Category.Equals(CategoryType.PHONE_SHELL)
		 || Model2DAssets.product.Category.Equals(CategoryType.SWEATER) || Model2DAssets.product.Category.Equals(CategoryType.SHIRT))
		{
			// These four categories move the object's own uvX and uvY and its own scale and
			// limitScale, with the four size cases.
			if (!pObject.getDisabled().Equals("disabled"))
			{
				if (!pObject.limitScale.Equals(0))
				{
					min_x *= pObject.limitScale;
					min_y *= pObject.limitScale;
				}
				//修改图片为左上角为限制
				leftValue = pObject.clipRectX * (pObject.rect.width / 520) * 1;
				// The texture size comes from the tex argument, multiplied by limitScale when that
				// is non-zero.
				rightValue = min_x * pObject.scale * (pObject.rect.width / 800) - (pObject.clipRectX * 1 + pObject.clipRectWidth * 1) * (pObject.rect.width / 520);
				downValue = (min_y * pObject.scale * (pObject.rect.height / 800) - ((pObject.rect.height * (520 / pObject.rect.height)) - pObject.clipRectY) * (pObject.rect.height / 520)) * 1;
				upValue = ((pObject.rect.height * (520 / pObject.rect.height)) - (pObject.clipRectY + pObject.clipRectHeight)) * (pObject.rect.height / 520) * 1;
				if (min_x * pObject.scale * (pObject.rect.width / 800) >= pObject.spriteRect.width && min_y * pObject.scale * (pObject.rect.height / 800) >= pObject.spriteRect.height)
				{
					if (pObject.uvY * 800 * (pObject.rect.height / 800) + posY >= -downValue && pObject.uvY * 800 * (pObject.rect.height / 800) + posY <= upValue)
					{
						if (!isJustLimit)
							pObject.uvY = pObject.uvY + posY / (800 * (pObject.rect.height / 800));
						isYInRange = true;
					}
					if (pObject.uvX * 800 * (pObject.rect.width / 800) + posX >= -rightValue && pObject.uvX * 800 * (pObject.rect.width / 800) + posX <= leftValue)
					{
						if (!isJustLimit)
							pObject.uvX = pObject.uvX + posX / (800 * (pObject.rect.width / 800));
						isXInRange = true;
					}
				}
				else if (min_x * pObject.scale * (pObject.rect.width / 800) >= pObject.spriteRect.width && min_y * pObject.scale * (pObject.rect.height / 800) < pObject.spriteRect.height)
				{
					if (pObject.uvY * 800 * (pObject.rect.height / 800) + posY <= -downValue && pObject.uvY * 800 * (pObject.rect.height / 800) + posY >= upValue)
					{
						if (!isJustLimit)
							pObject.uvY = pObject.uvY + posY / (800 * (pObject.rect.height / 800));
						isYInRange = true;
					}
					if (pObject.uvX * 800 * (pObject.rect.width / 800) + posX >= -rightValue && pObject.uvX * 800 * (pObject.rect.width / 800) + posX <= leftValue)
					{
						if (!isJustLimit)
							pObject.uvX = pObject.uvX + posX / (800 * (pObject.rect.width / 800));
						isXInRange = true;
					}
				}
				else if (min_x * pObject.scale * (pObject.rect.width / 800) < pObject.spriteRect.width && min_y * pObject.scale * (pObject.rect.height / 800) >= pObject.spriteRect.height)
				{
					if (pObject.uvY * 800 * (pObject.rect.height / 800) + posY >= -downValue && pObject.uvY * 800 * (pObject.rect.height / 800) + posY <= upValue)
					{
						if (!isJustLimit)
							pObject.uvY = pObject.uvY + posY / (800 * (pObject.rect.height / 800));
						isYInRange = true;
					}
					if (pObject.uvX * 800 * (pObject.rect.width / 800) + posX <= -rightValue && pObject.uvX * 800 * (pObject.rect.width / 800) + posX >= leftValue)
					{
						if (!isJustLimit)
							pObject.uvX = pObject.uvX + posX / (800 * (pObject.rect.width / 800));
						isXInRange = true;
					}
				}
				else
				{
					if (pObject.uvY * 800 * (pObject.rect.height / 800) + posY <= -downValue && pObject.uvY * 800 * (pObject.rect.height / 800) + posY >= upValue)
					{
						if (!isJustLimit)
							pObject.uvY = pObject.uvY + posY / (800 * (pObject.rect.height / 800));
						isYInRange = true;
					}
					if (pObject.uvX * 800 * (pObject.rect.width / 800) + posX <= -rightValue && pObject.uvX * 800 * (pObject.rect.width / 800) + posX >= leftValue)
					{
						if (!isJustLimit)
							pObject.uvX = pObject.uvX + posX / (800 * (pObject.rect.width / 800));
						isXInRange = true;
					}
				}
			}
			 
		}
		else
		{
			// Any other category, including shoes in single-picture mode, uses one plain range
			// check on the object's own offsets.
			if (!pObject.getDisabled().Equals("disabled"))
			{
				if (!pObject.limitScale.Equals(0))
				{
					min_x *= pObject.limitScale;
					min_y *= pObject.limitScale;
				}
				//修改图片为左上角为限制
				leftValue = pObject.clipRectX * (pObject.rect.width / 520) * 1;
				rightValue = min_x * pObject.scale * (pObject.rect.width / 800) - (pObject.clipRectX * 1 + pObject.clipRectWidth * 1) * (pObject.rect.width / 520);
				downValue = (min_y * pObject.scale * (pObject.rect.height / 800) - ((pObject.rect.height * (520 / pObject.rect.height)) - pObject.clipRectY) * (pObject.rect.height / 520)) * 1;
				upValue = ((pObject.rect.height * (520 / pObject.rect.height)) - (pObject.clipRectY + pObject.clipRectHeight)) * (pObject.rect.height / 520) * 1;
				// Passing zero offsets with isJustLimit set turns this into a pure bounds check.
				// Update uses it that way after a zoom step.
				if (pObject.uvY * 800 * (pObject.rect.height / 800) + posY >= -downValue && pObject.uvY * 800 * (pObject.rect.height / 800) + posY <= upValue)
				{
					if (!isJustLimit)
						pObject.uvY = pObject.uvY + posY / (800 * (pObject.rect.height / 800));
					isYInRange = true;
				}
				if (pObject.uvX * 800 * (pObject.rect.width / 800) + posX >= -rightValue && pObject.uvX * 800 * (pObject.rect.width / 800) + posX <= leftValue)
				{
					if (!isJustLimit)
						pObject.uvX = pObject.uvX + posX / (800 * (pObject.rect.width / 800));
					isXInRange = true;
				}
			}
			
		}
		
		// Both axes must be in range for the move or zoom to count as allowed.
		if (!(isXInRange && isYInRange))
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Resets every type "3" object in every layer to scale 1 and its default UV. Picture entries
	/// in an object's own list keep their values.
	/// </summary>
	public virtual void  setAllUVScaleDefault ()
	{
		ArrayList layerList = Model2DAssets.product.getLayerList();
		for (int i = 0; i < layerList.Count; i ++)
		{
			ProductLayer layer = layerList[i] as ProductLayer;
			ArrayList objectList = layer.getObjectList();
			for (int j = 0; j < objectList.Count; j ++)
			{
				ProductPic ppic = objectList[j] as ProductPic;
				if (ppic.getType().Equals("3") == true)
				{
					ppic.scale = 1;
					Model2DAssets.setDefaultUV(ppic);
				}
			}
		}
	}
	
	/// <summary>
	/// Single-object form of setAllUVScaleDefault.
	/// </summary>
	public virtual void  setUVScaleDefault (ProductPic pObject)
	{
		pObject.scale = 1;
		Model2DAssets.setDefaultUV(pObject);
	}
	
	/// <summary>
	/// Linear search of the pure-color list built by bulidPureColor, so that list must exist before
	/// any lookup.
	/// </summary>
	public virtual Color getColor (string colorId)
	{
		for (int i = 0; i < Model2DAssets.purcColorList.Count; i ++)
		{
			PureColor pc = Model2DAssets.purcColorList[i] as PureColor;
			if (pc.getId().Equals(colorId))
				return pc.getVal();
		}
		// White (1,1,1,1) is returned when no color matches, including a null or empty id.
		return new Color(1, 1, 1, 1);
	}
	
	//设置成为纯色
	public virtual void  setPureColor (string setId, string colorId)
	{
		// Recolors the type "1" objects of one set in every layer. The new color reaches the
		// screen only when Update next writes mixColor. Any exception is logged and clears the
		// loading flags.
		Debug.Log("设置为纯色");
		try
		{
			ArrayList layerList = Model2DAssets.product.getLayerList();
			
			for (int i = 0; i < layerList.Count; i ++)
			{
				ProductLayer layer = layerList[i] as ProductLayer;
				ArrayList objectList = layer.getObjectList();
				for (int j = 0; j < objectList.Count; j ++)
				{
					ProductPic ppic = objectList[j] as ProductPic;
					// Only type "1" objects change here; setSprite also covers type "4".
					if (ppic.getType().Equals("1") && ppic.getSetId().Equals(setId))
					{
						ppic.setColorId(colorId);
						ppic.color = getColor(colorId);
					}
				}
			}
		}
		catch (Exception exc)
		{
			Debug.Log(exc);
			isLoading = false;
			CameraMove.isLoading = false;
			CreateLayerPic.isLoading = false;
		}
	}

	//设置成为图片
	public virtual void  setSprite (string setId, string materialId, string colorId)
    {
    	// Assigns material and color to the type "1" and "4" objects of a set in every layer. Type
    	// "4" objects that have a model also get their sprite reloaded at the current size right
    	// away.
    	ArrayList layerList = Model2DAssets.product.getLayerList();
			
		for (int i = 0; i < layerList.Count; i++)
		{
			ProductLayer layer = layerList[i] as ProductLayer;
			ArrayList objectList = layer.getObjectList();
			for (int j = 0; j < objectList.Count; j++)
			{
				ProductPic ppic = objectList[j] as ProductPic;
				if (ppic.getType().Equals("1") || ppic.getType().Equals("4"))//4号图片涂鸦
				{
					if (ppic.getSetId().Equals(setId))
					{
						ppic.setColorId(colorId);
						ppic.setMaterialId(materialId);
						ppic.color = getColor(colorId);
						// For type "4", the material's type decides the shader's "parm": 0 for
						// "changeImg" and 1 for everything else. sharedMaterial is the material
						// asset itself, so every renderer using it sees the change.
						if (ppic.getModel() != null && ppic.getType().Equals("4"))
						{
							string actionType = Model2DAssets.getValnorixMaterialActionTypeById(ppic.getMaterialId());
							string type = Model2DAssets.getValnorixMaterialTypeById(ppic.getMaterialId());
							GameObject model = ppic.getModel();
							// The old sprite is detached and unused assets unloaded before the
							// replacement is assigned.
							if (!type.Equals("changeImg"))
							{
								model.renderer.sharedMaterial.SetFloat ("parm", 1);
								 SpriteRenderer renderer = model.renderer as SpriteRenderer;
								if (renderer.sprite != null)
								{
								    renderer.sprite = null;
									Resources.UnloadUnusedAssets();
								}
								renderer.sprite = Model2DAssets.getSpriteByAssets(ppic, Model2DAssets.sizeStr);
							}
							else
							if (type.Equals("changeImg"))
							{
								model.renderer.sharedMaterial.SetFloat ("parm", 0);
								Debug.Log("替换sprite");
								 SpriteRenderer renderer = model.renderer as SpriteRenderer;
								if (renderer.sprite != null)
								{
									renderer.sprite = null;
									Resources.UnloadUnusedAssets();
								}
								renderer.sprite = Model2DAssets.getSpriteByAssets(ppic, Model2DAssets.sizeStr);
							}
						}
					}
				}
			}
		}
    }
	
	
	//根据setID获取layerId
	public virtual string getLayerIdBySetId (string setId)
	{
		// Returns the layer id of the first color set whose id matches. It returns null when the
		// list is missing or nothing matches.
		if (Model2DAssets.colorSetList != null)
		{
			for (int i = 0; i < Model2DAssets.colorSetList.Count; i ++)
			{
				ColorSet colorSet = Model2DAssets.colorSetList[i] as ColorSet;
				if (colorSet != null && colorSet.getId() != null)
				{
					if (colorSet.getId().Equals(setId))
					{
						return colorSet.getLayerID();
					}
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Jumps to the layer that a color set belongs to, and raises isChangeLayer so Update rebuilds
	/// on its next frame. An unknown or empty layer id leaves everything as it is.
	/// </summary>
	public virtual void  changeLayer (string setId)
	{
		string layerId = getLayerIdBySetId(setId);
		if (layerId != null && !layerId.Equals(string.Empty))
		{
			Model2DAssets.layerIndex = Model2DAssets.findLayerIndexBylayerId(layerId);
			isChangeLayer = true;
		}
	}
	

	/// <summary>
	/// Sets signature text, font, color and material on every text object at the given position, in
	/// all layers. Nothing changes while CreateLayerPic is busy. The new text is drawn later, when
	/// Update sees that it differs from the stored old values.
	/// </summary>
	public virtual void  signWork (string position, string signValue, string fontStyle, string colorId, string fontStyleId)
	{
		Debug.Log("签名传递的数据 position=" + position + " signValue=" + signValue + " fontStyle=" + fontStyle + " colorId=" + colorId + " fontStyleId=" + fontStyleId);
		// Any signature change marks the design unsaved.
		if (!CreateLayerPic.isLoading)
		{
			Model2DAssets.isSave = false;
			if (fontStyle == null)
				fontStyle = "OCRAEXT";
			// The font is chosen from fontStyleId alone, and any unknown id falls back to the
			// first font. So the fontStyle argument only matters through the null check above,
			// which this chain then overrides.
			if (fontStyleId.Equals("F001"))
				fontStyle = "OCRAEXT";
			else if (fontStyleId.Equals("F002"))
				fontStyle = "HARLOWSI";
			else if (fontStyleId.Equals("F003"))
				fontStyle = "Segoe Script";
			else if (fontStyleId.Equals("F004"))
				fontStyle =  "MTCORSVA";
			else if (fontStyleId.Equals("H001"))
				fontStyle =  "HARLOWSI";
			else
				fontStyle = "OCRAEXT";
			ArrayList layerList = Model2DAssets.product.getLayerList();
			for (int i = 0; i < layerList.Count; i ++)
			{
				ProductLayer layer = layerList[i] as ProductLayer;
				ArrayList objectList = layer.getObjectList();
				for (int j = 0; j < objectList.Count; j ++)
				{
					ProductPic ppic = objectList[j] as ProductPic;
					// Every text object whose position matches is updated, so two objects sharing
					// a position get the same signature.
					if (ppic.getType().Equals("2") && ppic.getPosition().Equals(position))
					{
						ppic.setSign(signValue);
						ppic.signFontStyle = fontStyle;
						ppic.signColor = getColor(colorId);
						ppic.signColorId = colorId;
						ppic.setMaterialId(fontStyleId);
					}
				}
			}
		}
	}
  	
	/// <summary>
	/// Forwards the URL and file name to TypeCtl with an empty picture id; the picid argument is
	/// not used.
	/// </summary>
	public virtual void  test(string picid,string url,string name)
	{
        _typeCtl.setTexture2DPic(string.Empty, url, name);
	}
	
	/// <summary>
	/// Per-frame work on the shown layer's objects. Type "0" sets "parm"; types "1" and "4" set
	/// "mixColor"; type "2" rebuilds text when needed; type "3" handles drag, pinch and wheel and
	/// writes its decal parameters. Any exception is logged and clears the loading flags; the next
	/// frame runs again from the same state.
	/// </summary>
	public virtual void  Update ()
	{
		try
		{
			// Nothing runs before a product is built, while loading, or after a failed load.
			if (!isLoading && Model2DAssets.is2DModel && !isError)
			{
				// Size and layer changes both need a full setModel. The flags are cleared only
				// after it returns, so an exception inside leaves them set and the rebuild is
				// tried again on the next frame.
				if (isChangeSize || isChangeLayer)
				{
					setModel();
					isChangeSize = false;
					isChangeLayer = false;
				}
				
				// Steps 1, 2 and 3 each apply one fixed test picture. Step 3 resets the counter,
				// so the fourth request applies the first picture again.
				if (isChangePic)
				{
					picConut ++;
					if (picConut == 1)
			            test("1", "http://images.example/1/20130502/d51ee0d5-6cd6-4d24-b788-c47b0d9f9ed3.jpg", "d51ee0d5-6cd6-4d24-b788-c47b0d9f9ed3.jpg");
			        if (picConut == 2)
			            test("2", "http://images.example/1/20140109/e8c27813-9032-4942-9971-97ed81a0545f.png", "e8c27813-9032-4942-9971-97ed81a0545f.png");
			        if (picConut == 3)
			        {
			            test("3", "http://images.example/1/20160229/988e5358-e9b5-4601-8c63-74f4d8a5b8e9.jpg", "988e5358-e9b5-4601-8c63-74f4d8a5b8e9.jpg");
			            picConut = 0;
			        }

					isChangePic = false;
				}
				
				// Only the current layer's objects are animated. Other layers have no models,
				// because setModel destroyed them.
				ArrayList layerList = Model2DAssets.product.getLayerList();
				ProductLayer layer = layerList[Model2DAssets.layerIndex] as ProductLayer;
				ArrayList objectList = layer.getObjectList();
				for (int j = 0; j < objectList.Count; j ++)
				{
					ProductPic ppic = objectList[j] as ProductPic;
					
					if (ppic.getType().Equals("0"))
					{
						GameObject model = ppic.getModel();
						if (model != null)
						{
							// The set-id test is always followed by the type "0" test below, which
							// runs for every object here. So the final "parm" is 1 exactly when
							// the object's color id is empty, and 0 otherwise.
							if (ppic.getSetId().Equals("SXD") || ppic.getSetId().Equals("SSD") || ppic.getSetId().Equals("SLB") || ppic.getSetId().Equals("SDM") || ppic.getSetId().Equals("SGB"))
							{
								model.renderer.sharedMaterial.SetFloat ("parm", 1);
							}
							else
							{
								model.renderer.sharedMaterial.SetFloat ("parm", 0);
							}
							if (ppic.getType().Equals("0"))
							{
								if (ppic.getColorId().Equals(string.Empty))
									model.renderer.sharedMaterial.SetFloat ("parm", 1);
								else
									model.renderer.sharedMaterial.SetFloat ("parm", 0);
							}
						}
							
					}
					
					if (ppic.getType().Equals("1"))
					{
						GameObject model = ppic.getModel();
						if (model != null)
							model.renderer.sharedMaterial.SetColor ("mixColor", ppic.color);
					}
					// The material type is looked up every frame even when the object has no
					// model.
					if (ppic.getType().Equals("4"))
					{
						GameObject model = ppic.getModel();
						string type = Model2DAssets.getValnorixMaterialTypeById(ppic.getMaterialId());
						if (model != null)
						{
							if (!type.Equals("changeImg"))
								model.renderer.sharedMaterial.SetFloat ("parm", 1);
							else
							if (type.Equals("changeImg"))
								model.renderer.sharedMaterial.SetFloat ("parm", 0);
						}
						if (model != null)
							model.renderer.sharedMaterial.SetColor ("mixColor", ppic.color);
					}
					if (ppic.getType().Equals("2"))
					{
						// Text is rebuilt only when the sign, font or color differs from the last
						// values built. Storing the new values afterwards prevents a rebuild every
						// frame.
						if (!ppic.getOldSign().Equals(ppic.getSign()) || !ppic.oldSignFontStyle.Equals(ppic.signFontStyle) || ppic.oldSignColor != ppic.signColor)
						{
							Debug.Log("进行签名");
							SpriteText.buildSpriteText(ppic.signPosX, ppic.signPosY, ppic.getSignScale(), ppic, new Vector2(0, 0));
							ppic.setOldSign(ppic.getSign());
							ppic.oldSignFontStyle = ppic.signFontStyle;
							ppic.oldSignColor = ppic.signColor;
						}
					}
					
					// Type "3" objects carry a decal texture that the user can drag and zoom.
					if (ppic.getType().Equals("3"))
					{
						GameObject model = ppic.getModel();
						// The texture source depends on the mode: a shoe's own first picture in
						// multi-picture mode, the jeans picture at the current picture index, or
						// otherwise the shared texture list at the object's index when that index
						// is in range.
						int chartletTexIndex = Model2DAssets.getChartletTexIndex(ppic);
						Texture2D texs = null;
						double xValue = 0;
						double yValue = 0;
						double imgWidth = 0;
						double imgHeight = 0;
						PicInfo pPicInfo = null;
						if (Model2DAssets.product.Category.Equals(CategoryType.SHOE) && Model2DAssets.isMorePic)
						{
							if (ppic.chartletTexArr.Count > 0)
							{
								pPicInfo = ppic.chartletTexArr[0] as PicInfo;
								if (pPicInfo.isEmpty != true)
								texs = pPicInfo.pic;
							}
						}
						else
						if (Model2DAssets.product.Category.Equals(CategoryType.JEANS))
						{
							if (ppic.chartletTexArr.Count > 0)
							{
								pPicInfo = ppic.chartletTexArr[ppic.layerIndex] as PicInfo;
								if (pPicInfo.isEmpty != true)
								texs = pPicInfo.pic;
							}
						}
						else
						{
							if (Model2DAssets.chartletTexArr.Count > 0 && chartletTexIndex < Model2DAssets.chartletTexArr.Count)
								texs = Model2DAssets.chartletTexArr[chartletTexIndex] as Texture2D;
						}
						
						// "parm" starts at 0 each frame. For jeans it becomes the picture count,
						// and for other categories it is raised to 1 further down when a texture
						// is present.
						if (model != null)
						{	
							model.renderer.sharedMaterial.SetFloat ("parm", 0);
							if (Model2DAssets.product.Category.Equals(CategoryType.JEANS))
								model.renderer.sharedMaterial.SetFloat ("parm", Model2DAssets.getPicCount(ppic));
						}
						
						if (model != null && texs != null)
						{
							
							// Input acts only while the primary mouse button or a touch is held.
							// On Android and iPhone one moving finger pans and two fingers pinch;
							// elsewhere the mouse axes pan.
							if (Input.GetMouseButton(0))
							{

								if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
								{
									// A single finger pans using the mouse axis values, scaled the
									// same way as mouse dragging.
									if (Input.touchCount == 1)
									{
										//单个触摸
										if (Input.GetTouch(0).phase == TouchPhase.Moved)
											limitCtl(ppic, texs, Input.GetAxis("Mouse X") * xSpeed * 0.2f, Input.GetAxis("Mouse Y") * ySpeed * 0.2f, false);
									}
									else
									if (Input.touchCount > 1)
									{
										//判断两指是否Moved
										if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
										{
											// A pinch counts once either finger has moved, and the
											// pair is compared with the positions saved from the
											// last pinch frame.
											Vector2 temp1 = Input.GetTouch(0).position;
											Vector2 temp2 = Input.GetTouch(1).position;

											// Zooms one 0.005 step around the image center.
											// Growing the scale widens the image by texture ×
											// 0.005, so the offset moves back by half of that on
											// the 800 scale. An 800-pixel-wide texture at scale 1
											// gives imgWidth (804 - 800) / 2 = 2, and uvX drops by
											// 0.0025. If the check fails, the saved offsets and
											// the scale are put back.
											if (isEnlarge(oldPosition1, oldPosition2, temp1, temp2))
											{
												if (Model2DAssets.product.Category.Equals(CategoryType.SHOE) && Model2DAssets.isMorePic)
												{
													if (ppic.chartletTexArr.Count > 0)
													{
														pPicInfo = ppic.chartletTexArr[0] as PicInfo;
														if (pPicInfo.isEmpty != true)
														{
															xValue = pPicInfo.uvX;
															yValue = pPicInfo.uvY;
															if (!pPicInfo.limitScale.Equals(0))
															{
																// When limitScale is non-zero, the texture size is
																// multiplied by it before the step is measured, so
																// the recentring matches the size the bounds use.
																imgWidth = (texs.width * pPicInfo.limitScale * (pPicInfo.scale + 0.005f) - texs.width * pPicInfo.limitScale * pPicInfo.scale) / 2;
																imgHeight = (texs.height * pPicInfo.limitScale * (pPicInfo.scale + 0.005f) - texs.height * pPicInfo.limitScale * pPicInfo.scale) / 2;
															}
															else
															{
																imgWidth = (texs.width * (pPicInfo.scale + 0.005f) - texs.width * pPicInfo.scale) / 2;
																imgHeight = (texs.height * (pPicInfo.scale + 0.005f) - texs.height * pPicInfo.scale) / 2;
															}
															pPicInfo.uvX = (float)(pPicInfo.uvX - imgWidth / 800);
															pPicInfo.uvY = (float)(pPicInfo.uvY - imgHeight / 800);
															pPicInfo.scale = pPicInfo.scale + 0.005f;
															if (!limitCtl(ppic, texs, 0, 0, true))
															{
																pPicInfo.scale = pPicInfo.scale - 0.005f;
																pPicInfo.uvX = (float)xValue;
																pPicInfo.uvY = (float)yValue;
															}
														}
													}
													
												}
												else
												if (!Model2DAssets.product.Category.Equals(CategoryType.JEANS))
												{
													// Outside shoe multi-picture mode and jeans, the
													// object's own offsets and scale are changed.
													xValue = ppic.uvX;
													yValue = ppic.uvY;
													if (!ppic.limitScale.Equals(0))
													{
														imgWidth = (texs.width * ppic.limitScale * (ppic.scale + 0.005f) - texs.width * ppic.limitScale * ppic.scale) / 2;
														imgHeight = (texs.height * ppic.limitScale * (ppic.scale + 0.005f) - texs.height * ppic.limitScale * ppic.scale) / 2;
													}
													else
													{
														imgWidth = (texs.width * (ppic.scale + 0.005f) - texs.width * ppic.scale) / 2;
														imgHeight = (texs.height * (ppic.scale + 0.005f) - texs.height * ppic.scale) / 2;
													}
													ppic.uvX = ppic.uvX - imgWidth / 800;
													ppic.uvY = ppic.uvY - imgHeight / 800;
													ppic.scale = ppic.scale + 0.005f;
													// These four categories check only the minimum scale
													// through limitCtlScale, which also snaps the
													// offsets. Other categories need limitCtl to accept
													// the new bounds with no move.
													if (Model2DAssets.product.Category.Equals(CategoryType.PILLOW) || Model2DAssets.product.Category.Equals(CategoryType.PHONE_SHELL) 
													 || Model2DAssets.product.Category.Equals(CategoryType.SWEATER) || Model2DAssets.product.Category.Equals(CategoryType.SHIRT))
													{
														if (!limitCtlScale(ppic, texs, ppic.scale))
														{
															ppic.scale = ppic.scale - 0.005f;
															ppic.uvX = xValue;
															ppic.uvY = yValue;
														}

													}
													else
													{
														if (!limitCtl(ppic, texs, 0, 0, true))
														{
															ppic.scale = ppic.scale - 0.005f;
															ppic.uvX = xValue;
															ppic.uvY = yValue;
														}
													}
												}
												else
												{
													// Jeans zoom the picture returned by getPicInfo and
													// check it with limitCtlScale. A null result skips
													// the step.
													pPicInfo = Model2DAssets.getPicInfo(ppic);
													if (pPicInfo != null)
													{
														xValue = pPicInfo.uvX;
														yValue = pPicInfo.uvY;
														if (!pPicInfo.limitScale.Equals(0))
														{
															imgWidth = (texs.width * pPicInfo.limitScale * (pPicInfo.scale + 0.005f) - texs.width * pPicInfo.limitScale * pPicInfo.scale) / 2;
															imgHeight = (texs.height * pPicInfo.limitScale * (pPicInfo.scale + 0.005f) - texs.height * pPicInfo.limitScale * pPicInfo.scale) / 2;
														}
														else
														{
															imgWidth = (texs.width * (pPicInfo.scale + 0.005f) - texs.width * pPicInfo.scale) / 2;
															imgHeight = (texs.height * (pPicInfo.scale + 0.005f) - texs.height * pPicInfo.scale) / 2;
														}
														pPicInfo.uvX = (float)(pPicInfo.uvX - imgWidth / 800);
														pPicInfo.uvY = (float)(pPicInfo.uvY - imgHeight / 800);
														pPicInfo.scale = pPicInfo.scale + 0.005f;
														if (!limitCtlScale(ppic, texs, pPicInfo.scale))
														{
															pPicInfo.scale = pPicInfo.scale - 0.005f;
															pPicInfo.uvX = (float)xValue;
															pPicInfo.uvY = (float)yValue;
														}
													}
												}
											}
											else
											{
												// Shrinking mirrors enlarging: the scale drops by
												// 0.005 and the offsets move forward by half the
												// lost size.
												if (Model2DAssets.product.Category.Equals(CategoryType.SHOE) && Model2DAssets.isMorePic)
												{
													if (ppic.chartletTexArr.Count > 0)
													{
														pPicInfo = ppic.chartletTexArr[0] as PicInfo;
														if (pPicInfo.isEmpty != true)
														{
															xValue = pPicInfo.uvX;
															yValue = pPicInfo.uvY;
															if (!pPicInfo.limitScale.Equals(0))
															{
																imgWidth = (texs.width * pPicInfo.limitScale * pPicInfo.scale - texs.width * pPicInfo.limitScale * (pPicInfo.scale - 0.005f)) / 2;
																imgHeight = (texs.height * pPicInfo.limitScale * pPicInfo.scale - texs.height * pPicInfo.limitScale * (pPicInfo.scale - 0.005f)) / 2;
															}
															else
															{
																imgWidth = (texs.width * pPicInfo.scale - texs.width * (pPicInfo.scale - 0.005f)) / 2;
																imgHeight = (texs.height * pPicInfo.scale - texs.height * (pPicInfo.scale - 0.005f)) / 2;
															}
															pPicInfo.uvX = (float)(pPicInfo.uvX + imgWidth / 800);
															pPicInfo.uvY = (float)(pPicInfo.uvY + imgHeight / 800);
															pPicInfo.scale = pPicInfo.scale - 0.005f;
															if (!limitCtl(ppic, texs, 0, 0, true))
															{
																pPicInfo.scale = pPicInfo.scale + 0.005f;
																pPicInfo.uvX = (float)xValue;
																pPicInfo.uvY = (float)yValue;
															}
														}
													}
													
												}
												else
												if (!Model2DAssets.product.Category.Equals(CategoryType.JEANS))
												{
													xValue = ppic.uvX;
													yValue = ppic.uvY;
													if (!ppic.limitScale.Equals(0))
													{
														imgWidth = (texs.width * ppic.limitScale * ppic.scale - texs.width * ppic.limitScale * (ppic.scale - 0.005f)) / 2;
														imgHeight = (texs.height * ppic.limitScale * ppic.scale - texs.height * ppic.limitScale * (ppic.scale - 0.005f)) / 2;
													}
													else
													{
														imgWidth = (texs.width * ppic.scale - texs.width * (ppic.scale - 0.005f)) / 2;
														imgHeight = (texs.height * ppic.scale - texs.height * (ppic.scale - 0.005f)) / 2;
													}
													ppic.uvX = ppic.uvX + imgWidth / 800;
													ppic.uvY = ppic.uvY + imgHeight / 800;
													ppic.scale = ppic.scale - 0.005f;
													if (Model2DAssets.product.Category.Equals(CategoryType.PILLOW) || Model2DAssets.product.Category.Equals(CategoryType.PHONE_SHELL) || Model2DAssets.product.Category.Equals(CategoryType.SWEATER) || Model2DAssets.product.Category.Equals(CategoryType.SHIRT))
													{
														if (!limitCtlScale(ppic, texs, ppic.scale))
														{
															ppic.scale = ppic.scale + 0.005f;
															ppic.uvX = xValue;
															ppic.uvY = yValue;
														}
													}
													else
													{
														if (!limitCtl(ppic, texs, 0, 0, true))
														{
															ppic.scale = ppic.scale + 0.005f;
															ppic.uvX = xValue;
															ppic.uvY = yValue;
														}
													}
												}
												else
												{
													pPicInfo = Model2DAssets.getPicInfo(ppic);
													if (pPicInfo != null)
													{
														xValue = pPicInfo.uvX;
														yValue = pPicInfo.uvY;
														if (!pPicInfo.limitScale.Equals(0))
														{
															imgWidth = (texs.width * pPicInfo.limitScale * pPicInfo.scale - texs.width * pPicInfo.limitScale * (pPicInfo.scale - 0.005f)) / 2;
															imgHeight = (texs.height * pPicInfo.limitScale * pPicInfo.scale - texs.height * pPicInfo.limitScale * (pPicInfo.scale - 0.005f)) / 2;
														}
														else
														{
															imgWidth = (texs.width * pPicInfo.scale - texs.width * (pPicInfo.scale - 0.005f)) / 2;
															imgHeight = (texs.height * pPicInfo.scale - texs.height * (pPicInfo.scale - 0.005f)) / 2;
														}
														pPicInfo.uvX = (float)(pPicInfo.uvX + imgWidth / 800);
														pPicInfo.uvY = (float)(pPicInfo.uvY + imgHeight / 800);
														pPicInfo.scale = pPicInfo.scale - 0.005f;
														if (!limitCtlScale(ppic, texs, pPicInfo.scale))
														{
															pPicInfo.scale = pPicInfo.scale + 0.005f;
															pPicInfo.uvX = (float)xValue;
															pPicInfo.uvY = (float)yValue;
														}
													}
												}
												
											}
											// The new finger positions are stored only on frames
											// when a finger moved, so the next comparison is
											// against the last moving frame.
											oldPosition1 = temp1;
											oldPosition2 = temp2;
										}
										
									}
								}
								else
								{
									limitCtl(ppic, texs, Input.GetAxis("Mouse X") * xSpeed * 0.2f, Input.GetAxis("Mouse Y") * ySpeed * 0.2f, false);
								}
								
							}
							
							// A downward wheel shrinks one step and an upward one enlarges, using
							// the same rules as the pinch. The wheel is read whether or not a
							// button is held, so a drag and a wheel zoom can both apply in one
							// frame.
							if (Input.GetAxis("Mouse ScrollWheel") < 0)
							{
								if (Model2DAssets.product.Category.Equals(CategoryType.SHOE) && Model2DAssets.isMorePic)
								{
									if (ppic.chartletTexArr.Count > 0)
									{
										pPicInfo = ppic.chartletTexArr[0] as PicInfo;
										if (pPicInfo.isEmpty != true)
										{
											xValue = pPicInfo.uvX;
											yValue = pPicInfo.uvY;
											if (!pPicInfo.limitScale.Equals(0))
											{
												imgWidth = (texs.width * pPicInfo.limitScale * pPicInfo.scale - texs.width * pPicInfo.limitScale * (pPicInfo.scale - 0.005f)) / 2;
												imgHeight = (texs.height * pPicInfo.limitScale * pPicInfo.scale - texs.height * pPicInfo.limitScale * (pPicInfo.scale - 0.005f)) / 2;
											}
											else
											{
												imgWidth = (texs.width * pPicInfo.scale - texs.width * (pPicInfo.scale - 0.005f)) / 2;
												imgHeight = (texs.height * pPicInfo.scale - texs.height * (pPicInfo.scale - 0.005f)) / 2;
											}
											pPicInfo.uvX = (float)(pPicInfo.uvX + imgWidth / 800);
											pPicInfo.uvY = (float)(pPicInfo.uvY + imgHeight / 800);
											pPicInfo.scale = pPicInfo.scale - 0.005f;
											if (!limitCtl(ppic, texs, 0, 0, true))
											{
												pPicInfo.scale = pPicInfo.scale + 0.005f;
												pPicInfo.uvX = (float)xValue;
												pPicInfo.uvY = (float)yValue;
											}
										}
									}
									
								}
								else
								if (!Model2DAssets.product.Category.Equals(CategoryType.JEANS))
								{
									xValue = ppic.uvX;
									yValue = ppic.uvY;
									if (!ppic.limitScale.Equals(0))
									{
										imgWidth = (texs.width * ppic.limitScale * ppic.scale - texs.width * ppic.limitScale * (ppic.scale - 0.005f)) / 2;
										imgHeight = (texs.height * ppic.limitScale * ppic.scale - texs.height * ppic.limitScale * (ppic.scale - 0.005f)) / 2;
									}
									else
									{
										imgWidth = (texs.width * ppic.scale - texs.width * (ppic.scale - 0.005f)) / 2;
										imgHeight = (texs.height * ppic.scale - texs.height * (ppic.scale - 0.005f)) / 2;
									}
									ppic.uvX = ppic.uvX + imgWidth / 800;
									ppic.uvY = ppic.uvY + imgHeight / 800;
									ppic.scale = ppic.scale - 0.005f;
									if (Model2DAssets.product.Category.Equals(CategoryType.PILLOW) || Model2DAssets.product.Category.Equals(CategoryType.PHONE_SHELL) 
									 || Model2DAssets.product.Category.Equals(CategoryType.SWEATER) || Model2DAssets.product.Category.Equals(CategoryType.SHIRT))
									{
										if (!limitCtlScale(ppic, texs, ppic.scale))
										{
											ppic.scale = ppic.scale + 0.005f;
											ppic.uvX = xValue;
											ppic.uvY = yValue;
										}
									}
									else
									{
										if (!limitCtl(ppic, texs, 0, 0, true))
										{
											ppic.scale = ppic.scale + 0.005f;
											ppic.uvX = xValue;
											ppic.uvY = yValue;
										}
									}
								}
								else
								{
									pPicInfo = Model2DAssets.getPicInfo(ppic);
									if (pPicInfo != null)
									{
										xValue = pPicInfo.uvX;
										yValue = pPicInfo.uvY;
										if (!pPicInfo.limitScale.Equals(0))
										{
											imgWidth = (texs.width * pPicInfo.limitScale * pPicInfo.scale - texs.width * pPicInfo.limitScale * (pPicInfo.scale - 0.005f)) / 2;
											imgHeight = (texs.height * pPicInfo.limitScale * pPicInfo.scale - texs.height * pPicInfo.limitScale * (pPicInfo.scale - 0.005f)) / 2;
										}
										else
										{
											imgWidth = (texs.width * pPicInfo.scale - texs.width * (pPicInfo.scale - 0.005f)) / 2;
											imgHeight = (texs.height * pPicInfo.scale - texs.height * (pPicInfo.scale - 0.005f)) / 2;
										}
										pPicInfo.uvX = (float)(pPicInfo.uvX + imgWidth / 800);
										pPicInfo.uvY = (float)(pPicInfo.uvY + imgHeight / 800);
										pPicInfo.scale = pPicInfo.scale - 0.005f;
										if (!limitCtlScale(ppic, texs, pPicInfo.scale))
										{
											pPicInfo.scale = pPicInfo.scale + 0.005f;
											pPicInfo.uvX = (float)xValue;
											pPicInfo.uvY = (float)yValue;
										}
									}
								}
								 
							}
							// Each wheel event changes the scale by one 0.005 step, whatever the
							// wheel's magnitude.
							if (Input.GetAxis("Mouse ScrollWheel") > 0)
							{
								if (Model2DAssets.product.Category.Equals(CategoryType.SHOE) && Model2DAssets.isMorePic)
								{
									if (ppic.chartletTexArr.Count > 0)
									{
										pPicInfo = ppic.chartletTexArr[0] as PicInfo;
										if (pPicInfo.isEmpty != true)
										{
											//设置原先值
											xValue = pPicInfo.uvX;
											yValue = pPicInfo.uvY;
											//计算事件中的新值与原先值之间的差值
											if (!pPicInfo.limitScale.Equals(0))
											{
												imgWidth = (texs.width * pPicInfo.limitScale * (pPicInfo.scale + 0.005f) - texs.width * pPicInfo.limitScale * pPicInfo.scale) / 2;
												imgHeight = (texs.height * pPicInfo.limitScale * (pPicInfo.scale + 0.005f) - texs.height * pPicInfo.limitScale * pPicInfo.scale) / 2;
											}
											else
											{
												imgWidth = (texs.width * (pPicInfo.scale + 0.005f) - texs.width * pPicInfo.scale) / 2;
												imgHeight = (texs.height * (pPicInfo.scale + 0.005f) - texs.height * pPicInfo.scale) / 2;
											}
											//将本来的坐标减去差值，以达到重中心
											pPicInfo.uvX = (float)(pPicInfo.uvX - imgWidth / 800);
											pPicInfo.uvY = (float)(pPicInfo.uvY - imgHeight / 800);
											pPicInfo.scale = pPicInfo.scale + 0.005f;
											if (!limitCtl(ppic, texs, 0, 0, true))
											{
												pPicInfo.scale = pPicInfo.scale - 0.005f;
												pPicInfo.uvX = (float)xValue;
												pPicInfo.uvY = (float)yValue;
											}
										}
									}
									
								}
								else
								if (!Model2DAssets.product.Category.Equals(CategoryType.JEANS))
								{
									//设置原先值
									xValue = ppic.uvX;
									yValue = ppic.uvY;
									//计算事件中的新值与原先值之间的差值
									if (!ppic.limitScale.Equals(0))
									{
										imgWidth = (texs.width * ppic.limitScale * (ppic.scale + 0.005f) - texs.width * ppic.limitScale * ppic.scale) / 2;
										imgHeight = (texs.height * ppic.limitScale * (ppic.scale + 0.005f) - texs.height * ppic.limitScale * ppic.scale) / 2;
									}
									else
									{
										imgWidth = (texs.width * (ppic.scale + 0.005f) - texs.width * ppic.scale) / 2;
										imgHeight = (texs.height * (ppic.scale + 0.005f) - texs.height * ppic.scale) / 2;
									}
									//将本来的坐标减去差值，以达到重中心
									ppic.uvX = ppic.uvX - imgWidth / 800;
									ppic.uvY = ppic.uvY - imgHeight / 800;
									ppic.scale = ppic.scale + 0.005f;
									if (Model2DAssets.product.Category.Equals(CategoryType.PILLOW) || Model2DAssets.product.Category.Equals(CategoryType.PHONE_SHELL) 
									 || Model2DAssets.product.Category.Equals(CategoryType.SWEATER) || Model2DAssets.product.Category.Equals(CategoryType.SHIRT))
									{
										if (!limitCtlScale(ppic, texs, ppic.scale))
										{
											ppic.scale = ppic.scale - 0.005f;
											ppic.uvX = xValue;
											ppic.uvY = yValue;
										}
									}
									else
									{
										if (!limitCtl(ppic, texs, 0, 0, true))
										{
											ppic.scale = ppic.scale - 0.005f;
											ppic.uvX = xValue;
											ppic.uvY = yValue;
										}
									}
								}
								else
								{
									pPicInfo = Model2DAssets.getPicInfo(ppic);
									if (pPicInfo != null)
									{
										//设置原先值
										xValue = pPicInfo.uvX;
										yValue = pPicInfo.uvY;
										//计算事件中的新值与原先值之间的差值
										if (!pPicInfo.limitScale.Equals(0))
										{
											imgWidth = (texs.width * pPicInfo.limitScale * (pPicInfo.scale + 0.005f) - texs.width * pPicInfo.limitScale * pPicInfo.scale) / 2;
											imgHeight = (texs.height * pPicInfo.limitScale * (pPicInfo.scale + 0.005f) - texs.height * pPicInfo.limitScale * pPicInfo.scale) / 2;
										}
										else
										{
											imgWidth = (texs.width * (pPicInfo.scale + 0.005f) - texs.width * pPicInfo.scale) / 2;
											imgHeight = (texs.height * (pPicInfo.scale + 0.005f) - texs.height * pPicInfo.scale) / 2;
										}
										//将本来的坐标减去差值，以达到重中心
										pPicInfo.uvX = (float)(pPicInfo.uvX - imgWidth / 800);
										pPicInfo.uvY = (float)(pPicInfo.uvY - imgHeight / 800);
										pPicInfo.scale = pPicInfo.scale + 0.005f;
										if (!limitCtlScale(ppic, texs, pPicInfo.scale))
										{
											pPicInfo.scale = pPicInfo.scale - 0.005f;
											pPicInfo.uvX = (float)xValue;
											pPicInfo.uvY = (float)yValue;
										}
									}
								}
								
							}
							
							// With a texture present, non-jeans objects switch "parm" to 1 after
							// the 0 set above.
							if (texs != null && !Model2DAssets.product.Category.Equals(CategoryType.JEANS))
							model.renderer.sharedMaterial.SetFloat ("parm", 1);
							
							// Shoes in multi-picture mode take every decal parameter from their
							// first picture. Other categories take offsets, scale and limitScale
							// from the object itself and size from the chosen texture.
							if (Model2DAssets.product.Category.Equals(CategoryType.SHOE) && Model2DAssets.isMorePic)
							{
								if (ppic.chartletTexArr.Count > 0)
								{
									pPicInfo = ppic.chartletTexArr[0] as PicInfo;
									if (pPicInfo.isEmpty != true)
									{
										model.renderer.sharedMaterial.SetTexture ("_DecalTex", pPicInfo.pic);
										model.renderer.sharedMaterial.SetFloat ("uvX", pPicInfo.uvX);
										model.renderer.sharedMaterial.SetFloat ("uvY", pPicInfo.uvY);
										model.renderer.sharedMaterial.SetFloat ("scale", pPicInfo.scale);
										model.renderer.sharedMaterial.SetFloat ("DecalTexWidth", pPicInfo.pic.width);
										model.renderer.sharedMaterial.SetFloat ("DecalTexHeight", pPicInfo.pic.height);
										model.renderer.sharedMaterial.SetColor ("mixColor", ppic.color);
										model.renderer.sharedMaterial.SetFloat ("limitScale", pPicInfo.limitScale);
									}
								}
							}
							else
							{
								// Jeans skip the base decal texture here; the slot loop below
								// writes it.
								if (!Model2DAssets.product.Category.Equals(CategoryType.JEANS))
									model.renderer.sharedMaterial.SetTexture ("_DecalTex", texs);
								model.renderer.sharedMaterial.SetFloat ("uvX", (float)ppic.uvX);
								model.renderer.sharedMaterial.SetFloat ("uvY", (float)ppic.uvY);
								model.renderer.sharedMaterial.SetFloat ("scale", (float)ppic.scale);
								model.renderer.sharedMaterial.SetFloat ("DecalTexWidth", texs.width);
								model.renderer.sharedMaterial.SetFloat ("DecalTexHeight", texs.height);
								model.renderer.sharedMaterial.SetColor ("mixColor", ppic.color);
								model.renderer.sharedMaterial.SetFloat ("limitScale", (float)ppic.limitScale);
							}
				 		}
				 		// Each non-empty jeans picture fills one set of shader slots: slot 0 uses
				 		// the plain parameter names and slot n the names ending in "_n", so
				 		// picture 2 writes "uvX_2". An empty slot leaves its previous values in
				 		// the material. This runs whenever a model exists, even without a selected
				 		// texture.
				 		if (model != null && Model2DAssets.product.Category.Equals(CategoryType.JEANS))
				 		{
					 		for (int n = 0; n < ppic.chartletTexArr.Count; n ++)
					 		{
					 			pPicInfo = ppic.chartletTexArr[n] as PicInfo;
					 			if (pPicInfo.isEmpty != true)
					 			{
						 			// Slot 0 shares its names with the non-jeans branch above.
						 			if (n == 0)
						 			{
										model.renderer.sharedMaterial.SetTexture ("_DecalTex", pPicInfo.pic);
										model.renderer.sharedMaterial.SetFloat ("uvX", pPicInfo.uvX);
										model.renderer.sharedMaterial.SetFloat ("uvY", pPicInfo.uvY);
										model.renderer.sharedMaterial.SetFloat ("scale", pPicInfo.scale);
										model.renderer.sharedMaterial.SetFloat ("DecalTexWidth", pPicInfo.pic.width);
										model.renderer.sharedMaterial.SetFloat ("DecalTexHeight", pPicInfo.pic.height);
										model.renderer.sharedMaterial.SetFloat ("limitScale", pPicInfo.limitScale);
									}
									else
									{
										model.renderer.sharedMaterial.SetTexture ("_DecalTex_" + n, pPicInfo.pic);
										model.renderer.sharedMaterial.SetFloat ("uvX_" + n, pPicInfo.uvX);
										model.renderer.sharedMaterial.SetFloat ("uvY_" + n, pPicInfo.uvY);
										model.renderer.sharedMaterial.SetFloat ("scale_" + n, pPicInfo.scale);
										model.renderer.sharedMaterial.SetFloat ("DecalTexWidth_" + n, pPicInfo.pic.width);
										model.renderer.sharedMaterial.SetFloat ("DecalTexHeight_" + n, pPicInfo.pic.height);
										model.renderer.sharedMaterial.SetFloat ("limitScale_" + n, pPicInfo.limitScale);
									}
								}
					 		}
				 		}
					}
				}
			}    
		}
		catch (Exception exc)
		{
			// Clearing all three loading flags here means a failure during an update also unblocks
			// the loading guards in OnGUI and elsewhere.
			Debug.Log(exc);
			isLoading = false;
			CameraMove.isLoading = false;
			CreateLayerPic.isLoading = false;
		}
	}
}
