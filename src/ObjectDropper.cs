/*
 * Pre-spawns a fixed pool of inactive objects as children at start; Drop then releases them one at
 * a time, unparenting each, activating it and giving it an instant velocity push, with
 * dropInterval seconds between releases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ObjectDropper : MonoBehaviour
{
	public float speed=1f;
	public float dropInterval=1f;
	
	public GameObject objPref;
	
	public int totalObjs;
	
	public Vector3 direction=Vector3.up;
	
	public bool randomDirection;
	
	public Vector3 minDir=Vector3.up;
	public Vector3 maxDir=Vector3.up;
	
	private bool dropping;
	
	public Transform startRef;
	
	private List<GameObject> objects;
	
	
	
	// Use this for initialization
	void Start ()
	{
		objects = new List<GameObject>();
		
		if(startRef == null)
		{
			startRef = transform;
		}
		
		for(int i=0;i<totalObjs;i++)
		{
			GameObject go=GameObject.Instantiate(objPref,startRef.position,Quaternion.identity);
			
			go.transform.parent = transform;	
			objects.Add(go);	
			
			go.SetActive(false);
		}
	}
	
	public void Drop()
	{
		// Ignored while a release run is in progress; the list is never refilled, so a later Drop
		// launches the same objects again.
		if(dropping)return;
		
		StartCoroutine("Dropping");
	}
	
	private IEnumerator Dropping()
	{
		dropping = true;
		
		foreach(GameObject go in objects)
		{
			go.transform.parent = null;
			
			go.SetActive(true);
			
			Vector3 dir=direction;
			
			if(randomDirection)
			{
				dir = new Vector3(Random.Range(minDir.x,maxDir.x),Random.Range(minDir.y,maxDir.y),Random.Range(minDir.z,maxDir.z));
			}
			
			
			// VelocityChange ignores mass, so dir (0,1,0) with speed 5 adds 5 units per second
			// along the object's local up.
			go.GetComponent<Rigidbody>().AddRelativeForce(dir*speed,ForceMode.VelocityChange);
			yield return new WaitForSeconds(dropInterval);
		}
		
		dropping = false;
	}
}
