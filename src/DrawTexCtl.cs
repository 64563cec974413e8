using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Texture work for the pictures and shots, and the drawing view's state for the 3D model: the
/// view works on uvTex, a copy of the model's texture (_DecalTex) restarted from
/// ModelAssets.mainTextrueBak, and writes it back to the model on the pixels of the part partName.
/// </summary>
[System.Serializable]
public class DrawTexCtl
{
	[System.NonSerialized]
	public static bool isShowView = false;
	[System.NonSerialized]
	public static bool isShow3DView = false;
	[System.NonSerialized]
	public static bool isDrawing = false;
	[System.NonSerialized]
	public static string partName;
	[System.NonSerialized]
	public static Texture2D uvTex;

	/// <summary>
	/// A new texture scale times the size, each pixel read bilinearly from tex.
	/// </summary>
	public static Texture2D ScaleTextureBilinear(Texture2D tex, float scale)
	{
		int w = (int)(tex.width * scale);
		int h = (int)(tex.height * scale);
		Texture2D result = new Texture2D(w, h, TextureFormat.ARGB32, false);
		Color[] src = tex.GetPixels();
		Color[] dst = new Color[w * h];
		for (int y = 0; y < h; y++)
		{
			float fy = Mathf.Clamp((y + 0.5f) / scale - 0.5f, 0, tex.height - 1);
			int y0 = (int)fy;
			int y1 = Math.Min(y0 + 1, tex.height - 1);
			for (int x = 0; x < w; x++)
			{
				float fx = Mathf.Clamp((x + 0.5f) / scale - 0.5f, 0, tex.width - 1);
				int x0 = (int)fx;
				int x1 = Math.Min(x0 + 1, tex.width - 1);
				dst[y * w + x] = lerp(lerp(src[y0 * tex.width + x0], src[y0 * tex.width + x1], fx - x0), lerp(src[y1 * tex.width + x0], src[y1 * tex.width + x1], fx - x0), fy - y0);
			}
		}
		result.SetPixels(dst);
		result.Apply();
		return result;
	}

	private static Color lerp(Color p, Color q, float t)
	{
		return new Color(p.r + (q.r - p.r) * t, p.g + (q.g - p.g) * t, p.b + (q.b - p.b) * t, p.a + (q.a - p.a) * t);
	}

	public static void clearTex(Texture2D tex)
	{
		tex.SetPixels(new Color[tex.width * tex.height]);
		tex.Apply();
	}

	/// <summary>
	/// Sets src's pixels into dst with src's lower-left corner at (x, y); what falls outside dst is dropped.
	/// </summary>
	public static void copyTexSet(int x, int y, Texture2D dst, Texture2D src)
	{
		for (int i = Math.Max(0, -x); i < src.width && x + i < dst.width; i++)
			for (int j = Math.Max(0, -y); j < src.height && y + j < dst.height; j++)
				dst.SetPixel(x + i, y + j, src.GetPixel(i, j));
		dst.Apply();
	}

	public static void clearPartTex(Rect rect, Texture2D tex)
	{
		for (int i = (int)rect.x; i < (int)(rect.x + rect.width); i++)
			for (int j = (int)rect.y; j < (int)(rect.y + rect.height); j++)
				tex.SetPixel(i, j, Color.clear);
		tex.Apply();
	}

	/// <summary>
	/// Fills list with the points (Vector2) of tex whose alpha is not 0.
	/// </summary>
	public static void getPart(ArrayList list, Texture2D tex)
	{
		list.Clear();
		for (int i = 0; i < tex.width; i++)
			for (int j = 0; j < tex.height; j++)
				if (tex.GetPixel(i, j).a != 0)
					list.Add(new Vector2(i, j));
	}

	/// <summary>
	/// The smallest rectangle holding every point of list; an empty one for no points.
	/// </summary>
	public static Rect getPartRect(ArrayList list)
	{
		if (list.Count == 0)
			return new Rect(0, 0, 0, 0);
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		foreach (Vector2 v in list)
		{
			minX = Math.Min(minX, v.x);
			minY = Math.Min(minY, v.y);
			maxX = Math.Max(maxX, v.x);
			maxY = Math.Max(maxY, v.y);
		}
		return new Rect(minX, minY, maxX - minX + 1, maxY - minY + 1);
	}

	/// <summary>
	/// A user's picture whose shorter side is over Model2DAssets.imageSizeLimit is scaled down to it.
	/// </summary>
	public static Texture2D reSizePic(Texture2D tex)
	{
		int side = Math.Min(tex.width, tex.height);
		if (side <= Model2DAssets.imageSizeLimit)
			return tex;
		return ScaleTextureBilinear(tex, (float)(Model2DAssets.imageSizeLimit / side));
	}

	public static Texture2D Base64StrToTex(string str)
	{
		Texture2D tex = new Texture2D(4, 4);
		tex.LoadImage(Convert.FromBase64String(str));
		return tex;
	}

	/// <summary>
	/// Opens the drawing view for a part (the model is hidden while it shows), or closes it when it
	/// is open, writing the drawing back to the model.
	/// </summary>
	public static void showDrawBar(string name)
	{
		if (isShowView)
		{
			if (isShow3DView)
				setUVTextureToPart();
			isShowView = false;
			isShow3DView = false;
			isDrawing = false;
			ModelAssets.showModel();
		}
		else
		{
			if (TextToTexCtl.isShowView)
				TextToTexCtl.showView();
			partName = name;
			setPartTextureToUV();
			isShowView = true;
			isShow3DView = ModelAssets.getModel() != null;
			ModelAssets.hideModel();
		}
	}

	/// <summary>
	/// The model's texture on the part's pixels into the view's copy.
	/// </summary>
	public static void setPartTextureToUV()
	{
		copyPart(getModelTex(), uvTex);
	}

	/// <summary>
	/// The view's copy on the part's pixels back into the model's texture.
	/// </summary>
	public static void setUVTextureToPart()
	{
		copyPart(uvTex, getModelTex());
	}

	/// <summary>
	/// Restarts the view's copy from the backup of the model's texture.
	/// </summary>
	public static void reloadBakTex()
	{
		Texture2D bak = ModelAssets.mainTextrueBak;
		if (bak == null)
			return;
		uvTex = new Texture2D(bak.width, bak.height, TextureFormat.ARGB32, false);
		uvTex.SetPixels(bak.GetPixels());
		uvTex.Apply();
	}

	private static Texture2D getModelTex()
	{
		Material material = ModelAssets.getMainMaterial(ModelAssets.getModel());
		return material == null ? null : material.GetTexture("_DecalTex") as Texture2D;
	}

	/// <summary>
	/// Copies the pixels where the part's mask (the bundle texture named partName) is not clear.
	/// </summary>
	private static void copyPart(Texture2D from, Texture2D to)
	{
		if (from == null || to == null || ModelAssets.www == null || partName == null)
			return;
		Texture2D mask = ModelAssets.getTextrue(partName);
		if (mask == null)
			return;
		for (int i = 0; i < mask.width; i++)
			for (int j = 0; j < mask.height; j++)
				if (mask.GetPixel(i, j).a != 0)
					to.SetPixel(i, j, from.GetPixel(i, j));
		to.Apply();
	}
}
