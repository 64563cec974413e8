/*
 * The product being edited: an id, a list of layers, a default layer id, string metadata and the
 * generated images. The constructor gives every string field a starting value and creates both
 * lists. UploadImgCtl rebuilds productShotImgList and replaces productRefImg each time it renders.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Product {

    private string productId;

    /// <summary>
    /// An untyped list; getLayerList returns this same instance, so callers that add to it change
    /// the product directly.
    /// </summary>
    private ArrayList layerList;

    private string defaultLayerId;

    public string engName;
    public string chiName;
    public string price;
    public string Category;
    public string workId;
    public string UpdateWorkId;
    public string shoeTags;
    public string overwrite;
    public string OrderWorkId;
    public string idea;
    public string saveMode;
    public string ToolVer;
    public string CraftID_1;

    public string imageSeniorEditor;
    public string flipImage;
    public string insideOutsideFlipImage;

    /// <summary>
    /// Holds the ProductShotImg entries built by UploadImgCtl.createProductShotImg, which replaces
    /// this list on every call.
    /// </summary>
    public ArrayList productShotImgList;

    public ProductRefImg productRefImg;
    public Product(string pId, string categoryType)
    {
        Category = CategoryType.SHOE;
        workId = string.Empty;
        UpdateWorkId = string.Empty;
        shoeTags = string.Empty;
        overwrite = "y";
        OrderWorkId = string.Empty;
        idea = string.Empty;
        saveMode = string.Empty;
        ToolVer = "V2.5.9.30";
        CraftID_1 = string.Empty;

        this.imageSeniorEditor = "0";
        //控制背景图片是否需要镜像
        this.flipImage = "y";
        this.insideOutsideFlipImage = "y";

        productId = pId;
        layerList = new ArrayList();
        productShotImgList = new ArrayList();
        // This replaces the SHOE value set at the top, so a null categoryType leaves Category
        // null.
        this.Category = categoryType;
    }

    public virtual string getProductId()
    {
        return productId;
    }

    public virtual void setProductId(string pId)
    {
        productId = pId;
    }

    public virtual ArrayList getLayerList()
    {
        return layerList;
    }

    public virtual void setLayerList(ArrayList lList)
    {
        layerList = lList;
    }

    public virtual string getDefaultLayerId()
    {
        return defaultLayerId;
    }

    public virtual void setDefaultLayerId(string lId)
    {
        defaultLayerId = lId;
    }   
}
