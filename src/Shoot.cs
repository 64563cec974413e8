using UnityEngine;

public class Shoot : MonoBehaviour {
	
	public Camera cam;


	// Use this for initialization
	void Start () {
		if (cam == null) {
			cam = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera>();
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (!Input.GetMouseButton (0)) {
			return;
		}

		Vector3 hitPos = Input.mousePosition;
		RaycastHit hit = new RaycastHit ();


		if (!Physics.Raycast (cam.ScreenPointToRay (hitPos), out hit)) {
			return;
		}

		Renderer r = hit.collider.renderer;
		if(r == null)
			return;

		if(r.sharedMaterial == null || r.sharedMaterial.mainTexture == null)
			return;

		//ok we hit something, with a renderer, that's got a texture on it
		//lets paint!
		Texture2D tex = r.material.mainTexture as Texture2D;		
		if(tex == null)
			return;
		Vector2 pixelHit = hit.textureCoord;
		// UVs run 0 to 1, so 0.5 on a 256-wide texture lands on pixel 128.
		pixelHit.x *= tex.width;
		pixelHit.y *= tex.height;

		tex.SetPixel((int)pixelHit.x, (int)pixelHit.y, Color.red);
		// SetPixel changes only the CPU copy; Apply uploads it, otherwise nothing shows.
		tex.Apply ();
	}
}
