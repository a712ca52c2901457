/*
 * Logs the target camera's pixel rectangle on start. ResizeRect scales a rectangle by the screen
 * size relative to a 1024 by 768 reference.
 */
using UnityEngine;

public class ResizeCam : MonoBehaviour {

	public Camera targetCam;

	// Use this for initialization
	void Start () {
		Debug.Log (targetCam.pixelRect);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private Rect ResizeRect(Rect orig){
		Rect newRect;
		float yRatio, xRatio;

		float height = Screen.height;
		float width = Screen.width;

		// For example, a 2048 by 1536 screen gives both ratios as 2.
		yRatio = height / 768;
		xRatio = width / 1024;

		newRect = new Rect (orig.x * xRatio, orig.y * yRatio, 
		                    orig.width* yRatio, orig.height* yRatio);

		return newRect;
	}
}
