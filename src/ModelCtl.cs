/*
 * Loads a 3D model from an asset bundle in a coroutine, with isLoading blocking a second load and
 * driving an on-screen label. Each load first frees the previous bundle, model and any 2D assets,
 * then waits for the download. Afterwards it prepares the model, makes the clone that is shown,
 * backs up its texture, retargets the camera and clears stored preferences.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ModelCtl : MonoBehaviour
{
	private bool isLoading = false;
	private Rect isLoadingShowRect;
	private Model2DCtl _model2DCtl;
	private CameraMove _cameraMove;
	public void Awake()
	{
		// Centres a box of 15% of each screen side; on 1000x800 it is at (425, 340), sized
		// 150x120.
		isLoadingShowRect = new Rect(Screen.width * 0.5f - Screen.width * 0.15f / 2, Screen.height * 0.5f - Screen.height * 0.15f / 2, Screen.width * 0.15f, Screen.height * 0.15f);
	}
	public void Start()
	{
		_model2DCtl = (Model2DCtl)GameObject.Find("Main Camera").GetComponent("Model2DCtl");
		_cameraMove = (CameraMove)GameObject.Find("Main Camera").GetComponent("CameraMove");
	}
	void Update()
	{

	}


	void OnGUI()
	{
		if (isLoading)
			GUI.Label(isLoadingShowRect, "加载中...");
	}
	/// <summary>
	/// Calls made while a load runs are dropped, not queued.
	/// </summary>
	public void loadModel(string name, string UVName, string url, int version)
	{
		if (isLoading == false)
		{
			Model2DAssets.is2DModel = false;
			StartCoroutine(load(name, UVName, url, version));
		}
	}

	public IEnumerator load(string name, string UVName, string url, int version)
	{
		this.isLoading = true;
		//等待渲染
		yield return 1;

		if (ModelAssets.www != null)
		{
			// The clone and model are destroyed before the bundle is unloaded, and the
			// Unload(true) call also frees the assets loaded from it.
			if (ModelAssets.model != null)
			{
				DestroyImmediate(ModelAssets.cloneModel, true);
				DestroyImmediate(ModelAssets.model, true);
				ModelAssets.model = null;
				ModelAssets.cloneModel = null;
			}
			ModelAssets.www.assetBundle.Unload(true);
			ModelAssets.www = null;
		}


		if (Model2DAssets.product != null)
		{//销毁2D资源
			Debug.Log("销毁2D资源");
			_model2DCtl.destroyAllListModel();
			Model2DAssets.product = null;
			Resources.UnloadUnusedAssets();
		}



		ModelAssets.www = assetsUtil.loadAssets(url, version);

		yield return ModelAssets.www;
		Debug.Log("yield完毕");
		// On failure the old model is already gone, so nothing is shown until the next load; the
		// failed request, which has no bundle, is not kept.
		if (ModelAssets.www.error != null)
		{
			Debug.Log(ModelAssets.www.error);
			ModelAssets.www = null;
			isLoading = false;
			yield break;
		}
		Shader.WarmupAllShaders();
		ModelAssets.model = assetsUtil.getGameObject(ModelAssets.www, name);
		// A bundle without the named model shows nothing, like a failed download.
		if (ModelAssets.model == null)
		{
			isLoading = false;
			yield break;
		}
		ModelAssets.setMeshCollider(ModelAssets.model);
		ModelAssets.getMainMaterial(ModelAssets.model).shader = Shader.Find("myDecal");

		ModelAssets.setMainTextrue(ModelAssets.model, assetsUtil.getTexture(ModelAssets.www, UVName));
		// The clone is what getModel returns and what hide or show acts on; the model stays as its
		// source.
		ModelAssets.cloneModel = (GameObject)Instantiate(ModelAssets.model);
		ModelAssets.SetMainTextureBak();

		_cameraMove.setTarget();


		//删除键值对
		PlayerPrefs.DeleteAll();
		Debug.Log("删除所有键值对");
		DrawTexCtl.reloadBakTex();
		// If the view is showing, the new clone is hidden at once.
		if (DrawTexCtl.isShowView)
		{
			ModelAssets.hideModel();
		}
		isLoading = false;
	}


}
