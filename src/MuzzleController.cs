/*
 * Flickers a muzzle flash on each physics step by giving it a random X and Y scale between 0.5 and
 * scaleFactor and a random roll between 0 and rotationFactor degrees.
 */
using UnityEngine;

public class MuzzleController : MonoBehaviour {

	public float scaleFactor;
	public float rotationFactor;

	private Vector3 startScale;
	private Quaternion startRot;

	void Start () {
		startScale = transform.localScale;
		startRot = transform.localRotation;
	}

	void FixedUpdate () {
		transform.localScale = startScale;
		transform.rotation = startRot;

		float scale = Random.Range(0.5f, scaleFactor);
		float roll = Random.Range(0,rotationFactor);
		transform.localRotation = Quaternion.Euler(Vector3.forward * roll);
		transform.localScale = new Vector3(scale, scale, 1);
	}
}
