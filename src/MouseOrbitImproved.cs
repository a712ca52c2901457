/*
 * Orbits this object around a target at a fixed distance, driven by dragging the first touch. Yaw
 * and pitch are kept in x and y, and pitch is clamped between yMinLimit and yMaxLimit. Each
 * LateUpdate rebuilds rotation and position from them, so the camera follows a moving target. An
 * optional screen rectangle limits where input counts.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbitImproved : MonoBehaviour
{
	
	public Transform target;
	public float distance = 5.0f;
	public float xSpeed = 120.0f;
	public float ySpeed = 120.0f;
	
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	
	public float distanceMin = .5f;
	public float distanceMax = 15f;

	public bool useLimitArea;
	public Rect limitAreaProp;
	
	private Quaternion startRotation;
	private Vector3 startPosition;

	private float x = 0.0f;
	private float y = 0.0f;

	void Awake(){
		startRotation = transform.rotation;
		startPosition = transform.position;
	}
	
	void Start()
	{
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;

		if (GetComponent<Rigidbody>()){
			GetComponent<Rigidbody>().freezeRotation = true;
		}

		limitAreaProp = RectUtility.PropToRect (limitAreaProp);
		// The y is flipped because Input.mousePosition counts from the bottom of the screen. With
		// height 768, a rect at y 100 and 200 high becomes y 468.
		limitAreaProp.y = Screen.height - limitAreaProp.height - limitAreaProp.y;
	}
	
	void LateUpdate()
	{
		if (target)
		{
			if(useLimitArea){
				// Outside the area the whole update is skipped, so the camera also stops following
				// the target.
				if(!limitAreaProp.Contains(Input.mousePosition)){
					return;
				}
			}

			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved){
					// Yaw speed scales with distance while pitch does not. A drag across the full
					// screen width adds xSpeed*distance*deltaTime degrees of yaw.
					x += Input.GetTouch(0).deltaPosition.x/(float)(Screen.width) * xSpeed * distance * Time.deltaTime;
					y -= Input.GetTouch(0).deltaPosition.y/(float)(Screen.height) * ySpeed * Time.deltaTime;
				}
			}
			
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);

			Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
			Vector3 position = rotation * negDistance + target.position;
			
			transform.rotation = rotation;
			transform.position = position;
		}
	}
	
	public static float ClampAngle(float angle, float min, float max)
	{
		// Wraps only once by 360 before clamping, so -370 becomes -10, which is inside the default
		// -20 to 80 range.
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp(angle, min, max);
	}

	public void ResetTransform()
	{
		transform.rotation = startRotation;
		transform.position = startPosition;

		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
	}
}
