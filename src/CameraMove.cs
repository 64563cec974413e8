using UnityEngine;
using System.Collections;

/// <summary>
/// The camera: fetches a product's definition for Model2DCtl and turns to the loaded 3D model.
/// </summary>
[System.Serializable]
public class CameraMove : MonoBehaviour
{
	[System.NonSerialized]
	public static bool isLoading = false;
	// The 2D view is not zoomed, so the signature is built at 1.
	[System.NonSerialized]
	public static float scale = 1;
	// The 2D sprites are built at the world origin.
	[System.NonSerialized]
	public static Vector3 model2dpos = Vector3.zero;
	private Model2DCtl _model2DCtl;

	public void Start()
	{
		_model2DCtl = (Model2DCtl)GameObject.Find("Main Camera").GetComponent("Model2DCtl");
	}

	/// <summary>
	/// Reads the product's definition XML, then hands Model2DCtl the bundle and info URLs of the
	/// same product (model name = productId). Model2DCtl.load clears isLoading; a failed read clears it here.
	/// </summary>
	public IEnumerator loadModel(string productId, string workId, string categoryType)
	{
		isLoading = true;
		WWW www = new WWW(ValnorixInfo.modelUrl + "/xml/" + productId + ".xml");
		yield return www;
		if (www.error != null)
		{
			Debug.Log(www.error);
			isLoading = false;
			yield break;
		}
		_model2DCtl.loadModel(productId, ValnorixInfo.modelUrl + "/android/" + productId + "/model.unity3d", 1, www.text, ValnorixInfo.modelUrl + "/info/" + productId + ".xml", categoryType, workId);
	}

	/// <summary>
	/// Turns the camera to the shown copy of the 3D model.
	/// </summary>
	public void setTarget()
	{
		if (ModelAssets.cloneModel != null)
			transform.LookAt(ModelAssets.cloneModel.transform);
	}
}
