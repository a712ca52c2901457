/*
 * One of the player's cameras on the FollowAirplane rig. showLockTarget tells the lock system
 * whether to scan from this view. SetFov widens the view with the boost, from normalFov (0) to
 * normalFov + boostFov (1); ResetFov brings it back.
 */
using UnityEngine;

public class AirplaneCamera : MonoBehaviour
{
	public Camera cam;
	public Transform camTransf;
	public bool showLockTarget = true;
	public float normalFov = 60f;
	public float boostFov = 15f;

	public void SetFov (float boostNorm)
	{
		cam.fieldOfView = normalFov + boostFov * boostNorm;
	}

	public void ResetFov ()
	{
		cam.fieldOfView = normalFov;
	}
}
