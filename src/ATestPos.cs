/*
 * Each GUI pass labels the distance from this object to the object tagged DefendTarget, which is
 * found once in Start.
 */
using UnityEngine;

public class ATestPos : MonoBehaviour {

	private GameObject target;
	
	void Start () {
		target = GameObject.FindGameObjectWithTag("DefendTarget");
	}
	
	void Update () {
	
	}

	void OnGUI(){
		GUILayout.Label (""+(target.transform.position-this.transform.position).magnitude);
	}
}
