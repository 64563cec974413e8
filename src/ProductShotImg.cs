/*
 * Holds one product shot texture and two strings; createProductShotImg adds these with both
 * strings null.
 */
using System;

using UnityEngine;

[Serializable]
public class ProductShotImg {

    public Texture2D img;
    
    public string message;
    
    public string returnClientStr;

    public ProductShotImg(Texture2D img, string message, string returnClientStr)
    {
        this.img = img;
        this.message = message;
        this.returnClientStr = returnClientStr;
    }
}
