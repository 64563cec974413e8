/*
 * A named solid color with an id. val is a UnityEngine.Color, which is a struct, so getVal returns
 * a copy and changing the stored color requires setVal. The constructor takes all three values and
 * checks none of them.
 */
using UnityEngine;

[System.Serializable]
public class PureColor {

    private string id;

    private string name;

    private Color val;

    public PureColor(string id, string name, Color val)
    {
        this.id = id;
        this.name = name;
        this.val = val;
    }

    public virtual string getId()
    {
        return id;
    }

    public virtual void setId(string id)
    {
        this.id = id;
    }

    public virtual string getName()
    {
        return name;
    }

    public virtual void setName(string name)
    {
        this.name = name;
    }

    public virtual Color getVal()
    {
        return val;
    }

    public virtual void setVal(Color val)
    {
        this.val = val;
    }
}
