/*
 * Each frame turns this spawn point toward the player's plane, keeping only its yaw.
 */
using UnityEngine;

public class SpawnPointController : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		if (AirplaneMotion.Instance == null) {
			return;
		}
	
		transform.LookAt (AirplaneMotion.Instance.transform);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
	
	}
}
