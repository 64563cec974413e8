/*
 * Holds the preview texture and two message strings; createPreviewImg stores one with both strings
 * null.
 */
using System;

using UnityEngine;

[Serializable]
public class ProductRefImg {

    public Texture2D img;

    public string message;

    public string returnClientStr;

    public ProductRefImg(Texture2D img, string message, string returnClientStr)
    {
        this.img = img;
        this.message = message;
        this.returnClientStr = returnClientStr;
    }
}
