using UnityEngine;

public class SkysphereFollow : MonoBehaviour 
{
	//Follow target;
	public Transform target;

	//Offset to target;
	public Vector3 offset = Vector3.zero;

	Transform transf;
	
	// Use this for initialization
	void Start () 
	{
		transf = transform;
		transf.parent = null;

	}
	
	// Update is called once per frame
	void Update () 
	{
		transf.position = target.position + offset;
	}
}
