/*
 * Keeps one minimap camera per scene; later copies destroy themselves in Awake. The camera starts
 * disabled, and ToggleCamera flips both the showCamera flag and the camera. While the flag is set,
 * FixedUpdate keeps the camera above the Player-tagged object at its own height.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Minimap Camera")]
public class MinimapCamera : MonoBehaviour {

	private static MinimapCamera instance;

	private Camera minimapCamera;

	private GameObject player;

	public static MinimapCamera Instance{
		get { return instance; }
	}

	public Camera Cam{
		get { return minimapCamera; }
	}

	private bool showCamera;

	void Awake(){
		if (instance != null) {
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	void Start () {
		minimapCamera = GetComponent<Camera>();
		minimapCamera.enabled = false;
		player = GameObject.FindWithTag ("Player");

		if(player != null){
			gameObject.transform.position = new Vector3(player.transform.position.x, gameObject.transform.position.y, 
			                                            player.transform.position.z);
		}
	}

	void FixedUpdate(){
		if (!showCamera) {
			return;
		}

		if(player != null){
			gameObject.transform.position = new Vector3(player.transform.position.x, gameObject.transform.position.y, 
			                                            player.transform.position.z);
		}
	}

	public void ToggleCamera(){
		showCamera = !showCamera;
		minimapCamera.enabled = !minimapCamera.enabled;
	}

	public void OnPause(){
		// Pause and unpause only touch the camera while the minimap is shown. showCamera is left
		// unchanged, so unpausing restores the camera.
		if (showCamera) {
			minimapCamera.enabled = false;
		}
	}

	public void OnUnpause(){
		if (showCamera) {
			minimapCamera.enabled = true;
		}
	}
}
