/*
 * Loads pictures for a product preview and puts them into shared asset state, showing a loading
 * label while a load runs. Each public entry starts a coroutine guarded by the static isLoading
 * flag, so one load runs at a time. Loaders read a cached texture through TypeAssets and fall back
 * to a WWW download. They then store it in the type-3 object's PicInfo list, in a slot of
 * Model2DAssets.chartletTexArr, or as pixels copied into a texture of the main material. Start
 * must run before any loader reaches the Model2DCtl calls.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections;

[Serializable]
public class TypeCtl : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every TypeCtl instance; set before a load coroutine starts and
	/// cleared at its end, and OnGUI shows the label while it is true.
	/// </summary>
	[NonSerialized]
	public static bool isLoading;
	Rect isLoadingShowRect;
	//上一次顶点偏移的点
	[NonSerialized]
	public static Rect oldRect;
    //类型部件集合
    [NonSerialized]   
    public static ArrayList partArr = new ArrayList();
	//绘制类
    Model2DCtl _model2DCtl;
	/// <summary>
	/// Assigned to GUI.skin on every OnGUI call.
	/// </summary>
	public GUISkin gskin;

	public virtual void Awake ()
	{
        // Static fields keep their values across scene loads, so Awake resets the flag here.
        isLoading = false;
		// Full-width band 7% of the screen tall, with its top at half height minus 21% minus 3.5%;
		// for a 1000-pixel screen that is y = 500 - 210 - 35 = 255, height 70.
		isLoadingShowRect = new Rect (0, Screen.height * 0.5f - Screen.height * 0.42f / 2f - Screen.height * 0.07f / 2f, Screen.width, Screen.height * 0.07f);
		// loadTattoo clears this area before drawing each tattoo and then stores the new tattoo's
		// area in it, so it starts empty.
		oldRect = new Rect (0, 0, 0, 0);
	}

	public virtual void Start ()
	{
		// Looked up by object name and component name; the Model2DCtl calls in the loaders go
		// through this field.
		_model2DCtl = (Model2DCtl)GameObject.Find ("Main Camera").GetComponent ("Model2DCtl");
	}

	public virtual void Update ()
	{
        
	}

	public virtual void OnGUI ()
	{
		GUI.skin = gskin;
		if (TypeCtl.isLoading) {
			GUI.Label (isLoadingShowRect, "加载中...");
		}
	}

    /// <summary>
    /// Passes straight through to Model2DCtl without checking isLoading.
    /// </summary>
    public virtual void setTexture2DPure(string setID, string colorID)
    {
        _model2DCtl.setPureColor(setID, colorID);
    }

    public virtual void setSprite(string setID, string materialId, string colorID)
    {
        _model2DCtl.setSprite(setID, materialId, colorID);
    }

	//直接设置主图,适用于鞋垫或印花
	public virtual void setTexture2DPic (string picId, string url, string picName)
	{
		Debug.Log ("setTexture2DPic");
		// While another load runs, the call is dropped, not queued; setting the flag before
		// StartCoroutine makes a second call in the same frame see it.
		if (!isLoading) {
			isLoading = true;
			StartCoroutine (loadTexture2D (picId, url, picName));
		}
	}
    //加载主图2d
	public virtual IEnumerator loadTexture2D (string picId, string url, string picName)
	{
	    // Set again so the flag also holds when the coroutine is started directly.
	    isLoading = true;
        // Waits one frame so OnGUI can draw the loading label before the cache read.
        yield return 1;
		// A null result means no cached copy for this url and name.
		Texture2D pic = TypeAssets.loadTextrueFromCache (url, picName);

		if (pic == null) {
			Debug.Log (url);
			WWW www = new WWW (url);
			yield return www;

			// On an error pic stays null; the code below still runs with the texture steps
			// skipped.
			if (www.error == null) {
				pic = www.texture;
			} else {
                Debug.Log(www.error);
			}
			
			//将图片写入文档
			if (pic != null && !picId.Equals("fromUser"))
			    TypeAssets.setPicToLocal (pic, picName);
			
			www = null;
		}
        // With no type-3 object the picture is discarded and only the flag is cleared.
        ProductPic product3Object = Model2DAssets.getType3Object();
        if (product3Object != null)
        {
			// Three routes: shoes with several pictures use entry 0 of the object's own list,
			// jeans go to setJeansPic, and everything else uses a slot of the shared
			// Model2DAssets.chartletTexArr.
			if (Model2DAssets.product.Category.Equals(CategoryType.SHOE) && Model2DAssets.isMorePic) {
				PicInfo picInfo = null;
				// This branch only creates or rewrites entry 0 of the list.
				if (product3Object.chartletTexArr.Count == 0) {
                    picInfo = new PicInfo(picId, picName);
                    product3Object.chartletTexArr.Add(picInfo);
				} else {
                    picInfo = product3Object.chartletTexArr[0] as PicInfo;
                    picInfo.picId = picId;
                    picInfo.picName = picName;
				}
				if (pic != null) {
				    if (!picId.Equals("fromUser"))
                        picInfo.setPic(pic);
				    else {
				         // Pictures with id "fromUser" are resized through DrawTexCtl.reSizePic
				         // before storing; downloaded ones are stored as loaded.
				         pic = DrawTexCtl.reSizePic(pic);
                         picInfo.setPic(pic);
                    }
                    // Points the object at entry 0, the one just filled.
                    product3Object.layerIndex = 0;
					Model2DAssets.setLinkTex (product3Object);
					Model2DAssets.setObject3PicInfo (product3Object, pic);
					_model2DCtl.setUVScaleDefault (product3Object);
				}
            } else if (Model2DAssets.product.Category.Equals(CategoryType.JEANS)) {
                setJeansPic(product3Object, picId, picName, pic);
           } else {
				//设置槽值
                int chartletTexIndex = Model2DAssets.getChartletTexIndex (product3Object);
                product3Object.picId = picId;
                product3Object.picName = picName;
				// Grows the shared list so the index is valid: one null when the index equals
				// Count, two when it is Count + 1 (Count 2, index 3 gives four entries with slot 3
				// valid).
				if (chartletTexIndex == Model2DAssets.chartletTexArr.Count) {
					Model2DAssets.chartletTexArr.Add (null);
				} else if (chartletTexIndex > Model2DAssets.chartletTexArr.Count) {
					Model2DAssets.chartletTexArr.Add (null);
					Model2DAssets.chartletTexArr.Add (null);
				} else if (Model2DAssets.chartletTexArr[chartletTexIndex] != null) {
                    // The old texture is dropped from its slot before Resources.UnloadUnusedAssets
                    // so it can be freed before the new one is stored.
                    Model2DAssets.chartletTexArr[chartletTexIndex] = null;
					Resources.UnloadUnusedAssets ();
				}
                // With no picture the slot is left null.
                if (pic != null)
				    if(!picId.Equals("fromUser"))
					    Model2DAssets.chartletTexArr [chartletTexIndex] = pic;
				     else{
				         pic = DrawTexCtl.reSizePic(pic);
                         Model2DAssets.chartletTexArr[chartletTexIndex] = pic;
                    }
				   

				// Shoes without several pictures apply the picture to every type-3 object; other
				// categories apply it to this object only.
				if (Model2DAssets.product.Category.Equals(CategoryType.SHOE))
					Model2DAssets.setAllObject3PicInfo (pic, picId);
				else
					Model2DAssets.setObject3PicInfo (product3Object, pic);

                // Pillows reset only this object's UV scale; other categories reset all of them.
                if (Model2DAssets.product.Category.Equals(CategoryType.PILLOW))
					_model2DCtl.setUVScaleDefault (product3Object);
				else
					_model2DCtl.setAllUVScaleDefault ();
			}
		}
		
		isLoading = false;
	}

	// Jeans keep each picture in an entry of the type-3 object's own list, shown at its layerIndex.
	public virtual void setJeansPic (ProductPic product3Object, string picId, string picName, Texture2D pic)
	{
                PicInfo picInfo = new PicInfo(picId, picName);
                // Defaults to Count, meaning the new entry is appended.
                int jeansChartletTexIndex = product3Object.chartletTexArr.Count;
				// The loop does not stop at a match, so every empty entry gets the new id and name
				// and the last empty one wins; with entries 1 and 3 empty the index ends at 3.
				for (int i = 0; i < product3Object.chartletTexArr.Count; i++) {
                    PicInfo picInfoTmp = product3Object.chartletTexArr[i] as PicInfo;
					if (picInfoTmp != null && picInfoTmp.isEmpty) {
						jeansChartletTexIndex = i;
						picInfoTmp.picId = picId;
						picInfoTmp.picName = picName;
						picInfo = picInfoTmp;
					}
				}
				// With four slots and no empty one, the index is pinned to 3, so the fourth slot
				// takes the new picture and the list never grows past four entries.
				if (jeansChartletTexIndex == 4) {
					jeansChartletTexIndex = 3;
					product3Object.chartletTexArr[3] = picInfo;
				}
                else if (jeansChartletTexIndex == product3Object.chartletTexArr.Count)
                    product3Object.chartletTexArr.Add(picInfo);
                // With no picture the entry is still claimed or added, but no texture is set and
                // layerIndex keeps its value.
                if (pic != null) {
                    PicInfo picInfoTmp =product3Object.chartletTexArr[jeansChartletTexIndex] as PicInfo;
				    if (!picId.Equals("fromUser")) {
						picInfoTmp.setPic(pic);
					}
				    else {
				            pic = DrawTexCtl.reSizePic(pic);
                            picInfoTmp.setPic(pic);
                    }
					// The jeans object shows the entry just filled.
					product3Object.layerIndex = jeansChartletTexIndex;
				}
                if (Model2DAssets.product.Category.Equals(CategoryType.SHOE))
					Model2DAssets.setAllObject3PicInfo (pic, picId);
                else
					Model2DAssets.setObject3PicInfo (product3Object, pic);

				if (Model2DAssets.product.Category.Equals(CategoryType.PILLOW))
					_model2DCtl.setUVScaleDefault (product3Object);
			   else
					_model2DCtl.setAllUVScaleDefault ();
	}

	/// <summary>
	/// Takes a texture already decoded by the caller; same single-load guard as setTexture2DPic.
	/// </summary>
	public virtual void setTexture2DPicForIos (Texture2D tex)
	{
		Debug.Log ("setTexture2DPicForIos");
		if (!isLoading) {
		    isLoading = true;
			StartCoroutine (loadTexture2DForIos (tex));
		}
	}

	public virtual IEnumerator loadTexture2DForIos (Texture2D tex)
	{
		isLoading = true;
		yield return 1;
		ProductPic product3Object = Model2DAssets.getType3Object ();

		if (product3Object != null) {
			if (Model2DAssets.product.Category.Equals(CategoryType.SHOE) && Model2DAssets.isMorePic) {

                PicInfo picInfo = null;
				if (product3Object.chartletTexArr.Count == 0) {
					// The picture gets id "fromUser" and a fresh GUID name ending in ".png"; it is
					// neither cached nor resized here.
					picInfo = new PicInfo ("fromUser",Guid.NewGuid() + ".png");
                    product3Object.chartletTexArr.Add(picInfo);
					if (tex != null)
                        picInfo.setPic(tex);
				} else {
                    picInfo = product3Object.chartletTexArr[0] as PicInfo;
					// When tex is null, entry 0 keeps its old id and name.
					if (tex != null) {
						picInfo.picName = Guid.NewGuid()+ ".png";
						picInfo.picId = "fromUser";
                        picInfo.setPic(tex);
					}
				}
				if (tex != null) {
					Model2DAssets.setLinkTex (product3Object);
					Model2DAssets.setObject3PicInfo (product3Object,tex);
					_model2DCtl.setUVScaleDefault (product3Object);
				}
			} else if (Model2DAssets.product.Category.Equals(CategoryType.JEANS)) {
				setJeansPic (product3Object, "fromUser", Guid.NewGuid() + ".png", tex);
			} else {
				int chartletTexIndex = Model2DAssets.getChartletTexIndex (product3Object);
                // Id and name are replaced even when tex is null.
                product3Object.picId = "fromUser";
                product3Object.picName = Guid.NewGuid() + ".png";
				if (chartletTexIndex == Model2DAssets.chartletTexArr.Count) {
					Model2DAssets.chartletTexArr.Add (null);
				} else if (chartletTexIndex > Model2DAssets.chartletTexArr.Count) {
					Model2DAssets.chartletTexArr.Add (null);
					Model2DAssets.chartletTexArr.Add (null);
				} else if (Model2DAssets.chartletTexArr[chartletTexIndex] != null) {
					Model2DAssets.chartletTexArr[chartletTexIndex] = null;
					Resources.UnloadUnusedAssets ();
				}
				if (tex != null) {
					Debug.Log ("从Ios传来图片的大小:" + tex.width+" "+tex.height);
					Model2DAssets.chartletTexArr [chartletTexIndex] = tex;
				}
				if (Model2DAssets.product.Category.Equals(CategoryType.SHOE))
					Model2DAssets.setAllObject3PicInfo (tex, "fromUser");
				else
					Model2DAssets.setObject3PicInfo (product3Object, tex);

				if (Model2DAssets.product.Category.Equals(CategoryType.PILLOW))
					_model2DCtl.setUVScaleDefault (product3Object);
				else
					_model2DCtl.setAllUVScaleDefault ();
			}
		}
		isLoading = false;
	}

	/// <summary>
	/// A coroutine: it waits up to 100 frames for a running load to finish and drops the request if
	/// the flag is still set; a load finishing at frame 40 lets this one start then.
	/// </summary>
	public virtual IEnumerator setTexture2DPicByLayer (string picId, string url, string picName, string layerId, string imageSettingTransform)
	{
		int count = 0;
		while (isLoading && count < 100) {
			count ++;
			yield return 1;
		}
		if (!isLoading) {
			isLoading = true;
			StartCoroutine (loadTexture2DByLayer (picId, url, picName, layerId, imageSettingTransform));
		}
	}

	public virtual IEnumerator loadTexture2DByLayer (string picId, string url, string picName, string layerId, string imageSettingTransform)
	{
		Debug.Log ("loadTexture2DByLayer");
		isLoading = true;
		yield return 1;
		Texture2D pic = TypeAssets.loadTextrueFromCache (url, picName);
		
		if (pic == null) {
			Debug.Log (url);
			WWW www = new WWW (url);
			yield return www;
			
			if (www.error == null) {
				pic = www.texture;
			} else {
			    Debug.Log(www.error);
			}
			
			//将图片写入文档
			if (pic != null && !picId.Equals("fromUser"))
			   TypeAssets.setPicToLocal (pic, picName);
			
			www = null;
		}

       // The target object is chosen by layerId, not by getType3Object.
       ProductPic product3Object = Model2DAssets.getType3ObjectByLayer (layerId);
        if (product3Object != null) {
			if (Model2DAssets.product.Category.Equals(CategoryType.SHOE) && Model2DAssets.isMorePic) {
				PicInfo picInfo = null;
				// Unlike loadTexture2D, setLinkTex and setObject3PicInfo run even with a null
				// picture, and neither layerIndex nor UV scale is reset.
				if (product3Object.chartletTexArr.Count == 0) {
                    picInfo = new PicInfo(picId, picName);
                    product3Object.chartletTexArr.Add(picInfo);
				    if (pic != null)
				       if(!picId.Equals("fromUser"))
                           picInfo.setPic(pic);
				       else{
				            pic = DrawTexCtl.reSizePic(pic);
                            picInfo.setPic(pic);
                        }
				    else
					    Debug.Log ("pic == null");
				} else {
                    picInfo = product3Object.chartletTexArr[0] as PicInfo;
				    if (pic != null)
				        if(!picId.Equals("fromUser"))
                            picInfo.setPic(pic);
				        else{
				            pic = DrawTexCtl.reSizePic(pic);
                            picInfo.setPic(pic);
                        }
				    else
					    Debug.Log ("pic == null");
				}
				Model2DAssets.setLinkTex (product3Object);
				Model2DAssets.setObject3PicInfo (product3Object, pic);
			} else if (Model2DAssets.product.Category.Equals(CategoryType.JEANS)) {
				// Jeans keep each saved picture in an entry of their own, shown at the object's layerIndex.
				PicInfo picInfo = new PicInfo(picId, picName);
				// Always appends; empty entries are not reused here as they are in setJeansPic.
				product3Object.chartletTexArr.Add(picInfo);
				product3Object.layerIndex = product3Object.chartletTexArr.Count - 1;
				if (pic != null)
					picInfo.setPic(pic);
				Model2DAssets.setObject3PicInfo (product3Object, pic);
			} else {
				int chartletTexIndex = Model2DAssets.getChartletTexIndex (product3Object);
				//设置槽值
                product3Object.picId = picId;
				product3Object.picName = picName;
				if (chartletTexIndex == Model2DAssets.chartletTexArr.Count) {
					Model2DAssets.chartletTexArr.Add (null);
				} else if (chartletTexIndex > Model2DAssets.chartletTexArr.Count) {
					Model2DAssets.chartletTexArr.Add (null);
					Model2DAssets.chartletTexArr.Add (null);
				} else if (Model2DAssets.chartletTexArr[chartletTexIndex] != null) {
					Model2DAssets.chartletTexArr[chartletTexIndex] = null;
					Resources.UnloadUnusedAssets ();
				}
				if (pic != null)
				    if( !picId.Equals("fromUser"))
					    Model2DAssets.chartletTexArr [chartletTexIndex] = pic;
				   else{
                            pic = DrawTexCtl.reSizePic(pic);
                            Model2DAssets.chartletTexArr[chartletTexIndex] = pic;
                    }

				// No UV scale reset on this path.
				if (Model2DAssets.product.Category.Equals(CategoryType.SHOE))
					Model2DAssets.setAllObject3PicInfo (pic, picId);
				else
					Model2DAssets.setObject3PicInfo (product3Object, pic);
			}
			// Applies the transform text to the layer only when the object was found.
			TransformDataUtil.flashToU3d (TransformDataUtil.stringToValue (imageSettingTransform), layerId);
		}
		isLoading = false;
	}

	/// <summary>
	/// Synchronous load from the Resources folder under "img/"; the texture is always resized, and
	/// neither picId nor the loading flag is touched.
	/// </summary>
	public virtual void setTexture2DResourcesPic (string url)
	{
		Texture2D pic = (Texture2D)Resources.Load ("img/" + url, typeof(Texture2D));
		if (pic != null) {
			ProductPic product3Object = Model2DAssets.getType3Object ();
			if (product3Object != null) {
				int chartletTexIndex = Model2DAssets.getChartletTexIndex (product3Object);
				if (chartletTexIndex == Model2DAssets.chartletTexArr.Count) {
					Model2DAssets.chartletTexArr.Add (null);
				} else if (chartletTexIndex > Model2DAssets.chartletTexArr.Count) {
					Model2DAssets.chartletTexArr.Add (null);
					Model2DAssets.chartletTexArr.Add (null);
				} else if (Model2DAssets.chartletTexArr[chartletTexIndex] != null) {
					Model2DAssets.chartletTexArr[chartletTexIndex] = null;
					Resources.UnloadUnusedAssets ();
				}
				// Only the slot is filled; no setObject3PicInfo or UV reset follows.
				Model2DAssets.chartletTexArr[chartletTexIndex] = DrawTexCtl.reSizePic (pic);
			}
		}
	}

	//设置贴片（如：鞋贴）
	public virtual void setTexture (string url, int version, string partName, string picName)
	{
		// The flag is set by loadTexture itself, whose first lines run inside StartCoroutine
		// before its first yield.
		if (!isLoading)
			StartCoroutine (loadTexture (url, version, partName, picName));
	}

	public virtual IEnumerator loadTexture (string url, int version, string partName, string picName)
	{

		isLoading = true;
		yield return 1;
		Texture2D pic = TypeAssets.loadTextrueFromCache (url, picName);
		
		if (pic == null) {
			WWW www = new WWW (url);
			yield return www;
			
			// On a download error the coroutine clears the flag and ends without changing any
			// texture.
			if (www.error == null) {
				pic = www.texture;
				TypeAssets.setPicToLocal (pic, picName);
				www = null;
			} else {
				www = null;
				isLoading = false;
				yield break;
			}
		}
		
		// partPic acts as a mask: each pixel with nonzero alpha marks a position copied from pic
		// into the main decal texture.
		Texture2D partPic = ModelAssets.getTextrue (partName);
	    Texture2D mainPic = (Texture2D)ModelAssets.getMainMaterial (ModelAssets.getModel ()).GetTexture ("_DecalTex");

		// TypeAssets.arr is shared, so it is emptied before being refilled with this part's
		// positions.
		TypeAssets.arr.Clear ();
		for (int i = 0; i < partPic.width; i++) {
			for (int j = 0; j < partPic.height; j++) {
				if (partPic.GetPixel (i, j).a != 0) {
					TypeAssets.arr.Add (new Vector2 (i, j));
				} 	
			}
		}
		//指定区域写入像素值
		foreach (Vector2 v2 in TypeAssets.arr) {
			// Written to both the material texture and mainTextrueBak at the same coordinates so
			// the backup matches what is shown.
			mainPic.SetPixel ((int)v2.x, (int)v2.y, pic.GetPixel ((int)v2.x, (int)v2.y));
			ModelAssets.mainTextrueBak.SetPixel ((int)v2.x, (int)v2.y, pic.GetPixel ((int)v2.x, (int)v2.y));
		}
		// Apply uploads the changed pixels; without it the edits are not shown.
		mainPic.Apply ();
		ModelAssets.mainTextrueBak.Apply ();
        DrawTexCtl.partName = partName;
		Debug.Log ("设置键值对");
        // Keys are built from the part name, so a part named "left" stores "leftpicName" and
        // "leftpicUrl".
        PlayerPrefs.SetString(partName + "picName", picName);
        PlayerPrefs.SetString(partName + "picUrl", url);
        PlayerPrefs.Save();

		pic = null;
        DrawTexCtl.reloadBakTex();
		
		isLoading = false;
		
	}

	//贴花
	public virtual void setTattoo (string url, string tattooName, int x, int y)
	{
		if (!isLoading)
			StartCoroutine (loadTattoo (url, tattooName, x, y));
	}

	public virtual IEnumerator loadTattoo (string url, string tattooName, int posX, int posY)
	{
		isLoading = true;
		yield return 1;
		Texture2D pic = TypeAssets.loadTextrueFromCache (url, tattooName);
		
		if (pic == null) {
			WWW www = new WWW (url);
			yield return www;
			
			// A failed download is drawn but not cached, so the next load asks again.
			pic = www.texture;
			if (www.error == null)
				TypeAssets.setPicToLocal (pic, tattooName);
	
			www = null;
		}

        // Tattoos draw into the _DecalTex4 texture of the main material.
        Texture2D tattooPic = (Texture2D)ModelAssets.getMainMaterial(ModelAssets.getModel()).GetTexture("_DecalTex4");
		//将原位置颜色清除
		DrawTexCtl.clearPartTex (oldRect, tattooPic);

		// getPart fills the static partArr from pic, and getPartRect gives the rectangle copied: a
		// rect (10, 20, 50, 40) with position (100, 200) copies pic's x 10–59, y 20–59 to x
		// 100–149, y 200–239.
		DrawTexCtl.getPart (partArr, pic);
		Rect rectPic = DrawTexCtl.getPartRect (partArr);
		tattooPic.SetPixels (posX, posY, (int)rectPic.width, (int)rectPic.height, pic.GetPixels ((int)rectPic.x, (int)rectPic.y, (int)rectPic.width, (int)rectPic.height));
		
		tattooPic.Apply ();
		//记录上次的点
		oldRect.x = posX;
		oldRect.y = posY;
		oldRect.height = rectPic.height;
		oldRect.width = rectPic.width;
		pic = null;
		tattooPic = null;
        Resources.UnloadUnusedAssets();
		isLoading = false;
	}
}
