/*
 * State for one picture or sign placed on a product object: the product, layer, object, set and
 * material it belongs to; its texture or model; its placement through uv offsets, shift, rotation
 * and scale; its sign text and style, with the previous values kept alongside; an optional clip
 * rectangle; and chartlet textures. The constructor sets most string ids to empty strings, scale
 * to 1 and color to opaque white, and creates both lists. Other strings such as sizeId, mode and
 * disabled stay null until set. Private fields go through getter and setter pairs, while the
 * placement, sign style and clip fields are public and written directly.
 */
using System;

using System.Collections;
using UnityEngine;

[Serializable]
public class ProductPic {

    /**
     * product id
     */
      private string productId;

    private string layerId;

    private string objectId;
    
    private string materialId;

    private string sizeId;

    private string type;

    private string setId;

    private string colorId;

    private Texture2D tex;

    private GameObject model;

    private string respectInsideOutsideFlip;

    /// <summary>
    /// These ids are separate from layerId and objectId above and stay null until their setters
    /// run.
    /// </summary>
    private string editLayerId;

    private string sourceLayerId;

    private string sourceObjId;

    /// <summary>
    /// The shift values default to 0 and are separate from uvX and uvY below.
    /// </summary>
    private double shiftX;
    private double shiftY;

    /// <summary>
    /// These string flags stay null until set, because the constructor does not initialise them.
    /// </summary>
    private string sendToServer;

    private string disabled;

    private string mode;
    
    /// <summary>
    /// Starts at 1 in the constructor; limitScale below starts at 0.
    /// </summary>
    public double scale;
    
    public double limitScale;

    public double uvX;
    
    public double uvY;

    public Rect spriteRect;
    
    public Rect rect;

    /// <summary>
    /// The Sprite form of the picture; it, spriteRect and rect are all left at their defaults by
    /// the constructor.
    /// </summary>
    public Sprite sTex;

    private string position;

    /// <summary>
    /// All three rotations default to 0 and are stored as given, with no normalising.
    /// </summary>
    private double rotationZ;

    private double rotationX;

    private double rotationY;

    private double signScale;

    private string sign;

    /// <summary>
    /// Holds the previous sign value next to sign; both start as empty strings, not null.
    /// </summary>
    private string oldSign;

    /// <summary>
    /// Created empty in the constructor; setSignList puts the caller's list in its place without
    /// copying it.
    /// </summary>
    private ArrayList signList;

    public double signPosX;

    public double signPosY;

    public string signFontStyle;

    /// <summary>
    /// Color is a value type, so this stays all zero (transparent black) until assigned, unlike
    /// color, which the constructor sets to opaque white.
    /// </summary>
    public Color signColor;

    public string signColorId;

    public string oldSignFontStyle;

    public Color oldSignColor;

    public Color color;

    public string picId;

    public string picName;

    /// <summary>
    /// Both start at 0 and are only changed by callers.
    /// </summary>
    public double picWidth;

    public double picHeight;

    /// <summary>
    /// True by default.
    /// </summary>
    public bool isTexLoadFromU3DAssets;

    /// <summary>
    /// The four clip values default to 0; the constructor does not set them.
    /// </summary>
    public double clipRectX;
    
    public double clipRectY;
    
    public double clipRectWidth;
    
    public double clipRectHeight;

    /// <summary>
    /// False until a clip rectangle is applied.
    /// </summary>
    public bool isSetClipRect;

    public int layerIndex;

    /// <summary>
    /// An untyped list created empty in the constructor; nothing checks the type of entries when
    /// they are added.
    /// </summary>
    public ArrayList chartletTexArr;

    public string imgTagText;
    
    /// <summary>
    /// The five arguments fill the product, layer, object, type and set ids in that order; every
    /// other field gets a default below or its type's zero value.
    /// </summary>
    public ProductPic(string pid, string lid, string oid, string t, string sid)
    {
        this.colorId = string.Empty;
        this.sign = string.Empty;
        this.oldSign = string.Empty;
        this.signColorId = string.Empty;

        this.productId = pid;
        this.layerId = lid;
        this.objectId = oid;
        this.type = t;
        this.setId = sid;

        this.scale = 1;
        this.limitScale = 0;
        this.uvX = 0;
        this.uvY = 0;
        this.signList = new ArrayList();
        this.sign = string.Empty;
        this.oldSign = string.Empty;
        this.signFontStyle = string.Empty;
        this.oldSignFontStyle = string.Empty;
        this.colorId = string.Empty;

        // Opaque white, with all four channels at 1.
        this.color = new Color(1,1,1,1);
        this.picId = string.Empty;
        this.materialId = string.Empty;
        this.picWidth = 0;
        this.picHeight = 0;

        this.isTexLoadFromU3DAssets = true;

        //clip
        this.isSetClipRect = false;

        //chartlet
        this.chartletTexArr = new ArrayList();
    }

