/*
 * Follows its parent object as a radar marker: on Start it remembers the parent, unparents itself
 * and registers with RadarCamera. SetPosition places it over the target at height 7000 with only
 * the target's yaw, and unregisters it once the target is gone.
 */
using UnityEngine;

public class MinimapMarker : MonoBehaviour {

	Transform target;
	
	Transform transf;
	
	bool visible;
	
	void Start()
	{
		target = transform.parent;

		transf = transform;
		transf.parent = null;
		RadarCamera.Instance.Add(this);
	}
	
	void Stop()
	{
		RadarCamera.Instance.Remove(this);
	}
	
	public void SetPosition()
	{
		if (target != null && transf != null)
		{
			Vector3 pos = target.position;
			transf.localPosition = Vector3.zero;
			transf.position = new Vector3(pos.x, 7000f, pos.z);
			transf.rotation = Quaternion.Euler(Vector3.up *  target.rotation.eulerAngles.y);
		}
		else
		{
			Stop();
		}
	}
	
	void OnBecameVisible() 
	{
		visible = true;
		Debug.Log("Became Visible");
    }
    
    void OnBecameInvisible() 
    {
    	visible = false;
    	Debug.Log("Became Invisible");
    }
}
