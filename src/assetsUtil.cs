using UnityEngine;

/// <summary>
/// Loads asset bundles through WWW and reads named assets from a loaded one.
/// </summary>
public class assetsUtil
{
	public static WWW loadAssets(string url, int version)
	{
		return WWW.LoadFromCacheOrDownload(url, version);
	}

	public static WWW loadAssetsNoCache(string url)
	{
		return new WWW(url);
	}

	public static Texture2D getTexture(WWW www, string name)
	{
		return www.assetBundle.Load(name, typeof(Texture2D)) as Texture2D;
	}

	public static Shader getShader(WWW www, string name)
	{
		return www.assetBundle.Load(name, typeof(Shader)) as Shader;
	}

	public static GameObject getGameObject(WWW www, string name)
	{
		return www.assetBundle.Load(name, typeof(GameObject)) as GameObject;
	}

	public static object[] getAllObeject(WWW www)
	{
		return www.assetBundle.LoadAll();
	}

	/// <summary>
	/// The text of a TextAsset in the bundle; null when there is none of that name.
	/// </summary>
	public static string getXmlStr(WWW www, string name)
	{
		TextAsset textAsset = www.assetBundle.Load(name, typeof(TextAsset)) as TextAsset;
		return textAsset == null ? null : textAsset.text;
	}
}
