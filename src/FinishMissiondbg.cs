/*
 * Button handler that completes the current mission at once through GameController.
 */
using UnityEngine;

public class FinishMissiondbg : MonoBehaviour {

	//showed on the Mission Completed window to finish the mission
	public GameObject btnObj;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void OnBtnAct(){

		GameController.Instance.MissionCompleted();

	}
}
