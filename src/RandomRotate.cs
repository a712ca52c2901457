/*
 * Turns the object by a random amount on each axis, each drawn between directionMin and
 * directionMax, then waits interval seconds and repeats for as long as the object lives.
 */
using UnityEngine;
using System.Collections;

public class RandomRotate : MonoBehaviour {

	public float interval;
	public Vector3 directionMin;
	public Vector3 directionMax;

	// Use this for initialization
	IEnumerator Start () {
		while(true){
			transform.Rotate(Random.Range(directionMin.x, directionMax.x), Random.Range(directionMin.y, directionMax.y),Random.Range(directionMin.z, directionMax.z));
			yield return new WaitForSeconds(interval);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
