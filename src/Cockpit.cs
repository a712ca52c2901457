/*
 * Places a camera at the cockpit's camPos and tilts the instrument panel from MoverController
 * pitch and yaw. SetCam must come before ActivatePanel, because ActivatePanel uses the stored
 * camera.
 */
using UnityEngine;

public class Cockpit : MonoBehaviour {

	public Transform camPos;
	
	public Transform panelTransf;
	private Transform panelCamTransf;
	
	private Camera cam; 
	public Camera panelCam;
	
	public Vector3 panelMovement;
	public Vector3 fovAdjust;
	
	private Vector3 panRot;
	
	private MoverController mover;
	
	private Quaternion targetRot;
	
	void Start () {
		
		mover = MoverController.Instance;
		panelCamTransf = panelCam.transform;
		
	}
	
	/// <summary>
	/// The camera is parented to the cockpit only long enough to copy camPos's local pose. It is
	/// then handed to the cockpit's former parent before the cockpit detaches and moves to the
	/// world origin, so the camera stays with the airplane.
	/// </summary>
	public void SetCam (Camera c) {
		
		cam = c;
		
		gameObject.SetActive(true);
		
		
		Transform camT = c.transform;
		
		
		camT.parent = transform;
		camT.localPosition = camPos.localPosition;
		camT.localRotation = camPos.localRotation;
		
		camT.parent = transform.parent;
		
		transform.parent = null;
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		
	}
	
	public void ActivatePanel (bool activate) {
		panelCam.enabled = activate;
		cam.enabled 	 = activate;
		
		
		// Disabling the component also stops Update from turning the panel.
		enabled 		 = activate;
	}
	
	void Update () {

		// Target angles are Pitch times panelMovement.x on x and Yaw times panelMovement.z on z.
		// Slerp at deltaTime*8 eases the panel toward them each frame.
		targetRot = Quaternion.Euler(mover.Pitch * panelMovement.x, 0f, mover.Yaw * panelMovement.z);
		
		panelTransf.rotation = Quaternion.Slerp(panelTransf.rotation, targetRot, Time.deltaTime * 8);
	}
}
