/*
 * Holds the newest SpriteCamera in Instance and converts between world and screen space with its
 * Camera.
 */
using UnityEngine;

public class SpriteCamera : MonoBehaviour {
	
	static SpriteCamera instance;
	
	public static SpriteCamera Instance
	{
		get { return instance; }
	}
	
	void Awake()
	{
        if (instance != null)
        {
            GameObject.Destroy(instance.gameObject);
        }

        instance = this;
	}
	
	/// <summary>
	/// Projects the edge midpoints of a world box centred on center to the screen. The rect starts
	/// at the projected left x and bottom y, and its size is the screen distance between opposite
	/// edges.
	/// </summary>
	public Rect GetTouchArea(Vector3 center, float sizeX, float sizeY){
		Vector3 left = GetComponent<Camera>().WorldToScreenPoint(center - Vector3.right * sizeX * 0.5f);
		Vector3 bottom = GetComponent<Camera>().WorldToScreenPoint(center - Vector3.up * sizeY * 0.5f);
		Vector3 right = GetComponent<Camera>().WorldToScreenPoint(center + Vector3.right*sizeX * 0.5f);
		Vector3 top = GetComponent<Camera>().WorldToScreenPoint(center + Vector3.up * sizeY * 0.5f);

		float width = Vector3.Distance(left,right);
		float height = Vector3.Distance(bottom,top);

		return new Rect(left.x, bottom.y, width, height);
	}

	public Vector3 SetTouchPos(Vector2 pos){
		// The screen point is given near-clip-plane depth, so the world result lies on the
		// camera's near plane.
		return GetComponent<Camera>().ScreenToWorldPoint (new Vector3(pos.x,pos.y,GetComponent<Camera>().nearClipPlane));

	}
}
