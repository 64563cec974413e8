/*
 * A material record of id, name, type and action type, all strings set by the constructor and
 * public, so callers can change them later.
 */
using System;
using UnityEngine;

[Serializable]
public class ValnorixMaterial {

    public string id;
    
    public string name;
    
    public string type;
    
    public string actionType;

    public ValnorixMaterial(string id,string name,string type,string actionType)
    {
        this.id = id;
        this.name = name;
        this.type = type;
        this.actionType = actionType;
    }
}
