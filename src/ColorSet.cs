/*
 * Holds one color_set record that ties a name to material, color, step and layer ids, all stored
 * as strings. The constructor fills every field, and each getter or setter reads or replaces one
 * field without checks, so nulls pass straight through.
 */
using System;


[Serializable]
public class ColorSet {

//color_set:
//id,name,material_id,color_id,step_id,layer_id
	
	private  string id;

	private  string name;

	private  string matID;

	private  string colorID;

	private  string stepID;

	private  string layerID;
	/// <summary>
	/// The arguments follow the column order in the comment above; since all six are strings,
	/// swapping two of them still compiles.
	/// </summary>
	public ColorSet(string id, string name, string matID, string colorID, string stepID, string layerID)  {
		this.id = id;
		this.name = name;
		this.matID = matID;
		this.colorID = colorID;
		this.stepID = stepID;
		this.layerID = layerID;
	}

	

	public virtual  string getId() {
		return id;
	}

	

	public virtual  void setId(string id) {
		this.id = id;
	}

	

	public virtual  string getName() {
		return name;
	}

	

	public virtual  void setName(string name) {
		this.name = name;
	}

	

	public virtual  string getMatID() {
		return matID;
	}

	

	public virtual  void setMatID(string matID) {
		this.matID = matID;
	}

	

	public virtual  string getColorID() {
		return colorID;
	}

	

	public virtual  void setColorID(string colorID) {
		this.colorID = colorID;
	}

	

	public virtual  string getStepID() {
		return stepID;
	}

	

	public virtual  void setStepID(string stepID) {
		this.stepID = stepID;
	}

	

	public virtual  string getLayerID() {
		return layerID;
	}

	

	public virtual  void setLayerID(string layerID) {
		this.layerID = layerID;
	}

	
}
