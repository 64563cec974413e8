/*
 * Renders output images from shared state in Model2DAssets. createProductShotImg builds a 520 by
 * 520 shot for each matching front layer picture, and createPreviewImg tiles half-size copies of
 * layer pictures into one preview. Both need Model2DAssets.product and layerPicList filled first.
 * Each drops its previous result and unloads unused assets before drawing, then destroys its
 * scaled intermediate textures after copying them.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class UploadImgCtl
{

public static void createProductShotImg()
{
	Model2DAssets.product.productShotImgList.Clear();
	Model2DAssets.product.productShotImgList = null;
	Resources.UnloadUnusedAssets();
	Model2DAssets.product.productShotImgList = new ArrayList();
	for(int i=0;i<Model2DAssets.productShotXmlList.Count;i++)
	{
		
		ProductShotItemXml tmpShotXml = Model2DAssets.productShotXmlList[i] as ProductShotItemXml;
		
		// Only 520 by 520 entries are rendered and the rest are skipped, so the result can hold
		// fewer items than productShotXmlList.
		if(tmpShotXml.getHeight() == 520 && tmpShotXml.getWidth() == 520)
		{
			string layerId = tmpShotXml.getLayerId();
			Texture2D scaleTex = null;
			Texture2D uploadTex = null;
			for(int j=0;j<Model2DAssets.layerPicList.Count;j++)
			{
				LayerPic tmpLayerPic = Model2DAssets.layerPicList[j] as LayerPic;
				// isFront must not be null; the break below means the first front layer with this
				// id is the one used.
				if(layerId.Equals(tmpLayerPic.getId()) && tmpLayerPic.getIsFront().Equals("y"))
				{
					scaleTex = DrawTexCtl.ScaleTextureBilinear(tmpLayerPic.tex,(float)tmpShotXml.getScale());
					
					uploadTex = new Texture2D((int)tmpShotXml.getWidth(),(int)tmpShotXml.getHeight(),TextureFormat.ARGB32,false);
					DrawTexCtl.clearTex(uploadTex);
					DrawTexCtl.copyTexSet((int)tmpShotXml.getX(),(int)tmpShotXml.getY(),uploadTex,scaleTex);
				    Model2DAssets.product.productShotImgList.Add(new ProductShotImg(uploadTex,null,null));
				    Debug.Log("完成");
				    UnityEngine.Object.Destroy(scaleTex);
				    break;
				}
			}
			
		}
		
	}
	
}

public static void createPreviewImg()
{
	if(Model2DAssets.product.productRefImg!=null)
	{
	Model2DAssets.product.productRefImg = null;
	Resources.UnloadUnusedAssets();
	}
	
	int w;
	int h;
	// Canvas size for n settings: n of 1 gives 520x260, n of 2 gives 520x520, n of 3 gives 780x520
	// and n of 4 gives 1040x780.
	if(Model2DAssets.imageSettingList.Count*2 <=3)
	{
		w = Model2DAssets.imageSettingList.Count*2*260;
		h = 260;
	}else
	{
		w=Model2DAssets.imageSettingList.Count*260 ;
		if(Model2DAssets.imageSettingList.Count == 2)
		h=520 ;else
		h=(Model2DAssets.imageSettingList.Count-1)*260;
	}
	Texture2D needTex = new Texture2D(w,h);
	
	// There are two slots per setting, so layerPicList must hold exactly two pictures for each
	// setting id; fewer leaves null slots, and more runs past the end of the array.
	Texture2D[] alayerTex = new Texture2D[Model2DAssets.imageSettingList.Count*2];
	int valnorix = 0;
	for(int i=0;i<Model2DAssets.imageSettingList.Count;i++)
	{
		ImageSetting impSetting_tmp_01 = Model2DAssets.imageSettingList[i] as ImageSetting;
		string refLayerId_01 = impSetting_tmp_01.getId();
	  for(int j=0;j<Model2DAssets.layerPicList.Count;j++)
	  {
	  	LayerPic tmpLayerPic_01 = Model2DAssets.layerPicList[j] as LayerPic;
	  	if(refLayerId_01.Equals(tmpLayerPic_01.getId()))
	  	{
	  		alayerTex[valnorix]= DrawTexCtl.ScaleTextureBilinear(tmpLayerPic_01.tex,0.5f);
	  		valnorix ++;
	  	}
	  }
	}
	

	for(int k=0;k<alayerTex.Length;k++)
	{
	  if(Model2DAssets.imageSettingList.Count == 1)
	  {needTex.SetPixels(k*alayerTex[k].width,0,alayerTex[k].width,alayerTex[k].height,alayerTex[k].GetPixels());
	  }else
	  {
	  	// This reduces to k < n: the first n tiles go in the bottom row at y 0, and the rest go
	  	// one tile height up, starting again at x 0. For example, with n of 3, tiles 3 to 5 land
	  	// at x 0, w and 2w.
	  	if((k+1)*alayerTex[k].width <= alayerTex[k].width*Model2DAssets.imageSettingList.Count)
	  	{
	  		needTex.SetPixels(k*alayerTex[k].width,0,alayerTex[k].width,alayerTex[k].height,alayerTex[k].GetPixels());
	  	}else
	  	{
	  		needTex.SetPixels((k-Model2DAssets.imageSettingList.Count)*alayerTex[k].width,alayerTex[k].height,alayerTex[k].width,alayerTex[k].height,alayerTex[k].GetPixels());
	  	}
	    }
	    UnityEngine.Object.Destroy(alayerTex[k]);
	}
	Model2DAssets.product.productRefImg = new ProductRefImg(needTex,null,null);
}

}
