/*
 * Moves an object at constant speed through a sequence of waypoints, turning toward each one as it
 * goes. Start takes the waypoints from the first source that exists: the inspector array, then a
 * WaypointHolder lookup by key, then the children of parentWpt. If none of these yields waypoints,
 * the component disables itself. SetupWtps registers the follower with EnemyManager, and after
 * that the manager drives OnUpdate with its own delta time instead of Unity calling Update. At the
 * last waypoint the follower either wraps to the first or stops and fires its arrival callbacks,
 * and OnDestroy unregisters it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class PathFollower : MonoBehaviour
{
	// A list of waypoints this follower will go to.
	public Transform[] wpts;
	
	// The object wich we will rotate whenever reaches a waypoint. Will replace
	// the transform.LookAt() for smoother rotation.
	public Transform rotateObj;
	
	// To get the waypoints from a parent obj
	public Transform parentWpt;
	
	// To get waypoints from some other follower in the scene
	public string waypointKeyName;
	/// <summary>
	/// Index in wpts of the waypoint being approached; it starts at waypointOffset and is advanced
	/// in OnUpdate.
	/// </summary>
	private int wpindx;
	
	// To let this follower have an arbitrary start point in the list.
	public int waypointOffset = 0;
	
	// The follower speed, will be constant all the time.
	public float speed;
	
	// Will rotate with interpolation or simply LookAt?
	public bool smoothRotation;
	
	// The rotation next waypoint damping
	public float rotationDamping;
	
	// How close the follower should get to the waypoint. Closer will reach below this precision.
	public float wptPrecision;
	
	// Will return to the first waypoint after getting to the end or not?
	public bool loop;
	
	// By default a follower moves in y axis as it enters and leaves a waypoint,
	// if you want to overcome this turn this ON.
	public bool dontChangeY;
	
	public bool getWptsFromParent;
	
	public bool invertWptsOrder;
	
	public GameObject callbackAtArrival;
	
	public UnityEvent onArrival;
	
	Transform transf;
	Vector3 inicialPosition;
	Vector3 desiredPosition;
	
	// Get the desired wpt rotation then interpolate
	Vector3 desiredRotation;
	
	Quaternion lookRotation;
	
	EnemyManager manager;
	
	bool follow;
	
	// Use this for initialization
	void Start ()
	{
		
		// The inspector array is used as long as at least one entry is non-null.
		if(wpts != null && wpts.Length > 0) {
			
			bool nonNullFound = false;
			
			for(int i = 0; i<wpts.Length; i++) {
				if(wpts[i] != null) {
					nonNullFound = true;
				}
			}
			
			if(nonNullFound) {
				SetupWtps();
			}
			else {
				enabled = false;
			}
		}
		else if(WaypointHolder.Instance != null) {
			
			// This branch runs whenever a WaypointHolder exists, so getWptsFromParent is only
			// consulted when there is no holder.
			wpts = WaypointHolder.Instance.GetWaypoints (waypointKeyName);
				
			if(wpts != null && wpts.Length > 0) {
				SetupWtps();
			}
			else {
				enabled = false;
			}
		}
		else if(getWptsFromParent && parentWpt != null) {
			
			wpts = new Transform[parentWpt.childCount];
			for(int i = 0; i < parentWpt.childCount; i++) {
				// Inverting maps index i to child count - i - 1, so with three children wpts
				// becomes [child2, child1, child0].
				if(invertWptsOrder) {
					wpts[i] = parentWpt.GetChild(parentWpt.childCount - i - 1);
				}
				else {
					wpts[i] = parentWpt.GetChild(i);
				}
			}
				
			SetupWtps();
			
		}
		else {
			enabled = false;
		}
		
		
	}
	
	void SetupWtps ()
	{
		// waypointOffset indexes wpts directly, so it must lie in 0..wpts.Length-1.
		wpindx = waypointOffset;
		
		desiredPosition = wpts[wpindx].position;
			
		follow = true;
		
		transf = transform;
		// Look at the first waypoint
		transf.LookAt(desiredPosition);
		
		// Kept so dontChangeY can pin the follower to its starting height.
		inicialPosition = new Vector3(transf.position.x,transf.position.y,transf.position.z);
		
		
		// The manager which will update when the follower is on and also deactivate
		manager = EnemyManager.Instance;
		
		// From here on the follower moves only when the manager calls OnUpdate.
		manager.Add (this);
	}
	
	/// <summary>
	/// Each call moves speed * deltaTime along the facing direction, for example 10 * 0.02 = 0.2
	/// units, and the waypoint counts as reached once within wptPrecision.
	/// </summary>
	public void OnUpdate(float deltaTime)
	{
		// If we are still walking do stuff...
		if( follow) {
			
			// If not close enough keep walking and also continue looking at the wpt. 
			if(Vector3.Distance (transf.position,desiredPosition) > wptPrecision)
			{
				if(smoothRotation) {
					
					Vector3 relativePos = desiredPosition - transf.position;
					
					// the second argument, upwards, defaults to Vector3.up
					lookRotation = Quaternion.LookRotation(relativePos);
					
					// Slerp covers deltaTime * rotationDamping of the remaining turn per call;
					// damping 5 at 0.02 s turns 10% of the way.
					transf.rotation = Quaternion.Slerp(transf.rotation, lookRotation,deltaTime * rotationDamping);
					
					if(rotateObj)
	        		{
					}
				}
				else {
					transf.LookAt(desiredPosition);
				}
				
				
				
				// Move forward
				transf.Translate(Vector3.forward * speed * deltaTime);
				
				// Facing a waypoint at another height tilts the forward vector, so the y moved by
				// Translate is reset to the starting height.
				if(dontChangeY)
					transf.position = new Vector3(transf.position.x,inicialPosition.y,transf.position.z);
			}
			else // If we got to the wpt, search for the next one
			{
				wpindx++;
				
				// If we reached the end
				if(wpindx >= wpts.Length) {
					
					// Looping wraps to index 0, not to waypointOffset.
					if(loop)
					{
						wpindx = 0;
						desiredPosition = wpts[wpindx].position;
						// If no loop desired stop
					}
					else {
						Debug.Log ("Arrived at destination");
						
						// Only objects tagged DefendTarget notify callbackAtArrival, while
						// onArrival fires for every follower.
						if(gameObject.tag.Equals("DefendTarget") && callbackAtArrival != null) {
							callbackAtArrival.SendMessage("FollowerArrived", SendMessageOptions.DontRequireReceiver);
						}
						
						// With follow false, later OnUpdate calls do nothing, but the follower
						// stays registered with the manager.
						follow = false;
						onArrival.Invoke ();
					}
				
				}
				else {
					desiredPosition = wpts[wpindx].position;
				}
			
			}
			
			
		}
		
		
	}
	
	void OnDestroy ()
	{	
		// manager is assigned only in SetupWtps, so only followers that registered are removed.
		if(wpts != null && wpts.Length > 0 && manager != null) {
			manager.Remove (this);
		}
		
	}
	
}
