/*
 * Cycles through targets, wrapping to the first, and hands the new target to every listed
 * State_SeekTarget.
 */
using UnityEngine;

public class ChangeTarget : MonoBehaviour {

	public Transform[] targets;
	public State_SeekTarget[] events;

	private int index = 0;

	public void ToggleTarget(){
		// Incrementing first means the first toggle moves to targets[1].
		index ++;

		if(index >= targets.Length){
			index = 0;
		}

		for(int i = 0; i < events.Length; i++){
			events[i].ChangeTarget(targets[index]);
		}

		Debug.Log ("Toggled Target to: " + targets[index].name);
	}
}
