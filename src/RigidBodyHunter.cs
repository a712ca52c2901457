using UnityEngine;
 
public class RigidBodyHunter : MonoBehaviour {
 
	// Use this for initialization
	void Start () {
		Rigidbody[] rigids = FindObjectsOfType (typeof(Rigidbody)) as Rigidbody[];
		for(int i=0; i<rigids.Length; ++i)
		{
			Debug.Log("RB:  " + rigids[i].name);
		}
	}
	
	 // Update is called once per frame
	 void Update () {
	  
	 }
}
