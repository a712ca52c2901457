/*
 * Logs one translated string at startup to check that lookups resolve.
 */
using UnityEngine;

public class TestLocal : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log(Localization.GlobalStr("PROF_NEW_P"));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
