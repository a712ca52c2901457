/*
 * Turns the object toward a target every frame; Start can replace the inspector target with the
 * main camera or with the first object carrying lookTag.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour {

	public Transform target;

	public bool lookToMainCamera;
	public bool lookAtTag;
	public string lookTag;

	// Use this for initialization
	void Start () {
	
		if(lookToMainCamera) {
		
			target = Camera.main.transform;
		}
		else if(lookAtTag) {
			GameObject t = GameObject.FindGameObjectWithTag(lookTag);
			// If no object has the tag, target keeps its inspector value.
			if(t) {
				target = t.transform;
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
		transform.LookAt(target);
	
	}

}
