/*
 * Test scene helper. On Start it deletes the player and a fixed range of PlayerPrefs keys, so
 * unlocks can be checked again from a clean state. ShowDirectly opens one airplane window through
 * NewContentController.
 */
using UnityEngine;
using System.Collections;

public class NewContentText : MonoBehaviour {
	public Airplane testAirp;
	public EndMission endmission;
	

	// Use this for initialization
	void Start () {
		StartCoroutine("WaitAndTest");
	}
	
	IEnumerator WaitAndTest () {
		// Test runs before the first yield, so it runs in the same frame as Start.
		Test ();
		yield return 0;
	}
	
	
	void ShowDirectly(){
		Airplane directTestAirp = PlaneManager.Instance.InstantiateCompByStoreID("airp_a10");
		
		NewContentController.Instance.ShowAirplane(directTestAirp, CallbackTest);	
	}
	
	void CallbackTest(){
		Debug.Log("callback");
	}
	
	void Test(){
		
		Player.Instance.DeletePlayer();
		for(int i = 0; i < 20; i++){
			// The int 0 concatenated with a string gives keys such as "0airpdisp3" for i = 3.
			PlayerPrefs.DeleteKey(0 + "airpdisp" + i);
		}
		for(int i = 0; i < 50; i++){
			PlayerPrefs.DeleteKey(0 + "mcomp" + i);
			PlayerPrefs.DeleteKey(0 + "mrank" + i);
			PlayerPrefs.DeleteKey(0 + "mdisp" + i);
			PlayerPrefs.DeleteKey(0 + "mtime" + i);
		}
		
	}
	
	
	//TestCallback
	void EndedWindow(){
		Debug.Log("Ended windows");	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
