/*
 * Hides this object's Renderer while the AirplaneMotion instance is within distance and shows it
 * again once it moves away. It checks once a second through two coroutines that restart each
 * other.
 */
using UnityEngine;
using System.Collections;

public class RenderByDistance : MonoBehaviour {

	public float distance;
	private Transform target;
	// Use this for initialization
	void Start () {
        target = AirplaneMotion.Instance.transform;
		StartCoroutine("CheckClose");
	}

	private IEnumerator CheckClose()
	{
		Debug.Log ("distance " + (Vector3.Distance(transform.position, target.position)));
		while (Vector3.Distance(transform.position, target.position) > distance) 
		{
			yield return new WaitForSeconds(1);
		}
		// The Renderer must be on this same object, since it is fetched with GetComponent on each
		// switch.
		GetComponent<Renderer> ().enabled = false;
		Debug.Log("should disable");
		StartCoroutine("CheckFar");
	}
	
	private IEnumerator CheckFar()
	{
		while (Vector3.Distance(transform.position, target.position) < distance) 
		{
			yield return new WaitForSeconds(1);
		}
        GetComponent<Renderer>().enabled = true;
		Debug.Log("should enabled");
		StartCoroutine("CheckClose");
	}
}
