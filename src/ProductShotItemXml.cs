/*
 * Describes one product shot to render: the layer it shows, the canvas width and height, a scale
 * factor, and the x, y where the scaled layer is placed. createProductShotImg reads these from
 * Model2DAssets.productShotXmlList and renders only entries whose width and height are both
 * exactly 520. It casts x, y, width and height to int, so any fractions are dropped.
 */
using System;


[Serializable]
public class ProductShotItemXml {

    private double width;
    private double height;
    private string layerId;
    private double scale;
    private double x;
    private double y;

    /// <summary>
    /// The argument order differs from the field order: layerId comes first, then width, height,
    /// scale, x and y.
    /// </summary>
    public ProductShotItemXml(string layerId, double width, double height, double scale, double x, double y)
    {
        this.width = width;
        this.height = height;
        this.layerId = layerId;
        this.scale = scale;
        this.x = x;
        this.y = y;
    }

    public virtual double getWidth()
    {
        return width;
    }

    public virtual void setWidth(double width)
    {
        this.width = width;
    }

    public virtual double getHeight()
    {
        return height;
    }

    public virtual void setHeight(double height)
    {
        this.height = height;
    }

    public virtual double getScale()
    {
        return scale;
    }

    public virtual void setScale(double scale)
    {
        this.scale = scale;
    }

    public virtual double getX()
    {
        return x;
    }

    public virtual void setX(double x)
    {
        this.x = x;
    }

    public virtual double getY()
    {
        return y;
    }

    public virtual void setY(double y)
    {
        this.y = y;
    }

    public virtual string getLayerId()
    {
        return layerId;
    }

    public virtual void setLayerId(string layerId)
    {
        this.layerId = layerId;
    }

}
