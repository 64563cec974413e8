/*
 * Holds the state of a 2D product editor in static fields and provides the helpers that read and
 * change it. The state includes the loaded asset bundle, the parsed product tree (layers that hold
 * ProductPic objects), image settings, materials and colour sets. Sprites are looked up by a
 * composed name, first in the asset bundle and then as PNG files under the local model cache. Type
 * "3" objects are the editable print images: their limitScale, scale and uvX/uvY are computed from
 * texture and mask sizes, copied to linked objects in other layers and clamped to the clip area.
 * For shoes with several pictures and for jeans, these values are kept on PicInfo entries in
 * chartletTexArr instead of on the object. The cache helpers choose between loading a model from
 * disk or from the network, and evict the oldest file when the cache folder is full.
 */
using System;
using System.Collections;
using UnityEngine;
using System.IO;


/// <summary>
/// Every method and field is static, so all callers share one product, one asset bundle and one set
/// of lists; loading a new product means overwriting these fields.
/// </summary>
[System.Serializable]
public class Model2DAssets
{
    //To store all loaded assetBundle.
    [System.NonSerialized]
    public static WWW www;
    //To store the 2DXML file you have load from local.
    [System.NonSerialized]
    public static string productXML;
    //To store the productInfoXML you required.
    [System.NonSerialized]
    public static String productInfoXML;
    [System.NonSerialized]
    public static bool is2DModel;
    //To store the product you read from dirctionary.xml stands for the xml file you are going to edited.
    [System.NonSerialized]
    public static Product product;
    //To store the user's userid stands for the person you login in.
    [System.NonSerialized]
    public static String userId;
    //To store the product's productId .
    [System.NonSerialized]
    public static String productId;
    //To store the coloset for the fabric.
    [System.NonSerialized]
    public static ArrayList purcColorList;
    //To store the ValnorixMaterial element.
    [System.NonSerialized]
    public static ArrayList valnorixMaterialList;
    //To store the coloset.
    [System.NonSerialized]
    public static ArrayList colorSetList;
    [System.NonSerialized]
    public static ArrayList productShotXmlList;
    /// <summary>
    /// ImageSetting entries matched by id against a layer id; getImageSettingScale, isDouble and
    /// getImgTagText read them, and setMaskRect writes their picture size.
    /// </summary>
    [System.NonSerialized]
    public static ArrayList imageSettingList;
    [System.NonSerialized]
    public static ArrayList layerPicList;
    /// <summary>
    /// Only written by getXml, which copies productXML into it.
    /// </summary>
    [System.NonSerialized]
    public static String xmlData;
    //To store the chartlet's Tex.
    [System.NonSerialized]
    public  static ArrayList chartletTexArr;
    /// <summary>
    /// getSpriteByAssets has a parameter with the same name, so inside that method this field is
    /// not the one read.
    /// </summary>
    [System.NonSerialized]
    public static String sizeStr;
    /// <summary>
    /// Index into product.getLayerList() used by getType3Object; a negative value makes that method
    /// return null.
    /// </summary>
    [System.NonSerialized]
    public static int layerIndex ;



    //If the chartlet has been chosen.
    [System.NonSerialized]
    public static bool isSave;
    //To identity what action are we curr got.
    [System.NonSerialized]
    public static String photoAction;
    [System.NonSerialized]
    public static String upIconUserId;
    [System.NonSerialized]
    public static String tempParms;
    /// <summary>
    /// When true for a SHOE product, limit scales, offsets and default UVs go to the first PicInfo
    /// in chartletTexArr instead of to the ProductPic itself.
    /// </summary>
    [System.NonSerialized]
    public static bool isMorePic;

    /// <summary>
    /// Base value for every limitScale: limitScale = imageSizeLimit / shorter texture side *
    /// 1.53846155 * image setting scale.
    /// </summary>
    [System.NonSerialized]
    public static double imageSizeLimit = 850.0f;


    /// <summary>
    /// Returns productXML and also copies it into xmlData, so xmlData reflects productXML only
    /// after this call.
    /// </summary>
    public static String getXml()
    {
        xmlData = null;
        xmlData = productXML;
        return productXML;
    }



    /// <summary>
    /// 获取某一纹理
    /// </summary>
    public static Texture getTextrue(string name)
    {

        // Delegates the lookup by name to assetsUtil using the shared www bundle.
        return assetsUtil.getTexture(www, name);

    }






    public static Sprite getSprite(ProductPic @object, string name)
    {
        // Loads every asset in the bundle on each call, so repeated lookups pay the full load cost
        // again.
        object[] objArr = www.assetBundle.LoadAll();
        if (objArr != null)
        {
            try
            {
                // Assets that are not Sprites cast to null and are skipped; the first Sprite whose
                // name matches exactly wins.
                for (int i = 0; i < objArr.Length; i++)
                {
                    var spr = objArr[i] as Sprite;
                    if (spr == null)
                    {
                        continue;
                    }
                    if (spr.name.Equals(name))
                    {
                        if (@object != null)
                        {
                            @object.isTexLoadFromU3DAssets = true;
                        }
                        return spr;
                    }
                }
            }
            catch (System.Exception)
            {
                // An exception while scanning returns null at once, without trying the PNG
                // fallback.
                return null;
            }

            try
            {
                // Reached only when no bundle Sprite matched; the flag is cleared before the file
                // is read.
                Debug.Log("从zip中进行加载");
                if (@object != null)
                {
                    @object.isTexLoadFromU3DAssets = false;
                }

                // The folder is the part of the name before the first underscore; for example
                // "P1_L2_O3_M4_S2" reads cache/model/P1/P1_L2_O3_M4_S2.png.
                string file = Application.persistentDataPath + "/cache/model/" + name.Split('_')[0] + "/" + name + ".png";
                // The 520x520 size is only a starting size: LoadImage resizes the texture to the
                // PNG's own dimensions.
                Texture2D temp =  new Texture2D(520,520);
                temp.LoadImage(System.IO.File.ReadAllBytes(file));
                // The sprite covers the whole loaded texture with a centre pivot, and a new
                // Texture2D and Sprite are created on every fallback call.
                Sprite newSpr = Sprite.Create(temp, new Rect(0, 0, temp.width, temp.height), new Vector2(0.5f, 0.5f));
                newSpr.name = name;
                return newSpr;
            }
            catch
            {
                // A missing or unreadable file returns null instead of throwing.
                return null;
            }


          
        }
        // Reached only when LoadAll returned null; in that case neither the bundle nor the PNG
        // fallback is tried.
        return null;
    }

    /// <summary>
    /// 获取某一物件
    /// </summary>
    public static object[] getAll()
    {
        // Returns whatever assetsUtil loads from the shared bundle.
        return assetsUtil.getAllObeject(www);
    }


    /// <summary>
    /// 获取某一物件
    /// </summary>
    public static GameObject getModel(String name)
    {
        assetsUtil.getGameObject(www, name);
        return null;
    }



