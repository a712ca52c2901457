/*
 * Hands any Enemy-tagged collider entering this trigger the next waypoint through SetWayPoint.
 */
using UnityEngine;

public class WayPointController : MonoBehaviour {
	
	public Transform nextWayPoint;
	
	void OnTriggerEnter(Collider other){
		if(other.tag != "Enemy") return;
		other.SendMessage("SetWayPoint",nextWayPoint , SendMessageOptions.DontRequireReceiver);
	}

}
