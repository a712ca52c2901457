/*
 * Deactivates its object once its world y drops below height, checked every frame.
 */
using UnityEngine;

public class DisableOnHeight : MonoBehaviour 
{
	public float height;
	
	protected Transform transf;
	
	void Start()
	{
		transf = transform;
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		if(transf.position.y<height)
		{
			gameObject.SetActive(false);
		}
	}
}