    /// <summary>
    /// 取得指定的层，指定的物件
    /// </summary>
    public static ProductPic findObjectByLayerIdObjId(String layerId, String objectId)
    {
        // Returns the first object with objectId in the first layer whose id matches; if that
        // layer has no such object, later layers with the same id are still searched.
        var layerList = product.getLayerList();
        for (int i = 0; i < layerList.Count; i++)
        {
            var productLayer = layerList[i] as ProductLayer;
            if (productLayer.getLayerId().Equals(layerId))
            {
                var objectList = productLayer.getObjectList();
                for (int j = 0; j < objectList.Count; j++)
                {
                    var productPic = objectList[j] as ProductPic;
                    if (productPic.getObjectId().Equals(objectId))
                    {
                        return productPic;
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 取得指定的类型为3的物件
    /// </summary>
    public static ProductPic findObject3ByLayerId(string layerId)
    {
        // Same search as getType3ObjectByLayer, but returns null instead of throwing when no
        // product is loaded. An object qualifies only when its type is "3" and its editLayerID
        // equals the layer's own id.
        if (product != null)
        {
            var layerList = product.getLayerList();
            for (int i = 0; i < layerList.Count; i++)
            {
                var productLayer = layerList[i] as ProductLayer;
                if (productLayer.getLayerId().Equals(layerId))
                {
                    var objectList = productLayer.getObjectList();
                    int j = 0;
                    ProductPic productPic = null;
                    for (j = 0; j < objectList.Count; j++)
                    {
                        productPic = objectList[j] as ProductPic;
                        if (productPic.getType().Equals("3") && productPic.getEditLayerID().Equals(layerId))
                        {
                            return productPic;
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 进行总体关联，将此层引用中的持有限制大小的所有图片进行关联
    /// </summary>
    public static void setLinkLimitScale(double limitScale, string layerId)
    {
        // Copies limitScale to every disabled type "3" object, in any layer, whose editLayerID
        // equals layerId, so the linked copies of an editable image share its size limit.
        try
        {
            if (product != null)
            {
                var layerList = product.getLayerList();
                for (int i = 0; i < layerList.Count; i++)
                {
                    var productLayer = layerList[i] as ProductLayer;
                    var objectList = productLayer.getObjectList();
                    for (int j = 0; j < objectList.Count; j++)
                    {
                        var productPic = objectList[j] as ProductPic;
                        // All three conditions are string comparisons, so a missing (null) type,
                        // editLayerID or disabled value throws and lands in the catch below.
                        if (productPic.getType().Equals("3") && productPic.getEditLayerID().Equals(layerId) && productPic.getDisabled().Equals("disabled"))
                        {
                            productPic.limitScale = limitScale;
                            // For shoes with several pictures, the limit is also written to the
                            // first PicInfo, because that is where those objects keep their image
                            // state.
                            if (product.Category.Equals(CategoryType.SHOE) && isMorePic)
                            {
                                if (productPic.chartletTexArr.Count > 0)
                                {
                                    var picInfo = productPic.chartletTexArr[0] as PicInfo;
                                    picInfo.limitScale = (float)limitScale;
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            // A failure clears the isLoading flags on four controllers, so the UI does not stay
            // stuck in its loading state, and logs the exception.
            Model2DCtl.isLoading = false;
            CameraMove.isLoading = false;
            TypeCtl.isLoading = false;
            CreateLayerPic.isLoading = false;
            Debug.Log(e);
        }
    }

    /// <summary>
    /// 统一设置类型为3的物件的信息
    /// </summary>
    public static void setAllObject3PicInfo(Texture2D tex, string picId)
    {
        // Applies one texture to every type "3" object of the product: stores its size, stores
        // picId for shoes, and computes limitScale per object from its layer's image setting.
        if (product != null)
        {
            var layerList = product.getLayerList();
            for (int i = 0; i < layerList.Count; i++)
            {
                var productLayer = layerList[i] as ProductLayer;
                var objectList = productLayer.getObjectList();
                for (int j = 0; j < objectList.Count; j++)
                {
                    var productPic = objectList[j] as ProductPic;
                    if (productPic.getType().Equals("3") && tex != null)
                    {
                        productPic.picWidth = tex.width;
                        productPic.picHeight = tex.height;
                        if (product.Category.Equals(CategoryType.SHOE))
                        {
                            productPic.picId = picId;
                        }
                        // A zero scale means the layer has no ImageSetting, so limitScale is left
                        // unchanged and nothing is linked.
                        var scale = getImageSettingScale(productLayer.getLayerId());
                        if (scale != 0)
                        {
                            // The shorter side drives the limit. For example, a 1000x2000 texture
                            // with scale 0.5 gives 850 / 1000 * 1.53846155 * 0.5 ≈ 0.654; a square
                            // texture takes the height branch, which gives the same value.
                            if (tex.width < tex.height)
                            {
                                productPic.limitScale = imageSizeLimit / tex.width * 1.53846155f * scale;
                            }
                            else
                            {
                                productPic.limitScale = imageSizeLimit / tex.height * 1.53846155f * scale;
                            }
                            // Linking uses the object's own layer id, so disabled copies whose
                            // editLayerID points at this layer receive the same limit.
                            setLinkLimitScale(productPic.limitScale, productPic.getLayerId());
                        }
                    }
                }
            }
        }
    }



    /// <summary>
    /// 设置对象物件信息
    /// </summary>

    public static void setObject3PicInfo(ProductPic @object, Texture2D tex)
    {
    
        // Sets size and limitScale for one type "3" object. It does nothing when no product is
        // loaded, the object is of another type, or tex is null.
        if (product != null && @object.getType().Equals("3") && tex != null)
        {
            Debug.Log("setObject3PicInfo");
            @object.picWidth = tex.width;
            @object.picHeight = tex.height;
            // A zero scale means no ImageSetting matched the object's layer, so only width and
            // height are stored.
            var scale = getImageSettingScale(@object.getLayerId());
            if (scale != 0)
            {
                PicInfo picInfo = null;
                // Shoes with several pictures store the limit on the first PicInfo, and only when
                // one exists.
                if (product.Category.Equals(CategoryType.SHOE) && isMorePic)
                {
                    if (@object.chartletTexArr.Count > 0)
                    {
                        picInfo = @object.chartletTexArr[0] as PicInfo;
                        if (tex.width < tex.height)
                        {
                            picInfo.limitScale = (float)(imageSizeLimit / tex.width * 1.53846155f * scale);
                        }
                        else
                        {
                            picInfo.limitScale = (float)(imageSizeLimit / tex.height * 1.53846155f * scale);
                        }
                        setLinkLimitScale(picInfo.limitScale, @object.getLayerId());
                    }
                }
                else if (product.Category.Equals(CategoryType.JEANS))
                {
                    // Jeans use the PicInfo at the object's own layerIndex, not the static
                    // layerIndex field; chartletTexArr must already hold an entry at that index.
                    picInfo = @object.chartletTexArr[@object.layerIndex] as PicInfo;
                    if (tex.width < tex.height)
                    {
                        picInfo.limitScale = (float)(imageSizeLimit / tex.width * 1.53846155f * scale);
                    }
                    else
                    {
                        picInfo.limitScale = (float)(imageSizeLimit / tex.height * 1.53846155f * scale);
                    }
                    setLinkLimitScale(picInfo.limitScale, @object.getLayerId());
                }
                else
                {
                    // In every other case the limit is stored on the object itself, with the same
                    // shorter-side formula as above.
                    if (tex.width < tex.height)
                    {
                        @object.limitScale = imageSizeLimit / tex.width * 1.53846155f * scale;
                    }
                    else
                    {
                        @object.limitScale = imageSizeLimit / tex.height * 1.53846155f * scale;
                    }

                    setLinkLimitScale(@object.limitScale, @object.getLayerId());
                }
            }
        }
    }

    /// <summary>
    /// 取得指定id的物件
    /// </summary>
    public static ProductPic findObjectById(ProductLayer layer, String id)
    {
        // Linear search of one layer's objects by objectId; null on no match.
        var objectList = layer.getObjectList();
        for (int i = 0; i < objectList.Count; i++)
        {
            var productPic = objectList[i] as ProductPic;
            if (productPic.getObjectId().Equals(id))
            {
                return productPic;
            }
        }
        return null;
    }

    /// <summary>
    /// 查询指定层中的clone物件
    /// </summary>
    public static ProductPic findCloneObjectByLayerObjId(ProductLayer layer, String objectId)
    {
        // Finds a clone of objectId in the given layer: sourceObjId must equal objectId, mode must
        // be "clone" and type must be "3", and the first such object is returned.
        var objectList = layer.getObjectList();
        for (int i = 0; i < objectList.Count; i++)
        {
            var productPic = objectList[i] as ProductPic;
            if (productPic.getSourceObjId().Equals(objectId) && productPic.getMode().Equals("clone") && productPic.getType().Equals("3"))
            {
                return productPic;
            }
        }
        return null;
    }



    /// <summary>
    /// 查询物件对应的assets图片
    /// </summary>
    public static Sprite getSpriteByAssets(ProductPic @object, string sizeStr)
    {
        // Composes productId_layerId_objectId_materialId, then optionally _colorId, then _sizeStr,
        // and passes that name to getSprite.
        var outerSizeStr = string.Empty;
        var picName = @object.getProductId() + "_" + @object.getLayerId() + "_" + @object.getObjectId() + "_" + @object.getMaterialId();

        // For jeans, the colour id is added whenever the material's type is "changeImg", whatever
        // the object's type.
        if (product.Category.Equals(CategoryType.JEANS))
        {
            outerSizeStr = getValnorixMaterialTypeById(@object.getMaterialId());
            // For example, ids P1, L1, O1, M1, colour C1 and size S2 give "P1_L1_O1_M1_C1_S2" for
            // a "changeImg" material and "P1_L1_O1_M1_S2" otherwise.
            if (outerSizeStr.Equals("changeImg"))
            {
                picName = picName + "_" + @object.getColorId();
            }
            picName = picName + "_" + sizeStr;
            return getSprite(@object, picName);
        }
        else
        {
            // Outside jeans, only objects of type "4" or "2" can get the colour id; type "3" and
            // others always use the name without colour.
            if (@object.getType().Equals("4") || @object.getType().Equals("2"))
            {
                outerSizeStr = getValnorixMaterialTypeById(@object.getMaterialId());
                if (outerSizeStr.Equals("changeImg"))
                {
                    picName = picName + "_" + @object.getColorId();
                }
            }
            picName = picName + "_" + sizeStr;
            return getSprite(@object, picName);
        }
    }


    /// <summary>
    /// 取得Idx_material中的类型
    /// </summary>
    public static string getValnorixMaterialTypeById(string id)
    {
        // Linear search of valnorixMaterialList by id; the list must be set before the first call.
        for (int i = 0; i < valnorixMaterialList.Count; i++)
        {
            var valnorixMaterial = valnorixMaterialList[i] as ValnorixMaterial;
            if (valnorixMaterial.id.Equals(id))
            {
                return valnorixMaterial.type;
            }
        }
        // No match returns an empty string, which never equals "changeImg", so callers then leave
        // the colour out of the sprite name.
        return string.Empty;
    }



    /// <summary>
    /// Same search as getValnorixMaterialTypeById, but returns the material's actionType; empty
    /// string on no match.
    /// </summary>
    public static string getValnorixMaterialActionTypeById(string id)
    {
        for (int i = 0; i < valnorixMaterialList.Count; i++)
        {
            var valnorixMaterial = valnorixMaterialList[i] as ValnorixMaterial;
            if (valnorixMaterial.id.Equals(id))
            {
                return valnorixMaterial.actionType;
            }
        }
        return string.Empty;
    }


    /// <summary>
    /// 查询assets中图片
    /// </summary>
    public static Sprite getSpriteByAssets(String picName)
    {
        // Passing null means no object's load-source flag is updated.
        return getSprite(null, picName);
    }

    /// <summary>
    /// 通过layerId查询所在Product对象中的下标
    /// </summary>
    public static int findLayerIndexBylayerId(String layerId)
    {
        // Returns the position of the first layer whose id matches.
        var layerList = product.getLayerList();
        for (int i = 0; i < layerList.Count; i++)
        {
            var productLayer = layerList[i] as ProductLayer;
            if (productLayer.getLayerId().Equals(layerId))
            {
                return i;
            }
        }
        // A missing layer also gives 0, so the result alone cannot tell a miss from the first
        // layer.
        return 0;
    }





    /// <summary>
    /// 通过layerId查询产品的Layer对象
    /// </summary>

    public static ProductLayer findLayerBylayerId(String layerId)
    {
        // Returns the first layer with the given id, or null.
        var layerList = product.getLayerList();
        for (int i = 0; i < layerList.Count; i++)
        {
            var productLayer = layerList[i] as ProductLayer;
            if (productLayer.getLayerId().Equals(layerId))
            {
                return productLayer;
            }
        }
        return null;
    }


    /// <summary>
    /// 取得ImageSetting中的缩放值
    /// </summary>

    public static double getImageSettingScale(String layerId)
    {
        // Returns clipRectWidth / picWidth of the first ImageSetting whose id equals layerId; the
        // picture width is the one setMaskRect writes, so that method should run first.
        var imageSetting = imageSettingList;
        for (int i = 0; i < imageSetting.Count; i++)
        {
            var imageSettingItem = imageSetting[i] as ImageSetting;
            if (imageSettingItem.getId().Equals(layerId))
            {
                return imageSettingItem.getClipRectWidth() / imageSettingItem.getPicWidth();
            }
        }
        // No match returns 0, which the limitScale setters take as "no setting" and skip.
        return 0.0f;
    }

    /// <summary>
    /// 对物件进行位置偏移调整
    /// </summary>
    public static void setOffset(ProductPic @object, Texture2D tex, String layerId, String sizeStrIn)
    {
        // Aligns @object's offset and scale to the first type "3" reference object in layer
        // layerId, using where the two sprites sit in the asset atlas. Jeans products are skipped
        // entirely.
        var layerList = product.getLayerList();
        if (!product.Category.Equals(CategoryType.JEANS))
        {
            for (int i = 0; i < layerList.Count; i++)
            {
                var productLayer = layerList[i] as ProductLayer;
                if (productLayer.getLayerId().Equals(layerId))
                {
                    var objectList = productLayer.getObjectList();
                    for (int j = 0; j < objectList.Count; j++)
                    {
                        var productPic = objectList[j] as ProductPic;
                        if (productPic.getType().Equals("3"))
                        {
                            if (tex != null)
                            {
                                // The reference sprite is loaded with the same size suffix as the
                                // target, so the two texture rects come from the same asset set.
                                var spr = getSpriteByAssets(productPic, sizeStrIn);
                                Sprite outerSpr = null;
                                if (spr != null)
                                {
                                    try
                                    {
                                        // A clone has no sprite of its own, so the sprite of its
                                        // source object in the clone's own layer is used.
                                        if (!@object.getMode().Equals("clone"))
                                        {
                                            outerSpr = getSpriteByAssets(@object, sizeStrIn);
                                        }
                                        else
                                        {

                                            outerSpr = getSpriteByAssets(findObjectById(findLayerBylayerId(@object.getLayerId()), @object.getSourceObjId()), sizeStrIn);
                                        }
                                        PicInfo outerPicInfo = null;
                                        PicInfo innerPicInfo = null;
                                        // Any value other than "n" selects the flipped layout,
                                        // where right edges are aligned instead of left edges.
                                        if (productPic.getRespectInsideOutsideFlip().Equals("n"))
                                        {
                                            if (product.Category.Equals(CategoryType.SHOE) && isMorePic)
                                            {
                                                if (@object.chartletTexArr.Count > 0 && productPic.chartletTexArr.Count > 0)
                                                {
                                                    outerPicInfo = @object.chartletTexArr[0] as PicInfo;
                                                    innerPicInfo = productPic.chartletTexArr[0] as PicInfo;
                                                    outerPicInfo.scale = innerPicInfo.scale;
                                                    // The x gap in atlas pixels is scaled by 800 / outer
                                                    // sprite width and then divided by 800. For example,
                                                    // outer x 300, reference x 100 and outer width 400
                                                    // give 200 * 2 / 800 = 0.5, added to the reference
                                                    // uvX.
                                                    outerPicInfo.uvX = (outerSpr.textureRect.x - spr.textureRect.x) * (800 / outerSpr.rect.width) / 800 + innerPicInfo.uvX;
                                                    // The y gap is divided by 800 without the width
                                                    // factor, and 0.005 is subtracted after adding the
                                                    // reference uvY; for example, a gap of 80 gives 0.1,
                                                    // so uvY becomes reference uvY + 0.095.
                                                    var h = (outerSpr.textureRect.y - spr.textureRect.y) / 800;
                                                    outerPicInfo.uvY = (float)(innerPicInfo.uvY + h - 0.005);
                                                }
                                            }
                                            else
                                            {
                                                // The target takes the reference's scale before its
                                                // UVs are offset, so both images keep the same size.
                                                @object.scale = productPic.scale;
                                                @object.uvX = (outerSpr.textureRect.x - spr.textureRect.x) * (800 / outerSpr.rect.width) / 800 + productPic.uvX;
                                                //**多出偏移调整的数据
                                                var h = (outerSpr.textureRect.y - spr.textureRect.y) / 800;
                                                @object.uvY = productPic.uvY + h - 0.005f;
                                            }
                                        }
                                        else
                                        {
                                            //**反穿状态
                                            if (product.Category.Equals(CategoryType.SHOE) && isMorePic)
                                            {
                                                if (@object.chartletTexArr.Count > 0 && productPic.chartletTexArr.Count > 0)
                                                {
                                                    outerPicInfo = @object.chartletTexArr[0] as PicInfo;
                                                    innerPicInfo = productPic.chartletTexArr[0] as PicInfo;
                                                    outerPicInfo.scale = innerPicInfo.scale;
                                                    // Right edges are compared and the difference is
                                                    // negated. For example, reference x 100 with width
                                                    // 500 (right edge 600) and outer x 300 with width
                                                    // 200 (right edge 500) give -100 * 4 / 800 = -0.5.
                                                    outerPicInfo.uvX = (float)(-1 * ((spr.textureRect.x + spr.textureRect.width) - (outerSpr.textureRect.x + outerSpr.textureRect.width)) * (800 / outerSpr.rect.width) / 800) + innerPicInfo.uvX;
                                                    var h = (outerSpr.textureRect.y - spr.textureRect.y) / 800;
                                                    outerPicInfo.uvY = (float)(innerPicInfo.uvY + h - 0.005);
                                                }
                                            }
                                            else
                                            {
                                                @object.scale = productPic.scale;
                                                @object.uvX = (float)(-1 * ((spr.textureRect.x + spr.textureRect.width) - (outerSpr.textureRect.x + outerSpr.textureRect.width)) * (800 / outerSpr.rect.width) / 800) + productPic.uvX;
                                                var h = (outerSpr.textureRect.y - spr.textureRect.y) / 800;
                                                @object.uvY = productPic.uvY + h - 0.005f;
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // A null outer sprite or a missing PicInfo throws here;
                                        // the error is logged and the object keeps its previous
                                        // offsets.
                                        Debug.Log("objectSTex error setOffset执行过程中获取错误");
                                        Debug.Log(e);
                                    }
                                }
                                spr = null;
                                outerSpr = null;
                                // Releases the textures loaded for the comparison once both
                                // references are cleared; this runs only when tex was non-null.
                                Resources.UnloadUnusedAssets();
                            }
                            // Only the first type "3" object in the layer is used as the
                            // reference, even when tex is null.
                            break;
                        }
                    }
                    // Stops after the first layer whose id matches.
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 创建物件
    /// </summary>
    public static UnityEngine.GameObject bulidSprite(int sortingOrder, string sprName, Sprite spr, string shaderName, Rect rect)
    {

        //实例化一个新的层物件
        var spriteRenderObject = new GameObject(sprName);
        // Creates the renderer by type name and fetches it back by name.
        spriteRenderObject.AddComponent("SpriteRenderer");
        var spriteRenderer = (SpriteRenderer)spriteRenderObject.GetComponent("SpriteRenderer");
        //获取当前的层数，并赋值给类型为3的层级
        spriteRenderer.sortingOrder = sortingOrder;
        spriteRenderer.sprite = spr;
        // Each call creates a new Material from the named shader, so sprites built here never
        // share a material instance.
        spriteRenderer.sharedMaterial = new Material(Shader.Find(shaderName));
        // A new GameObject starts at the world origin, so the result sits at (rect.x, rect.y).
        spriteRenderObject.transform.position = new Vector3(spriteRenderObject.transform.position.x + rect.x, spriteRenderObject.transform.position.y + rect.y, spriteRenderObject.transform.position.z);
        return spriteRenderObject;
    }

    /// <summary>
    /// Wraps the whole texture in a centre-pivot sprite and places it at (rect.x, rect.y).
    /// </summary>
    public static UnityEngine.GameObject bulidSpriteFromTex(string sprName, Texture2D spriteTex, string shaderName, Rect rect)
    {
        Sprite spr = Sprite.Create(spriteTex, new Rect(0, 0, spriteTex.width, spriteTex.height), new Vector2(0.5f, 0.5f));
        spr.name = sprName;
        // A sorting order of -1 draws this sprite behind sprites with order 0 or higher in the
        // same sorting layer.
        var orderNumber = -1;
        //实例化一个新的层物件
        var spriteRenderObject = new GameObject(sprName);
        spriteRenderObject.AddComponent("SpriteRenderer");
        var spriteRenderer = (SpriteRenderer)spriteRenderObject.GetComponent("SpriteRenderer");
        //获取当前的层数，并赋值给类型为3的层级
        spriteRenderer.sortingOrder = orderNumber;
        spriteRenderer.sprite = spr;
        // As in bulidSprite, each object gets its own new Material.
        spriteRenderer.sharedMaterial = new Material(Shader.Find(shaderName));
        spriteRenderObject.transform.position = new Vector3(rect.x, rect.y, spriteRenderObject.transform.position.z);
        return spriteRenderObject;
    }

    /// <summary>
    /// 设置遮罩大小
    /// </summary>
    public static void setMaskRect(ImageSetting imageSettingItem, String position)
    {
        try
        {

            // With at most one mask point, one mask sprite named productId_MASK_position sets the
            // picture size; if it is missing, the size is left unchanged.
            if (imageSettingItem.imageMaskPointList.Count <= 1)
            {
                var maskSpr = getSpriteByAssets(product.getProductId() + "_MASK_" + position);
                if (maskSpr != null)
                {
                    imageSettingItem.setPicHeight(maskSpr.rect.height);
                    imageSettingItem.setPicWidth(maskSpr.rect.width);
                }
                maskSpr = null;
            }
            else
            {
                // With several points, the size becomes the bounding box of all part masks, each
                // placed at its point. For example, a 300x200 mask at (0,0) and a 300x200 mask at
                // (250,50) give 550x250.
                var maxX = 0.0;
                var maxY = 0.0;
                for (var i = 0; i < imageSettingItem.imageMaskPointList.Count; i++)
                {
                    var imageMaskPoint = imageSettingItem.imageMaskPointList[i] as ImageMaskPoint;
                    // Part masks are numbered from 1, so point i uses the suffix _(i + 1).
                    var maskSpr = getSpriteByAssets(product.getProductId() + "_MASK_" + position + "_" + (i + 1));
                    if (maskSpr != null)
                    {
                        // Keeps the running maximum of right edges; missing sprites add nothing,
                        // so if none are found the size becomes 0x0.
                        if (!(maxX >= maskSpr.rect.width + imageMaskPoint.getX()))
                        {
                            maxX = maskSpr.rect.width + imageMaskPoint.getX();
                        }
                        if (!(maxY >= maskSpr.rect.height + imageMaskPoint.getY()))
                        {
                            maxY = maskSpr.rect.height + imageMaskPoint.getY();
                        }

                    }
                    maskSpr = null;
                }
                imageSettingItem.setPicHeight(maxY);
                imageSettingItem.setPicWidth(maxX);
            }
        }
        catch (Exception e)
        {
            // Logs the error and clears three controllers' isLoading flags.
            Debug.Log(e);

            Model2DCtl.isLoading = false;
            CameraMove.isLoading = false;
            CreateLayerPic.isLoading = false;
        }
    }

    /// <summary>
    /// 进行范围起始结束控制 
    /// 进行控制压入
    /// 控制上下左右范围，为整数
    /// </summary>
    public static bool limitCtlScale(ProductPic @object, Texture2D tex, double scale)
    {
        // Clamps the image offset into the clip area of @object for some categories, then reports
        // whether scale is allowed. The clamping happens even when the result is false.
        var isAllow = true;
        // The four bounds are in view pixels: clip coordinates are converted with rect / 520, and
        // image sizes with scale * rect / 800.
        double ctlTop = 0, ctlDown = 0, ctlLeft = 0, ctlRight = 0;
        double texW = tex.width, texH = tex.height;
        //针对抱枕的范围进一步限制，无法填满
        if (product.Category.Equals(CategoryType.PILLOW) || product.Category.Equals(CategoryType.PHONE_SHELL)
            || product.Category.Equals(CategoryType.SWEATER) || product.Category.Equals(CategoryType.SHIRT))
        {
            if (@object.limitScale != 0)
            {
                // A non-zero limitScale shrinks or grows the effective texture size before the
                // bounds are computed; zero means no limit is applied.
                texW = texW * @object.limitScale;
                texH = texH * @object.limitScale;
            }
            // For example, clipRectX 104 with rect width 400 gives ctlLeft = 104 * 400 / 520 = 80.
            ctlLeft = @object.clipRectX * (@object.rect.width / 520) * 1;
            ctlRight = (texW * @object.scale * (@object.rect.width / 800) - ((@object.clipRectX * 1 + @object.clipRectWidth * 1) * (@object.rect.width / 520)));
            ctlDown = ((texH * @object.scale * (@object.rect.height / 800)) - ((@object.rect.height * (520 / @object.rect.height) - @object.clipRectY) * (@object.rect.height / 520))) * 1;
            // The term rect.height * (520 / rect.height) is 520 up to float rounding, so ctlTop is
            // the space below the clip rect's bottom edge, in view pixels.
            ctlTop = ((@object.rect.height * (520 / @object.rect.height)) - (@object.clipRectY + @object.clipRectHeight)) * (@object.rect.height / 520) * 1;
            // The four branches depend on whether the scaled image covers the sprite rect in width
            // and in height.
            if (texW * @object.scale * (@object.rect.width / 800) >= @object.spriteRect.width && texH * @object.scale * (@object.rect.height / 800) >= @object.spriteRect.height)
            {
                // uvY * 800 * rect.height / 800 is the offset in view pixels; when it lies outside
                // [-ctlDown, ctlTop], uvY is snapped back to ctlTop.
                if (((@object.uvY * 800 * (@object.rect.height / 800)) < -ctlDown || (@object.uvY * 800 * (@object.rect.height / 800)) > ctlTop))
                {
                    @object.uvY = ctlTop / (800 * (@object.rect.height / 800));
                }
                if ((@object.uvX * 800 * (@object.rect.width / 800)) < -ctlRight || (@object.uvX * 800 * (@object.rect.width / 800)) > ctlLeft)
                {
                    // For example, with rect width 400 and ctlLeft 80, any uvX above 0.2 (80 px)
                    // is reset to 80 / 400 = 0.2.
                    @object.uvX = ctlLeft / (800 * (@object.rect.width / 800));
                }
            }
            else if (texW * @object.scale * (@object.rect.width / 800) >= @object.spriteRect.width && texH * @object.scale * (@object.rect.height / 800) < @object.spriteRect.height)
            {
                // When the image is shorter than the sprite, the comparisons on that axis are
                // reversed.
                if (((@object.uvY * 800 * (@object.rect.height / 800)) > -ctlDown || (@object.uvY * 800 * (@object.rect.height / 800)) < ctlTop))
                {
                    @object.uvY = ctlTop / (800 * (@object.rect.height / 800));
                }
                if ((@object.uvX * 800 * (@object.rect.width / 800)) < -ctlRight || (@object.uvX * 800 * (@object.rect.width / 800)) > ctlLeft)
                {
                    @object.uvX = ctlLeft / (800 * (@object.rect.width / 800));
                }
            }
            else if (texW * @object.scale * (@object.rect.width / 800) < @object.spriteRect.width && texH * @object.scale * (@object.rect.height / 800) >= @object.spriteRect.height)
            {
                if (((@object.uvY * 800 * (@object.rect.height / 800)) < -ctlDown || (@object.uvY * 800 * (@object.rect.height / 800)) > ctlTop))
                {
                    @object.uvY = ctlTop / (800 * (@object.rect.height / 800));
                }
                // When the image is narrower than the sprite, the x comparisons are reversed in
                // the same way.
                if ((@object.uvX * 800 * (@object.rect.width / 800)) > -ctlRight || (@object.uvX * 800 * (@object.rect.width / 800)) < ctlLeft)
                {
                    @object.uvX = ctlLeft / (800 * (@object.rect.width / 800));
                }
            }
            else
            {
                if (((@object.uvY * 800 * (@object.rect.height / 800)) > -ctlDown || (@object.uvY * 800 * (@object.rect.height / 800)) < ctlTop))
                {
                    @object.uvY = ctlTop / (800 * (@object.rect.height / 800));
                }
                if ((@object.uvX * 800 * (@object.rect.width / 800)) > -ctlRight || (@object.uvX * 800 * (@object.rect.width / 800)) < ctlLeft)
                {
                    @object.uvX = ctlLeft / (800 * (@object.rect.width / 800));
                }
            }
        }
        else if (product.Category.Equals(CategoryType.JEANS))
        {
            // Jeans clamp the PicInfo at the object's layerIndex, using that picture's own size,
            // limitScale, scale and offsets, and skip the step when it is empty.
            if (@object.chartletTexArr.Count > 0)
            {
                var picInfo = @object.chartletTexArr[@object.layerIndex] as PicInfo;
                if (picInfo.isEmpty != true)
                {
                    texW = picInfo.pic.width;
                    texH = picInfo.pic.height;
                    if (picInfo.limitScale != 0)
                    {
                        texW = texW * picInfo.limitScale;
                        texH = texH * picInfo.limitScale;
                    }
                    ctlLeft = @object.clipRectX * (@object.rect.width / 520) * 1;
                    ctlRight = ((texW * picInfo.scale * (@object.rect.width / 800)) - ((@object.clipRectX * 1 + @object.clipRectWidth * 1) * (@object.rect.width / 520)));
                    ctlDown = (((texH * picInfo.scale * (@object.rect.height / 800)) - ((@object.rect.height * (520 / @object.rect.height) - @object.clipRectY) * (@object.rect.height / 520))) * 1);
                    ctlTop = ((@object.rect.height * (520 / @object.rect.height)) - (@object.clipRectY + @object.clipRectHeight)) * (@object.rect.height / 520) * 1;
                    if (texW * picInfo.scale * (@object.rect.width / 800) >= @object.spriteRect.width && texH * picInfo.scale * (@object.rect.height / 800) >= @object.spriteRect.height)
                    {

                        if (((picInfo.uvY * 800 * (@object.rect.height / 800)) < -ctlDown || (picInfo.uvY * 800 * (@object.rect.height / 800)) > ctlTop))
                        {

                            picInfo.uvY = (float)(ctlTop / (800 * (@object.rect.height / 800)));
                        }
                        if ((picInfo.uvX * 800 * (@object.rect.width / 800)) < -ctlRight || (picInfo.uvX * 800 * (@object.rect.width / 800)) > ctlLeft)
                        {
                            Debug.Log("error ");
                            picInfo.uvX = (float)(ctlLeft / (800 * (@object.rect.width / 800)));
                        }
                    }
                    else if (texW * picInfo.scale * (@object.rect.width / 800) >= @object.spriteRect.width && texH * picInfo.scale * (@object.rect.height / 800) < @object.spriteRect.height)
                    {
                        if (((picInfo.uvY * 800 * (@object.rect.height / 800)) > -ctlDown || (picInfo.uvY * 800 * (@object.rect.height / 800)) < ctlTop))
                        {
                            picInfo.uvY = (float)(ctlTop / (800 * (@object.rect.height / 800)));
                        }
                        if ((picInfo.uvX * 800 * (@object.rect.width / 800)) < -ctlRight || (picInfo.uvX * 800 * (@object.rect.width / 800)) > ctlLeft)
                        {
                            Debug.Log("error ");
                            picInfo.uvX = (float)(ctlLeft / (800 * (@object.rect.width / 800)));
                        }
                    }
                    else if (texW * picInfo.scale * (@object.rect.width / 800) < @object.spriteRect.width && texH * picInfo.scale * (@object.rect.height / 800) >= @object.spriteRect.height)
                    {
                        if (((picInfo.uvY * 800 * (@object.rect.height / 800)) < -ctlDown || (picInfo.uvY * 800 * (@object.rect.height / 800)) > ctlTop))
                        {
                            picInfo.uvY = (float)(ctlTop / (800 * (@object.rect.height / 800)));
                        }
                        if ((picInfo.uvX * 800 * (@object.rect.width / 800)) > -ctlRight || (picInfo.uvX * 800 * (@object.rect.width / 800)) < ctlLeft)
                        {
                            picInfo.uvX = (float)(ctlLeft / (800 * (@object.rect.width / 800)));
                        }
                    }
                    else
                    {
                        if (((picInfo.uvY * 800 * (@object.rect.height / 800)) > -ctlDown || (picInfo.uvY * 800 * (@object.rect.height / 800)) < ctlTop))
                        {
                            picInfo.uvY = (float)(ctlTop / (800 * (@object.rect.height / 800)));
                        }
                        if ((picInfo.uvX * 800 * (@object.rect.width / 800)) > -ctlRight || (picInfo.uvX * 800 * (@object.rect.width / 800)) < ctlLeft)
                        {
                            picInfo.uvX = (float)(ctlLeft / (800 * (@object.rect.width / 800)));
                        }
                    }
                }
            }
        }
        // Whatever the category, a scale below 0.15 is refused; other categories get only this
        // check, without clamping.
        if (scale < 0.15f)
        {
            isAllow = false;
        }
        return isAllow == true ? true : false;
    }

    /// <summary>
    ///初始化时设置uv
    /// </summary>
    public static void setDefaultUV(ProductPic @object)
    {
        //frontLayer 左中内短纹理资源
        var tempSpr = getSpriteByAssets(@object, "S2");
        // The S2 asset gives the start position: its atlas x/y divided by 800 becomes the first
        // uv.
        PicInfo picInfo = null;
        if (tempSpr != null)
        {
            if (product.Category.Equals(CategoryType.SHOE) && isMorePic)
            {
                // Shoes with several pictures work on the first PicInfo and skip the step when it
                // is missing or empty.
                if (@object.chartletTexArr.Count > 0)
                {
                    picInfo = @object.chartletTexArr[0] as PicInfo;
                }
                if (picInfo != null && !picInfo.isEmpty)
                {
                    picInfo.uvX = tempSpr.textureRect.x / 800.0f;
                    picInfo.uvY = tempSpr.textureRect.y / 800.0f;
                    if (picInfo.pic.width != 0)
                    {
                        // If the shorter side times limitScale is under 800, scale enlarges it to
                        // exactly 800. For example, a 600x900 picture with limitScale 1 gets scale
                        // 800 / 600 ≈ 1.333.
                        if (picInfo.pic.width < picInfo.pic.height)
                        {
                            if (picInfo.pic.width * picInfo.limitScale < 800)
                            {
                                picInfo.scale = (float)(800 / (picInfo.pic.width * picInfo.limitScale));
                            }
                        }
                        else
                        {
                            if (picInfo.pic.height * picInfo.limitScale < 800)
                            {
                                picInfo.scale = (float)(800 / (picInfo.pic.height * picInfo.limitScale));
                            }
                        }
                    }
                    // Shifts by half the difference between 850 and the sprite size, in 800 units.
                    // For example, x 100 and width 450 give uvX = 0.125 - 200 / 800 = -0.125.
                    picInfo.uvX = picInfo.uvX - (((850 - tempSpr.textureRect.width) / 2) / 800.0f);
                    picInfo.uvY = picInfo.uvY - (((850 - tempSpr.textureRect.height) / 2) / 800.0f);
                }
            }
            else if (!product.Category.Equals(CategoryType.JEANS))
            {
                // All other non-jeans categories store the same values on the object itself, using
                // picWidth and picHeight set earlier by the setters above.
                @object.uvX = tempSpr.textureRect.x / 800.0f;
                @object.uvY = tempSpr.textureRect.y / 800.0f;
                if (@object.picWidth != 0)
                {
                    if (@object.picWidth < @object.picHeight)
                    {
                        if (@object.picWidth * @object.limitScale < 800)
                        {
                            @object.scale = 800.0f / (@object.picWidth * @object.limitScale);
                        }
                    }
                    else
                    {
                        if (@object.picHeight * @object.limitScale < 800)
                        {
                            @object.scale = 800.0f / (@object.picHeight * @object.limitScale);
                        }
                    }
                }
                @object.uvX = @object.uvX - (((850 - tempSpr.textureRect.width) / 2) / 800.0f);
                @object.uvY = @object.uvY - (((850 - tempSpr.textureRect.height) / 2) / 800.0f);
            }
            else
            {
                // Jeans use the non-empty PicInfo at the object's layerIndex; scale is reset to 1
                // first, so an earlier value cannot carry over.
                picInfo = getPicInfo(@object);
                if (picInfo != null)
                {
                    picInfo.uvX = tempSpr.textureRect.x / 800.0f;
                    picInfo.uvY = tempSpr.textureRect.y / 800.0f;
                    picInfo.scale = 1;
                    if (picInfo.pic.width != 0)
                    {
                        if (picInfo.pic.width < picInfo.pic.height)
                        {
                            if (picInfo.pic.width * picInfo.limitScale < 800)
                            {
                                picInfo.scale = (float)(800 / (picInfo.pic.width * picInfo.limitScale));
                            }
                        }
                        else
                        {
                            if (picInfo.pic.height * picInfo.limitScale < 800)
                            {
                                picInfo.scale = (float)(800 / (picInfo.pic.height * picInfo.limitScale));
                            }
                        }
                    }
                    picInfo.uvX = picInfo.uvX - (((850 - tempSpr.textureRect.width) / 2) / 800.0f);
                    picInfo.uvY = picInfo.uvY - (((850 - tempSpr.textureRect.height) / 2) / 800.0f);
                    //裤子的这里，缩放2级
                    double addX = 0.0f, addY = 0.0f;
                    // The picture is then shrunk to 0.2 of its fitted scale, and the offset moves
                    // by half the size lost, so the picture stays centred.
                    if (picInfo.limitScale != 0)
                    {
                        // addX = (size * scale - size * scale * 0.2) / 2 = 0.4 * size * scale. For
                        // example, a 600-pixel width with limitScale 1 and scale 1.333 gives addX
                        // = 320, so uvX grows by 0.4.
                        addX = (((picInfo.pic.width * picInfo.limitScale) * picInfo.scale) - ((picInfo.pic.width * picInfo.limitScale) * (picInfo.scale * 0.2f))) / 2;
                        addY = (((picInfo.pic.height * picInfo.limitScale) * picInfo.scale) - ((picInfo.pic.height * picInfo.limitScale) * (picInfo.scale * 0.2f))) / 2;
                    }
                    else
                    {
                        addX = ((picInfo.pic.width * picInfo.scale) - (picInfo.pic.width * (picInfo.scale * 0.2f))) / 2;
                        addY = ((picInfo.pic.height * picInfo.scale) - (picInfo.pic.height * (picInfo.scale * 0.2f))) / 2;
                    }
                    picInfo.uvX = (float)(picInfo.uvX + (addX / 800.0f));
                    picInfo.uvY = (float)(picInfo.uvY + (addY / 800.0f));
                    picInfo.scale = picInfo.scale * 0.2f;
                    // Clamps the new offsets into the clip area; the allowed result is not used
                    // here.
                    limitCtlScale(@object, picInfo.pic, picInfo.scale);
                }
            }
        }
    }

    /// <summary>
    /// 查询Object的图片索引序号
    /// </summary>
    public static int getChartletTexIndex(ProductPic @object)
    {
        // Reads the picture index from the set id: "A" gives 0, "A-2" gives 1, and three or more
        // parts give 0.
        var setId = @object.getSetId();
        var setIds = setId.Split('-');
        if (setIds.Length == 1)
        {
            return 0;
        }
        else if (setIds.Length == 2)
        {
            // The second part must be an integer string, or int.Parse throws FormatException.
            return int.Parse(setIds[1]) - 1;
        }
        return 0;
    }

    /// <summary>
    /// 查询子层级类型为3的物件
    /// </summary>
    public static ProductPic getType3Object()
    {
        // Uses the static layerIndex to pick the layer, then returns its first type "3" object
        // whose editLayerID equals that layer's id.
        var layerList = product.getLayerList();
        if (layerList == null || layerIndex < 0)
        {
            return null;
        }
        // An index at or beyond the list's Count throws in the ArrayList indexer; only a negative
        // index is guarded.
        var productLayer = layerList[layerIndex] as ProductLayer;
        if (productLayer == null)
        {
            return null;
        }
        var objectList = productLayer.getObjectList();
        if (objectList == null)
        {
            return null;
        }
        var l = 0;
        ProductPic productPic = null;
        for (l = 0; l < objectList.Count; l++)
        {
            // Unlike the other searches, null entries and non-ProductPic entries are skipped here
            // instead of throwing.
            productPic = objectList[l] as ProductPic;
            if (productPic != null && productPic.getType().Equals("3") && productPic.getEditLayerID().Equals(productLayer.getLayerId()))
            {
                return productPic;
            }
        }
        return null;
    }
    /// <summary>
    /// 查询此层下的参考对象
    /// </summary>
    public static ProductPic getType3ObjectByLayer(string layerId)
    {
        // Finds the reference image of a layer: the first type "3" object whose editLayerID equals
        // the layer's id. It requires a loaded product.
        var layerList = product.getLayerList();
        for (var i = 0; i < layerList.Count; i++)
        {
            var productLayer = layerList[i] as ProductLayer;
            if (productLayer.getLayerId().Equals(layerId))
            {
                var objectList = productLayer.getObjectList();
                for (var j = 0; j < objectList.Count; j++)
                {
                    var productPic = objectList[j] as ProductPic;
                    if (productPic.getType().Equals("3") && productPic.getEditLayerID().Equals(productLayer.getLayerId()))
                    {
                        return productPic;
                    }
                }
            }
        }
        return null;
    }


    /// <summary>
    /// 进行本地缓存检测是否需要删除
    /// </summary>
    public static bool cacheCheck(string path, string fileName)
    {
        // Creates the folder if it does not exist, so GetFiles never fails on a missing directory.
        Directory.CreateDirectory(path);
        var filelist = Directory.GetFiles(path);
        for (var i = 0; i < filelist.Length; i++)
        {
            // Takes the text after the last '/' as the file name; for example, fileName "P1"
            // matches "P1.unity3d".
            var filenameTemp = filelist[i].Split('/');
            if (filenameTemp[filenameTemp.Length - 1].Equals(fileName + ".unity3d"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts only files directly in the model folder; PNG subfolders are not counted.
    /// </summary>
    public static bool cacheCheckIsFull()
    {
        var filelist = Directory.GetFiles(Application.persistentDataPath + "/cache/model/");
        // Ten or more files mean the cache is full.
        if (filelist.Length >= 10)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Directory.GetFiles returns top-level files only, so the per-product PNG folders used by
    /// getSprite's fallback survive; Unity's own asset bundle cache is cleared as well.
    /// </summary>
    public static void clearAllModel()
    {
        Directory.CreateDirectory(Application.persistentDataPath + "/cache/model/");
        var filelist = Directory.GetFiles(Application.persistentDataPath + "/cache/model/");
        for (var i = 0; i < filelist.Length; i++)
        {
            File.Delete(filelist[i]);
        }
        UnityEngine.Caching.CleanCache();
    }



    /// <summary>
    /// 进行相应的加载
    /// </summary>
    public static bool isLoadModelFromCache(string modelName)
    {
        // A hit means the bundle file is already on disk and no network load is needed.
        if (cacheCheck(Application.persistentDataPath + "/cache/model", modelName))
        {
            ///进行本地加载
            Debug.Log("需要从本地进行加载");
            return true;
        }
        else
        {
            // Runs after cacheCheck has created the folder, so GetFiles below does not fail on a
            // missing path.
            if (cacheCheckIsFull())
            {
                var filelist = Directory.GetFiles(Application.persistentDataPath + "/cache/model/");
                // Picks the file with the earliest creation time; on a tie the first one listed is
                // kept.
                var creatTime = File.GetCreationTime(filelist[0]);
                var deleteFileName = filelist[0];
                for (var i = 0; i < filelist.Length; i++)
                {
                    if (DateTime.Compare(creatTime, File.GetCreationTime(filelist[i])) > 0)
                    {
                        creatTime = File.GetCreationTime(filelist[i]);
                        deleteFileName = filelist[i];
                    }
                }
                // Exactly one file is evicted, which makes room for the download that a false
                // result leads to.
                File.Delete(deleteFileName);
                UnityEngine.Caching.CleanCache();
            }
            //进行网络加载
            Debug.Log("需要从网络中进行加载");
            return false;
        }
    }

    /// <summary>
    /// 控制两个颜色的图片
    /// </summary>
    public static bool isSingleSign()
    {
        // Counts colour sets whose id is S013 or S014.
        var cList = colorSetList;
        var length = 0;
        for (var i = 0; i < cList.Count; i++)
        {
            var colorSet = cList[i] as ColorSet;
            if (colorSet.getId().Equals("S013") || colorSet.getId().Equals("S014"))
            {
                length++;
            }
        }
        // Only exactly one match returns true; none or both return false.
        return length == 1 ? true : false;
    }

    /// <summary>
    /// 设置两个颜色的图片，黑白进行判断
    /// </summary>
    public static int getPicCount(ProductPic @object)
    {
        // Builds a bitmask of the pictures in use: bit i is set when entry i is a non-empty
        // PicInfo. For example, non-empty entries 0 and 2 give 1 | 4 = 5.
        int result = 0;
        for (var i = 0; i < @object.chartletTexArr.Count; i++)
        {
            var picInfo = @object.chartletTexArr[i] as PicInfo;
            if (picInfo != null)
            {
                if (picInfo.isEmpty == false)
                {
                    result = result | 1 << i;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 设置两个颜色的图片，黑白进行判断
    /// </summary>
    public static PicInfo getPicInfo(ProductPic @object)
    {
        // Returns the PicInfo at the object's own layerIndex, or null when the list is empty or
        // that entry is empty.
        if (@object.chartletTexArr.Count > 0)
        {
            var picInfo = @object.chartletTexArr[@object.layerIndex] as PicInfo;
            if (!picInfo.isEmpty)
            {
                return picInfo;
            }
        }
        return null;
    }


    /// <summary>
    /// 加关联关系，需要对立面物件进行操作
    /// </summary>
    public static void setLinkTex(ProductPic @object)
    {
        // Copies the object's first picture to every type "3" object in other layers that shares
        // its editLayerID. The source's chartletTexArr must not be empty.
        var layerList = product.getLayerList();
        for (var i = 0; i < layerList.Count; i++)
        {
            var productLayer = layerList[i] as ProductLayer;
            //***********避免同层对象嵌套
            if (!productLayer.getLayerId().Equals(@object.getLayerId()))
            {
                var objectList = productLayer.getObjectList();
                for (var j = 0; j < objectList.Count; j++)
                {
                    var productPic = objectList[j] as ProductPic;
                    if (productPic.getType().Equals("3") && productPic.getEditLayerID().Equals(@object.getEditLayerID()))
                    {
                        PicInfo selfPicInfo = null;
                        PicInfo picInfo = null;
                        string picId = null, picName = null;
                        selfPicInfo = @object.chartletTexArr[0] as PicInfo;
                        picId = selfPicInfo.picId;
                        picName = selfPicInfo.picName;
                        // A target without any picture gets a new PicInfo; an existing first entry
                        // is overwritten with the source's id and name.
                        if (productPic.chartletTexArr.Count == 0)
                        {
                            picInfo = new PicInfo(picId, picName);
                            productPic.chartletTexArr.Add(picInfo);
                        }
                        else
                        {
                            picInfo = productPic.chartletTexArr[0] as PicInfo;
                            picInfo.picId = picId;
                            picInfo.picName = picName;
                        }
                        // The target receives the same texture through setPic, so linked sides
                        // show one image.
                        picInfo.setPic(selfPicInfo.pic);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 是否有多个印花面(左右脚、正反面), 有则显示当前面的标签
    /// </summary>
    public static bool isDouble()
    {
        // True only when a settings list exists and holds more than one entry.
        return imageSettingList != null && imageSettingList.Count > 1;
    }

    public static string getImgTagText(ProductPic @object)
    {
        // Finds the ImageSetting for the object's layer and maps its name to one of six fixed
        // labels.
        ArrayList imgList = imageSettingList;
        if (imgList != null)
        {
            for (var i = 0; i < imgList.Count; i++)
            {
                var imageSetting = imgList[i] as ImageSetting;
                if (imageSetting.getId().Equals(@object.getLayerId()))
                {
                    var name = imageSetting.getName();
                    if (name.Equals("outsideLayer"))
                    {
                        return "右脚外侧";
                    }
                    else if (name.Equals("insideLayer"))
                    {
                        return "右脚内侧";
                    }
                    else if (name.Equals("leftOutsideLayer"))
                    {
                        return "左脚外侧";
                    }
                    else if (name.Equals("leftInsideLayer"))
                    {
                        return "左脚内侧";
                    }
                    else if (name.Equals("frontLayer"))
                    {
                        return "正面";
                    }
                    else if (name.Equals("backLayer"))
                    {
                        return "背面";
                    }
                }
            }
        }
        // A missing list, no matching setting or an unknown name returns null.
        return null;
    }
}
