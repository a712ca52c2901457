/*
 * Keeps a HUD arrow at a constant on-screen size by scaling it in proportion to its distance from
 * the MoverController. When move is set, it also slides the arrow between two local positions by
 * that distance. Start switches on the arrow camera.
 */
using UnityEngine;

public class ArrowTarget : MonoBehaviour {

	//camera object
	private Transform target;
	//this object tranform
	private Transform transf;
	//distance
	private float distance;
	//size (distance * const)
	private float size;

	//constant
	public float distConst;
	//distance used to interpolate the position
	public float maxDistance = 3000;

	public Vector3 endPos;
	public Vector3 startPos;

	public bool move;

	// Use this for initialization
	void Start () {

		//get camera component
		target = MoverController.Instance.transform;
		//get self trasnform
		transf = transform;

		//use high arrow cam
		FollowAirplane.Instance.EnableArrowCam(true);

	}
	
	// Update is called once per frame
	void Update () {

		//calc dist between 2 objects
		distance = Vector3.Distance(transf.position, target.position);

		//set the size to be maintened even when distance incresases (perspective projection)
		size = distance * distConst;

		// E.g. distConst 0.01 at 500 units gives a scale of 5.
		transf.localScale = Vector3.one * size;
		//end calc scale

		if(move){
			// The clamp holds the arrow at startPos beyond maxDistance; at 1500 of 3000 it sits
			// halfway between endPos and startPos.
			transf.localPosition = Vector3.Lerp(endPos, startPos, Mathf.Clamp01(distance / maxDistance));
		}
	}
}
