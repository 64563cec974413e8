/*
 * Keeps the one loaded 3D model in static fields: its asset-bundle request, the model taken from
 * it, a clone and a PNG copy of the clone's texture. Helpers act on the first child's renderer and
 * look up assets in that request.
 */
using UnityEngine;

[System.Serializable]
public class ModelAssets
{
	[System.NonSerialized]
	public static GameObject model;
	[System.NonSerialized]
	public static GameObject cloneModel;

	[System.NonSerialized]
	public static WWW www;

	[System.NonSerialized]
	public static Texture2D mainTextrueBak;

	/// <summary>
	/// The getters take the first child as the main part; a null model gives null, but a model with
	/// no child is not checked.
	/// </summary>
	public static Texture2D getMainTextrue(GameObject mod)
	{
		if (mod != null)
		{
			GameObject obj = mod.transform.GetChild(0).gameObject;
			return (Texture2D)obj.renderer.sharedMaterial.mainTexture;
		}
		else
		{
			return null;
		}
	}
	public static Material getMainMaterial(GameObject mod)
	{
		if (mod != null)
		{
			GameObject obj = mod.transform.GetChild(0).gameObject;
			return obj.renderer.sharedMaterial;
		}
		else
		{
			return null;
		}
	}
	public static Renderer getMainRenderer(GameObject mod)
	{
		if (mod != null)
		{
			GameObject obj = mod.transform.GetChild(0).gameObject;
			return obj.renderer;
		}
		else
		{
			return null;
		}
	}
	/// <summary>
	/// Has no null check, so mod must be non-null with a child; the texture goes on the shared
	/// material, reaching every renderer using it.
	/// </summary>
	public static void setMainTextrue(GameObject mod, Texture2D tex)
	{
		GameObject obj = mod.transform.GetChild(0).gameObject;
		obj.renderer.sharedMaterial.mainTexture = tex;
	}

	public static Texture2D getTextrue(string name)
	{
		return assetsUtil.getTexture(www, name);
	}
	public static Shader getShader(string name)
	{
		return assetsUtil.getShader(www, name);
	}
	public static GameObject getModel()
	{
		return cloneModel;
	}

	public static string getXmlStr(string name)
	{
		return assetsUtil.getXmlStr(www, name);
	}

	/// <summary>
	/// Needs cloneModel set first; LoadImage resizes the 4x4 placeholder to the PNG's size, so the
	/// copy keeps its pixels if the clone's texture later changes.
	/// </summary>
	public static void SetMainTextureBak()
	{
		mainTextrueBak = null;
		Resources.UnloadUnusedAssets();
		mainTextrueBak = new Texture2D(4, 4);
		mainTextrueBak.LoadImage(getMainTextrue(cloneModel).EncodeToPNG());
	}


	public static void hideModel()
	{
		if (cloneModel != null)
			cloneModel.SetActive(false);
	}
	public static void showModel()
	{
		if (cloneModel != null)
			cloneModel.SetActive(true);
	}
	/// <summary>
	/// Only direct children get a MeshCollider, not the root or deeper descendants.
	/// </summary>
	public static void setMeshCollider(GameObject mod)
	{
		if (mod != null)
		{
			for (int i = 0; i < mod.transform.childCount; i++)
			{
				GameObject child = mod.transform.GetChild(i).gameObject;
				child.AddComponent(typeof(MeshCollider));
			}
		}
	}
}
