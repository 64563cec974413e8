/*
 * Tracks one picture slot: isEmpty follows setPic and delPic, scale starts at 1, and setPosition
 * stores the uv offsets and scale together.
 */
using UnityEngine;

[System.Serializable]
public class PicInfo  {

    public string picId;
    public string picName;
    public Texture2D pic;
    public bool isEmpty;
    public float uvX;
    public float uvY;
    public float scale;
    public float limitScale;

    public PicInfo(string picId, string picName)
    {
        this.isEmpty = true;
        this.scale = 1;
        this.picId = picId;
        this.picName = picName;
    }

    public virtual void setPic(Texture2D pic)
    {
        this.pic = pic;
        this.isEmpty = false;
    }

    public virtual void delPic()
    {
        pic = null;
        isEmpty = true;
        // The reference is dropped first so that UnloadUnusedAssets can free the texture if
        // nothing else still points to it.
        Resources.UnloadUnusedAssets();
    }

    public virtual void setPosition(float uvX, float uvY, float scale)
    {
        this.uvX = uvX;
        this.uvY = uvY;
        this.scale = scale;
    }
}
