using UnityEngine;
using LitJson;

/// <summary>
/// Hands the pages' colour, material and tattoo choices to TypeCtl.
/// </summary>
[System.Serializable]
public class ColorBar : MonoBehaviour
{
	private TypeCtl _typeCtl;

	public void Start()
	{
		_typeCtl = (TypeCtl)GameObject.Find("Main Camera").GetComponent("TypeCtl");
	}

	/// <summary>
	/// mes is an object in single quotes: setID, objType, texture, picType, and from the 2D pages
	/// color (a colour id, empty when none is chosen). Without color, a texture URL goes on the
	/// 3D model's part objType.
	/// </summary>
	public void getMesFromWebColorChange(string mes)
	{
		JsonData json = JsonMapper.ToObject(mes);
		if (json.ContainsKey("color"))
		{
			if (!json["color"].ToString().Equals(string.Empty))
			{
				Model2DAssets.isSave = false;
				_typeCtl.setTexture2DPure(json["setID"].ToString(), json["color"].ToString());
			}
		}
		else if (!json["texture"].ToString().Equals(string.Empty))
		{
			string url = json["texture"].ToString();
			_typeCtl.setTexture(url, 0, json["objType"].ToString(), url.Substring(url.LastIndexOf('/') + 1));
		}
	}

	public void getMesFromWebMaterialChange(string setID, string objType, string materialId, string colorId)
	{
		Model2DAssets.isSave = false;
		_typeCtl.setSprite(setID, materialId, colorId);
	}

	public void changeTattoo(string name, int x, int y)
	{
		_typeCtl.setTattoo(ValnorixInfo.tattooUrl + "/" + name + ".png", name, x, y);
	}
}
