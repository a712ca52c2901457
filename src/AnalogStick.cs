/*
 * Holds textures and rectangles for an on-screen stick; its Start, Update and OnGUI do nothing.
 */
using UnityEngine;

public class AnalogStick : MonoBehaviour {

	public Texture baseBG;
	public Texture thumb;
	public Rect area;
	public Rect thumPos;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI () {
	}

	
}
