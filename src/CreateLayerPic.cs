using UnityEngine;
using System.Collections;

/// <summary>
/// Builds the layer pictures of the design, its shots, its reference picture and the preview files
/// web/img/preimg/preN.png; isFinish tells CtlWebViewShow to show the preview page.
/// </summary>
[System.Serializable]
public class CreateLayerPic : MonoBehaviour
{
	[System.NonSerialized]
	public static bool isLoading = false;
	public bool isFinish = false;
	private Model2DCtl _model2DCtl;

	public void Start()
	{
		_model2DCtl = (Model2DCtl)GameObject.Find("Main Camera").GetComponent("Model2DCtl");
	}

	/// <summary>
	/// Shows each layer at size S1 and reads the 520x520 square at the centre of the screen: a
	/// front picture ("y") per layer, and its mirror ("n") for a layer named by an image setting.
	/// </summary>
	public IEnumerator doCreateLayerPic()
	{
		if (!Model2DAssets.is2DModel || Model2DCtl.isLoading)
			yield break;
		isLoading = true;
		int oldIndex = Model2DAssets.layerIndex;
		string oldSize = Model2DAssets.sizeStr;
		Model2DAssets.sizeStr = "S1";
		Model2DAssets.layerPicList = new ArrayList();
		Resources.UnloadUnusedAssets();
		TypeAssets.delPrePic();
		ArrayList layerList = Model2DAssets.product.getLayerList();
		for (int i = 0; i < layerList.Count; i++)
		{
			string layerId = (layerList[i] as ProductLayer).getLayerId();
			Model2DAssets.layerIndex = i;
			_model2DCtl.setModel();
			// One frame lets Model2DCtl.Update set the decals and the signature before the read.
			yield return 1;
			yield return new WaitForEndOfFrame();
			Texture2D tex = new Texture2D(520, 520, TextureFormat.ARGB32, false);
			tex.ReadPixels(new Rect(Screen.width / 2f - 260, Screen.height / 2f - 260, 520, 520), 0, 0);
			tex.Apply();
			Model2DAssets.layerPicList.Add(new LayerPic(layerId, "y", tex));
			TypeAssets.setPrePicToLocal(tex, "pre" + i + ".png");
			for (int j = 0; j < Model2DAssets.imageSettingList.Count; j++)
			{
				if ((Model2DAssets.imageSettingList[j] as ImageSetting).getId().Equals(layerId))
				{
					Texture2D mirror = new Texture2D(520, 520, TextureFormat.ARGB32, false);
					for (int x = 0; x < 520; x++)
						mirror.SetPixels(519 - x, 0, 1, 520, tex.GetPixels(x, 0, 1, 520));
					mirror.Apply();
					Model2DAssets.layerPicList.Add(new LayerPic(layerId, "n", mirror));
					break;
				}
			}
		}
		UploadImgCtl.createProductShotImg();
		// The reference picture tiles the image settings' layers; a product without one has none.
		if (Model2DAssets.imageSettingList.Count > 0)
			UploadImgCtl.createPreviewImg();
		Model2DAssets.layerIndex = oldIndex;
		Model2DAssets.sizeStr = oldSize;
		_model2DCtl.setModel();
		isLoading = false;
		isFinish = true;
	}
}
