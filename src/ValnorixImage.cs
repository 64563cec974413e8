/*
 * An image record made of string fields plus a texture; it has no constructor, so every field
 * starts null until assigned.
 */
using System;
using UnityEngine;

[Serializable]
public class ValnorixImage {

	public string id;
	
	public string name;
	
	public string editable;
	
	public string url;
	
	public string viewUrl;
	
	public string invalidate;
	
	public string IsPublic;
	
	public string type;
	
	public string limited;
	
	public string materialPrice;
	
	public string materialPriceType;
	
	public Texture2D tex;
	

}
