/*
 * Pairs a layer id and a front flag with a texture; UploadImgCtl finds entries by id and, for
 * product shots, uses only those whose flag equals "y".
 */
using UnityEngine;

[System.Serializable]
public class LayerPic {

    private string id;

    private string isFront;

    public Texture2D tex;

    public LayerPic(string id, string isFront, Texture2D tex)
    {
        this.id = id;
        this.isFront = isFront;
        this.tex = tex;
    }

    public virtual string getId()
    {
        return id;
    }

    public virtual void setId(string id)
    {
        this.id = id;
    }

    public virtual string getIsFront()
    {
        return isFront;
    }

    public virtual void setIsFront(string isFront)
    {
        this.isFront = isFront;
    }

}
