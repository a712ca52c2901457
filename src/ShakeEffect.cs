/*
 * Shakes a camera's transform in place. Both CameraShake overloads pack the camera, duration and
 * strength into a ShakeInfo and start StartShaking by name. The shaking flag lets only one shake
 * run at a time, and later requests end at once.
 */
using UnityEngine;
using System.Collections;

public class ShakeInfo{
	public Camera cam;
	public float time;
	public float itensity;
	public Transform camTransf;
}

public class ShakeEffect : MonoBehaviour {
	private float cameraShakeCounter;
	private bool shaking;

	public void CameraShake(AirplaneCamera c, float seconds, float itensity)
	{
		ShakeInfo info = new ShakeInfo();
		info.cam = c.cam;
		info.time = seconds;
		info.itensity = itensity;
		info.camTransf = c.camTransf;
		StartCoroutine("StartShaking", info);
	}

	public void CameraShake(Camera c, float seconds, float itensity)
	{
		ShakeInfo info = new ShakeInfo();
		info.cam = c;
		info.time = seconds;
		info.itensity = itensity;
		info.camTransf = c.transform;
		StartCoroutine("StartShaking", info);
	}
	
	public IEnumerator StartShaking(ShakeInfo shake) {
		
		// A shake already running keeps the camera off its rest position: let it finish alone
		if (shaking) yield break;
		shaking = true;

		const float interval = 0.02f;
		float remaining = shake.time;
		float intensity = shake.itensity;
		
		// Cache original position
		Transform camTransf = shake.camTransf;
		// The local position is saved so each offset is applied from rest and undone after every
		// wait.
		Vector3 cameraOrigLocalPos = camTransf.localPosition;
		
		// Shake until there's no time left
		while (remaining > 0f) {
			// Strength falls linearly with remaining time. For a 1 second shake at 0.5, after 0.5
			// seconds the offsets are drawn from -0.25 to 0.25 per axis.
			intensity = shake.itensity * (remaining / shake.time);
			float randNrX = Random.Range(-intensity, intensity);
			float randNrY = Random.Range(-intensity, intensity);
			float randNrZ = Random.Range(-intensity, intensity);
			camTransf.localPosition += new Vector3(randNrX, randNrY, randNrZ);
			
			// Wait for 0.02 seconds
			yield return new WaitForSeconds(interval);
			// Steps count the fixed 0.02 interval, not the real wait, so a 1 second shake runs
			// about 50 steps.
			remaining -= interval;

			// Restore the original position
			camTransf.localPosition = cameraOrigLocalPos;
		}

		// Restoring again here means a zero or negative duration still leaves the camera at rest
		// and clears the flag.
		camTransf.localPosition = cameraOrigLocalPos;
		shaking = false;
	}
}
