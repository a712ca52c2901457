/*
 * Sends a named message to the object in selectLayer under the pointer. On Android or iOS this
 * happens for each new tap; elsewhere it happens on a mouse-button release. The target is found by
 * raycasting from the main camera.
 */
using UnityEngine;

public class TouchMesseageSender : MonoBehaviour {

	public string message;
	public LayerMask selectLayer;

	private Ray ray;
	private RaycastHit hit;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if(Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.IPhonePlayer
			){
			TapSelect();
		}else{
			MouseScreenCast();
		}
	}

	void MouseScreenCast()
	{
		/** this is for desktop testing only **/
		if(Input.GetMouseButtonUp(0)){
			
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, selectLayer)){
				hit.transform.SendMessage( message, SendMessageOptions.DontRequireReceiver );
			}
		}
	}
	
	void TapSelect()
	{
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Began){
				ray = Camera.main.ScreenPointToRay(touch.position);
				if(Physics.Raycast(ray, out hit, Mathf.Infinity, selectLayer)){
					// Unlike the mouse path, this call requires a receiver, so Unity logs an error
					// when the hit object has no method named message.
					hit.transform.SendMessage( message );
				}
			}
		}
	}

}
