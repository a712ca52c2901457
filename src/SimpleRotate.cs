/*
 * Spins the object at a steady direction times speed degrees per second, stepped in physics
 * updates.
 */
using UnityEngine;

public class SimpleRotate : MonoBehaviour {

	public float speed;
	public Vector3 direction;

	private Transform transf;
	// Use this for initialization
	void Start () {
		transf = transform;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		transf.Rotate(direction * speed * Time.deltaTime);
	}
}
