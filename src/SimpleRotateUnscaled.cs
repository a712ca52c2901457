/*
 * Spins the object by direction times speed per second of unscaled time, so it keeps turning while
 * the time scale is zero.
 */
using UnityEngine;

public class SimpleRotateUnscaled : MonoBehaviour {

	public float speed;
	public Vector3 direction;
	
	private Transform transf;
	// Use this for initialization
	void Start () {
		transf = transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		transf.Rotate(direction * speed * Time.unscaledDeltaTime);
	}
}
