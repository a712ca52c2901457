/*
 * Collapses a bridge. Die hides the base mesh, turns the pieces into triggers and shows the smoke.
 * WaitAndDie then plays the collapse animation at 0.6 speed and reveals the explosions one at a
 * time, with a light flash and a camera shake for each. Pressing T runs the same collapse.
 */
using UnityEngine;
using System.Collections;

public class BridgeDestroy : CustomDeath {

	public Transform[] mpieces;
	public GameObject[] explosions;
	public GameObject[] smokes;
	public FollowAirplane cam;
	public string animName;

	// Use this for initialization
	void Start () {
		// This Start replaces the base one, so the debris pieces are not hidden here.
		if(useFlash)
			flash = FlashFogAmbLight.Instance;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.T))
			Die(1);
	}

	public override void Die(float speed){
		
		this.speed = speed;
		baseMesh.SetActive(false);

		for (int i = 0; i < mpieces.Length; i++) {
			mpieces[i].GetComponent<Collider>().isTrigger = true;
		}

		for (int i = 0; i < smokes.Length; i++) {
			smokes[i].SetActive(true);
		}

		StartCoroutine("WaitAndDie");
		
	}
	
	protected override IEnumerator WaitAndDie(){

		GetComponent<Animation>()[animName].speed = 0.6f;
		float animlgt = GetComponent<Animation>()[animName].length;

		// Spreads the explosions over the clip length: a 3 second clip with 6 explosions gives one
		// every 0.5 seconds.
		float interval = animlgt / explosions.Length;

		GetComponent<Animation>().Play(animName);

		for (int i = 0; i < explosions.Length; i++) {
			explosions[i].SetActive(true);
			flash.Flash();
			//do a camera shake
			cam.CameraShake(interval);
			yield return new WaitForSeconds(interval);
		}
	}
}
