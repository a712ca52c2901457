/*
 * One of the player's cameras on the FollowAirplane rig. showLockTarget tells the lock system
 * whether to scan from this view. SetFov widens the view with the boost, from the field of view
 * found at start (0) to that plus boostFov (1); ResetFov brings it back.
 */
using UnityEngine;

public class AirplaneCamera : MonoBehaviour
{
	public Camera cam;
	[HideInInspector]
	public Transform camTransf;
	public bool showLockTarget = true;
	public float boostFov = 15f;

	float normalFov;

	void Awake ()
	{
		camTransf = cam.transform;
		normalFov = cam.fieldOfView;
	}

	public void SetFov (float boostNorm)
	{
		cam.fieldOfView = normalFov + boostFov * boostNorm;
	}

	public void ResetFov ()
	{
		cam.fieldOfView = normalFov;
	}
}
