/*
 * Drives two speed-effect layers. Start sets both layers' animation to startSpeed. SetSpeed maps a
 * 0 to 1 value onto the range startSpeed to maxSpeed, and AddSpeed shifts both speeds by an
 * amount. Update spins inner and outer at 10 degrees per second in opposite directions.
 */
using UnityEngine;

public class MovementEffect : MonoBehaviour {

	public static MovementEffect instance;

	public GameObject inner;
	public GameObject outer;

	public string animName;

	public float startSpeed = 1.0f;
	public float maxSpeed = 3.0f; 

	Transform innerT;
	Transform outterT;

	public static MovementEffect Instance{
		get{ return instance; }
	}

	// Use this for initialization
	void Awake () {
		if(instance != null) {
			Destroy(gameObject);
			return;
		}

		instance = this;
	}

	void Start(){

		innerT = inner.transform;
		outterT = outer.transform;

		inner.GetComponent<Animation>()[animName].speed = startSpeed;
		outer.GetComponent<Animation>()[animName].speed = startSpeed;
	}
	//set animations depends on player speed
	public void SetSpeed(float spd){

		// Lerp clamps spd to 0..1: with the defaults, 0.5 gives 2 and 1.5 still gives 3.
		float rsltSpd = Mathf.Lerp(this.startSpeed, this.maxSpeed, spd);

		inner.GetComponent<Animation>()[animName].speed = rsltSpd;
		outer.GetComponent<Animation>()[animName].speed = rsltSpd;

	}

	public void AddSpeed(float spd){
		// Unlike SetSpeed, this is unclamped and accumulates.
		inner.GetComponent<Animation>()[animName].speed += spd;
		outer.GetComponent<Animation>()[animName].speed += spd;
	}

	//just give an aoutrotation
	void Update () {

		Vector3 rot = Vector3.forward * Time.deltaTime * 10;
		innerT.Rotate(rot);
		outterT.Rotate(-rot);

	}
}
