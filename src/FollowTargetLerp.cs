/*
 * Moves and turns this object toward a target over time and calls onArrival once it is within 0.05
 * units. SetTarget or Follow resets both interpolation factors and starts following, and Update
 * stops after arrival. The pose saved in Awake is both the fixed lerp origin and what
 * ResetTransform restores.
 */
using UnityEngine;

public class FollowTargetLerp : MonoBehaviour
{
	public Transform target;
	public float moveSpeed;
	public float rotationSpeed;
	public float dump;

	private Quaternion startRotation;
	private Quaternion startlocalRotation;

	private Vector3 startPosition;
	private Vector3 startLocalPosition;

	public delegate void Arrived();
	public Arrived onArrival;

	private Vector3 distance;

	private bool follow;

	private float heigth;

	private float tMove;
	private float tRot;

	private void Awake()
	{
		startRotation = transform.rotation;
		startPosition = transform.position;

		startlocalRotation = transform.localRotation;
		startLocalPosition = transform.localPosition;
	}

	void Update()
	{
		if (!follow) {
			return;
		}

		// Both factors grow with time and are measured from the pose saved in Awake, not from the
		// pose when following began. With moveSpeed 0.5 the target position is reached after 2
		// seconds, since Lerp clamps t at 1.
		tMove += Time.deltaTime * moveSpeed;
		tRot += Time.deltaTime * rotationSpeed;

		transform.position = Vector3.Lerp(startPosition, target.position, tMove);
		transform.rotation = Quaternion.Slerp(startRotation, target.rotation, tRot);

		distance = (transform.position - target.position);
		// Arrival checks position only, so rotation may still be turning when updates stop.
		if(Mathf.Abs(distance.magnitude) <= 0.05f){
			if(onArrival != null)
				onArrival();
			follow = false;
		}
	}

	public void SetTarget(Transform tgtPos, Arrived callback)
	{
		target = tgtPos;
		onArrival = callback;
		tMove = 0f;
		tRot = 0f;
		follow = true;
	}

	public void ResetTransform()
	{
		transform.position = startPosition;
		transform.rotation = startRotation;
	}

	public void ResetLocalTransform()
	{
		transform.localPosition = startLocalPosition;
		transform.localRotation = startlocalRotation;
	}

	public void Follow()
	{
		if (target != null) {
			tMove = 0f;
			tRot = 0f;
			follow = true;
		} else {
			Debug.LogWarning ("There is no target to follow");
		}
	}

	public void Follow(Arrived callback){
		onArrival = callback;
		Follow ();
	}
}
