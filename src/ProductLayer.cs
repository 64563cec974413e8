/*
 * One product layer: an id, an untyped list of its objects, and a rotation flag kept as a string.
 * The list getter returns the live list, not a copy.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class ProductLayer {

    private string layerId;

    private ArrayList objectList;

    private string inRotation;

    /// <summary>
    /// inRotation stays null until setInRotation is called.
    /// </summary>
    public ProductLayer(string lId)
    {
        layerId = lId;
        objectList = new ArrayList();
    }

    public virtual string getLayerId()
    {
        return layerId;
    }

    public virtual void setLayerId(string lId)
    {
        layerId = lId;
    }


    public virtual ArrayList getObjectList()
    {
        return objectList;
    }


    public virtual void setObjectList(ArrayList oList)
    {
        objectList = oList;
    }



    public virtual string getInRotation()
    {
        return inRotation;
    }


    public virtual void setInRotation(string i)
    {
        inRotation = i;
    }

}