    public virtual string getProductId()
    {
        return productId;
    }

    public virtual void setProductId(string pId)
    {
        productId = pId;
    }

    public virtual string getLayerId()
    {
        return layerId;
    }

    public virtual void setLayerId(string lId)
    {
        layerId = lId;
    }

    public virtual string getSendToServer()
    {
        return sendToServer;
    }

    public virtual void setSendToServer(string sendToServer)
    {
        this.sendToServer = sendToServer;
    }

    public virtual string getObjectId()
    {
        return objectId;
    }

    public virtual void setObjectId(string oId)
    {
        objectId = oId;
    }

    public virtual string getMaterialId()
    {
        return materialId;
    }

    public virtual void setMaterialId(string mId)
    {
        materialId = mId;
    }

    public virtual string getSizeId()
    {
        return sizeId;
    }

    public virtual void setSizeId(string sId)
    {
        sizeId = sId;
    }

    public virtual void setType(string t)
    {
        this.type = t;
    }

    public virtual string getType()
    {
        return type;
    }

    public virtual void setSetId(string sId)
    {
        this.setId = sId;
    }

    public virtual string getSetId()
    {
        return setId;
    }

    public virtual void setColorId(string cId)
    {
        colorId = cId;
    }

    public virtual string getColorId()
    {
        return colorId;
    }

    public virtual void setTex(Texture2D t)
    {
        tex = t;
    }

    public virtual Texture2D getTex()
    {
        return tex;
    }

    public virtual void setModel(GameObject g)
    {
        model = g;
    }

    public virtual GameObject getModel()
    {
        return model;
    }

    public virtual void setRespectInsideOutsideFlip(string rId)
    {
        respectInsideOutsideFlip = rId;
    }

    public virtual string getRespectInsideOutsideFlip()
    {
        return respectInsideOutsideFlip;
    }

    public virtual void setEditLayerId(string eId)
    {
        editLayerId = eId;
    }

    /// <summary>
    /// The getter ends in capital ID, while its setter is named setEditLayerId.
    /// </summary>
    public virtual string getEditLayerID()
    {
        return editLayerId;
    }

    public virtual void setSourceLayerId(string sId)
    {
        sourceLayerId = sId;
    }

    public virtual string getSourceLayerId()
    {
        return sourceLayerId;
    }
    public virtual void setSourceObjId(string sId)
    {
        sourceObjId = sId;
    }

    public virtual string getSourceObjId()
    {
        return sourceObjId;
    }

    public virtual void setShiftX(double x)
    {
        shiftX = x;
    }

    public virtual double getShiftX()
    {
        return shiftX;
    }

    public virtual void setShiftY(double y)
    {
        shiftY = y;
    }

    public virtual double getShiftY()
    {
        return shiftY;
    }

    public virtual void setPosition(string p)
    {
        position = p;
    }

    public virtual string getPosition()
    {
        return position;
    }

    public virtual void setRotationZ(double r)
    {
        rotationZ = r;
    }

    public virtual double getRotationZ()
    {
        return rotationZ;
    }

    public virtual void setRotationX(double rotationX)
    {
        this.rotationX = rotationX;
    }

    public virtual double getRotationX()
    {
        return this.rotationX;
    }

    public virtual void setRotationY(double rotationY)
    {
        this.rotationY = rotationY;
    }

    public virtual double getRotationY()
    {
        return rotationY;
    }

    public virtual void setSignScale(double signScale)
    {
        this.signScale = signScale;
    }

    public virtual double getSignScale()
    {
        return signScale;
    }

    /// <summary>
    /// Leaves oldSign unchanged; a caller that wants to keep the previous value must call
    /// setOldSign itself.
    /// </summary>
    public virtual void setSign(string s)
    {
        sign = s;
    }

    public virtual string getSign()
    {
        return sign;
    }

    public virtual void setOldSign(string os)
    {
        oldSign = os;
    }

    public virtual string getOldSign()
    {
        return oldSign;
    }

    public virtual ArrayList getSignList()
    {
        return signList;
    }

    public virtual void setSignList(ArrayList sList)
    {
        signList = sList;
    }

    public virtual void setMode(string m)
    {
        mode = m;
    }

    public virtual string getMode()
    {
        return mode;
    }
    
    public virtual void setDisabled(string d)
    {
        disabled = d;
    }
    
    public virtual string getDisabled()
    {
        return disabled;
    }
}
