/*
 * Oscillates a trail's start width between min and max, reversing speed each time the width leaves
 * that range.
 */
using UnityEngine;

public class TrailMove : MonoBehaviour 
{
	public float max;
	public float min;
	public float speed;

	private TrailRenderer trail;

	void Start () 
	{
		trail = this.gameObject.GetComponent<TrailRenderer>();

		if(trail == null)
		{
			Debug.LogError("Needs TrailRenderer Component to work.");
			return;
		}
	
	}
	
	void Update () 
	{
		trail.startWidth += speed * Time.deltaTime;

		// The width can overshoot by one frame's step before it turns back.
		if(trail.startWidth > max || trail.startWidth < min)
		{
			speed = -speed;
		}
	
	}
}
