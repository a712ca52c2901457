/*
 * Camera of the radar in the corner of the screen. Each MinimapMarker registers itself, and while
 * the radar runs every marker is moved over its target once a frame; a marker whose target is
 * gone removes itself. ResizeRadar fits the camera to the radar's screen rect (top-left origin).
 * Stop and Starter pause and resume the radar.
 */
using UnityEngine;
using System.Collections.Generic;

public class RadarCamera : MonoBehaviour
{
	static RadarCamera instance;
	public static RadarCamera Instance
	{
		get { return instance; }
	}

	public Camera targetCam;

	List<MinimapMarker> markers = new List<MinimapMarker>();

	void Awake ()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	void LateUpdate ()
	{
		// Backwards, since SetPosition may remove the marker.
		for (int i = markers.Count - 1; i >= 0; i--)
		{
			markers[i].SetPosition();
		}
	}

	public void Add (MinimapMarker marker)
	{
		markers.Add(marker);
	}

	public void Remove (MinimapMarker marker)
	{
		markers.Remove(marker);
	}

	public void ResizeRadar (Rect radarPos, Vector2 screenProp)
	{
		targetCam.pixelRect = new Rect(radarPos.x, Screen.height - radarPos.y - radarPos.height, radarPos.width, radarPos.height);
	}

	public void Starter ()
	{
		enabled = true;
		targetCam.enabled = true;
	}

	public void Stop ()
	{
		enabled = false;
		targetCam.enabled = false;
	}
}
