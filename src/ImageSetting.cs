/*
 * Describes one image setting: a name and id, a clip rectangle given as x, y, width and height,
 * the picture's width and height, and a public list for mask points. Both constructors create the
 * list, so it is never null unless a caller replaces it. picWidth and picHeight start at 0 and
 * change only through their setters. UploadImgCtl.createPreviewImg matches each setting's id
 * against layer picture ids to choose what goes into the preview.
 */
using System;

using System.Collections;

[Serializable]
public class ImageSetting {

    private string name;

    private string id;

    private double clipRectX;

    private double clipRectY;

    private double clipRectWidth;

    private double clipRectHeight;

    /// <summary>
    /// An untyped ArrayList: any object can be added, and a wrong type only shows up when a reader
    /// casts it.
    /// </summary>
    public ArrayList imageMaskPointList;

    private double picWidth;

    private double picHeight;

    public ImageSetting()
    {
        imageMaskPointList = new ArrayList();
    }

    /// <summary>
    /// Leaves picWidth and picHeight at 0; set them separately once the picture size is known.
    /// </summary>
    public ImageSetting(string name, string id, double clipRectX, double clipRectY, double clipRectWidth, double clipRectHeight)
    {
        imageMaskPointList = new ArrayList();
        this.name = name;
        this.id = id;
        this.clipRectX = clipRectX;
        this.clipRectY = clipRectY;
        this.clipRectWidth = clipRectWidth;
        this.clipRectHeight = clipRectHeight;
    }

    public virtual string getName()
    {
        return name;
    }

    public virtual void setName(string name)
    {
        this.name = name;
    }

    public virtual string getId()
    {
        return id;
    }

    public virtual void setId(string id)
    {
        this.id = id;
    }

    public virtual double getClipRectX()
    {
        return clipRectX;
    }

    public virtual void setClipRectX(double clipRectX)
    {
        this.clipRectX = clipRectX;
    }

    public virtual double getClipRectY()
    {
        return clipRectY;
    }

    public virtual void setClipRectY(double clipRectY)
    {
        this.clipRectY = clipRectY;
    }

    public virtual double getClipRectWidth()
    {
        return clipRectWidth;
    }

    public virtual void setClipRectWidth(double clipRectWidth)
    {
        this.clipRectWidth = clipRectWidth;
    }

    public virtual double getClipRectHeight()
    {
        return clipRectHeight;
    }

    public virtual void setClipRectHeight(double clipRectHeight)
    {
        this.clipRectHeight = clipRectHeight;
    }



    public virtual double getPicHeight()
    {
        return picHeight;
    }

    public virtual void setPicHeight(double picHeight)
    {
        this.picHeight = picHeight;
    }

    public virtual double getPicWidth()
    {
        return picWidth;
    }

    public virtual void setPicWidth(double picWidth)
    {
        this.picWidth = picWidth;
    }
}
