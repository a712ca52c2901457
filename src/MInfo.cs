/*
 * Serializable record pairing a Mission with its Transform, target screen position, optional dot
 * texture and flags.
 */
using UnityEngine;

[System.Serializable]

public class MInfo {
	public Transform transform;
	public Mission mission;
	public Vector3 targetScrnPos;
	public Texture customDotTexture;
	public bool freeLocked;
	public bool optionalMission;
	public bool commingSoon;
	public bool useCustomDotTexture;
}
