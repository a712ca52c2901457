/*
 * Cycles the scene's main camera through a list of camera rigs by reparenting the object named
 * CameraPrincipal under the active rig and disabling the rest. Awake destroys any earlier
 * instance, so the last one created wins. Key c steps to the next rig, key v jumps to index 1, and
 * SwitchCam takes the same step from code. Rig 3 gets special placement each time it is selected.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Switch Camera")]
public class SwitchCamera : MonoBehaviour {

	public int cam;
	public GameObject[] cameraList;
	public Camera spriteCamera;

	private static SwitchCamera instance;

	private GameObject mainCamera;
	private bool hasPosition;
	private Vector3 pos;

	public static SwitchCamera Instance{
		get { return instance; }
	}

	void Awake(){
		if (instance != null) {
			Destroy(instance.gameObject);
		}
		instance = this;
	}

	void Start(){
		mainCamera = GameObject.Find("/CameraPrincipal");
		
		for(int i=0; i< cameraList.Length; i++){
			cameraList[i].SetActive(false);
		}
		
		// cam must be a valid index into cameraList, and the main camera sits at the rig's origin.
		mainCamera.transform.parent = cameraList[cam].transform;
		mainCamera.transform.localPosition = Vector3.zero;
		cameraList[cam].SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		int previousCam = cam;
		
		if(Input.GetKeyDown("c"))
		{
			if (++cam >= cameraList.Length){
				cam = 0;
			}
		}
		
		// This is checked after c, so pressing both keys in one frame ends on rig 1.
		if(Input.GetKeyDown ("v")) {
			cam = 1;
		}
		
		// Work is done only when the index changed, so pressing v while on rig 1 does nothing.
		if ( previousCam != cam )	
		{
			cameraList[previousCam].SetActive(false);
			mainCamera.transform.parent = cameraList[cam].transform;
			mainCamera.transform.localPosition = Vector3.zero;
			cameraList[cam].SetActive(true);

			if(cam == 3){
				CameraLegal(cameraList[3]);
			}
		}
	}

	public void SwitchCam(){
		int previousCam = cam;

		if (++cam >= cameraList.Length){
			cam = 0;
		}
		
		cameraList[previousCam].SetActive(false);
		mainCamera.transform.parent = cameraList[cam].transform;
		mainCamera.transform.localPosition = Vector3.zero;
		cameraList[cam].SetActive(true);
		
		if(cam == 3){
			CameraLegal(cameraList[3]);
		}
	}
	
	public void VisibilityChange(float dist)
	{
		foreach(GameObject obj in cameraList){
			obj.GetComponent<Camera>().farClipPlane = dist;
		}
	}
	
	private void CameraLegal(GameObject obj)
	{
		// The rig's spot, 300 units along x and 2 along z from this object, is computed once. It
		// is reused until the object is more than 400 units away, and then recomputed on the next
		// selection.
		if(!hasPosition){
			pos = new Vector3(transform.position.x+300, transform.position.y, transform.position.z+2);
			hasPosition = true;
		}
		
		obj.transform.position = pos;
		
		obj.transform.LookAt(transform.position);
		float dist = Vector3.Distance(obj.transform.position, transform.position);
		if(dist > 400f){
			hasPosition = false;
		}
		// Field of view moves by 0.2 per call only while it lies between 20 and 51. It narrows
		// when the object is over 100 units away and widens when closer.
		if(obj.GetComponent<Camera>().fieldOfView <= 51 && obj.GetComponent<Camera>().fieldOfView >= 20){
			
			if(dist > 100f){
				obj.GetComponent<Camera>().fieldOfView -= 0.2f;
			}else{
				obj.GetComponent<Camera>().fieldOfView += 0.2f;
			}
			
		}
	}
}
