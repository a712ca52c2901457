/*
 * Prepares a demo session. Awake selects airplane 1. Start sets the first five missile slots to
 * fixed amounts and converts rctProp into the screen rectangle for the demo label.
 */
using UnityEngine;

public class DemoSetup : MonoBehaviour {

	public Rect rctProp;
	public GUIStyle style;
	private Rect rct;
	// Use this for initialization
	void Awake () {

		Player.Instance.AirplaneID = 1;

	}

	// Use this for initialization
	void Start () {

		// Indexes 0 to 4 must exist in the missiles array.
		AirplaneCombat.Instance.missiles[0].amount = 20;
		AirplaneCombat.Instance.missiles[1].amount = 10;
		AirplaneCombat.Instance.missiles[2].amount = 10;
		AirplaneCombat.Instance.missiles[3].amount = 10;
		AirplaneCombat.Instance.missiles[4].amount = 10;

		rct = RectUtility.PropToRect(rctProp);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI () {
		GUI.Label(rct, "WELDANO - DEMO", style);
	}
}
