/*
 * Camera rig that follows the player's airplane and holds its cameras. Only the current camera is
 * active; Switch moves to the next one and tells the lock system and the mover. The rig stops
 * following when the player dies or the mission ends, and Reset makes it follow again. At the
 * mission end it waits at the world origin with the first camera (cam1) on, for the end scene.
 */
using UnityEngine;

public class FollowAirplane : MonoBehaviour
{
	static FollowAirplane instance;
	public static FollowAirplane Instance
	{
		get { return instance; }
	}

	public AirplaneCamera[] cams;
	public Camera arrowCam;
	public float shakeIntensity = 1f;

	int current;
	bool follow = true;
	Transform target;

	public AirplaneCamera cam1
	{
		get { return cams[0]; }
	}

	void Awake ()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	void Start ()
	{
		target = MoverController.Instance.transform;
		for (int i = 0; i < cams.Length; i++)
		{
			cams[i].gameObject.SetActive(i == current);
		}
	}

	void LateUpdate ()
	{
		if (!follow)
			return;
		transform.position = target.position;
		transform.rotation = target.rotation;
	}

	public AirplaneCamera CurrentCam ()
	{
		return cams[current];
	}

	public void Switch ()
	{
		SetCam(current + 1 < cams.Length ? current + 1 : 0);

		LockTarget.Instance.CameraChanged(cams[current]);
		MoverController.Instance.CameraChanged();
	}

	void SetCam (int idx)
	{
		cams[current].gameObject.SetActive(false);
		current = idx;
		cams[current].gameObject.SetActive(true);
	}

	public void SetAirplaneCamsFOV (float boostNorm)
	{
		for (int i = 0; i < cams.Length; i++)
		{
			cams[i].SetFov(boostNorm);
		}
	}

	public void CameraShake (float seconds)
	{
		GetComponent<ShakeEffect>().CameraShake(CurrentCam(), seconds, shakeIntensity);
	}

	public void EnableArrowCam (bool enable)
	{
		if (arrowCam)
			arrowCam.enabled = enable;
	}

	public void PlayerDead ()
	{
		follow = false;
	}

	public void Reset ()
	{
		follow = true;
	}

	/// <summary>
	/// EndMission then moves the rig from the origin to look at the airplane placed there.
	/// </summary>
	public void EndMission ()
	{
		follow = false;
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		SetCam(0);
	}
}
