using UnityEngine;
using System.Collections;

public class MachineGun : MonoBehaviour {
	// public fire rate of 20 bullets per second
	// public accuracy of 0.2 for MachineGun
	// public amount of bullets per clip
	// public Number of clips to spawn
	// public reload time of 0.5 seconds
	public float fireRate 			= 20f;
	public float accuracy 			= 0.2f;
	public int bulletsPerClip 		= 40;
	public int clips				= 20;
	public float reloadTime			= 0.5f;
	
	// private bullets left
	public int    originalClips;
	private AudioSource gunAudio;
	private int 		bulletsLeft;		
	private Transform[] canonPositions;

	private Touch 	mgunTouch;
	private float 	spriteCoefficient;
	private Rect  	mgunArea;

	// public getter for bullets left
	public int BulletsLeft {
		get {
			return bulletsLeft;
		}
	}
	
	void Start () 
	{
		gunAudio = transform.Find("MachinegunAudio").GetComponent<AudioSource>();
		if( !StateKeeper.Instance.SoundOn ){	
			gunAudio.mute = true;
		}
		bulletsLeft = bulletsPerClip;
		originalClips = clips;

		canonPositions = PlaneManager.Instance.Airplane.cannonPos;
		for (int i=0; i<canonPositions.Length; i++){
			canonPositions[i].gameObject.SetActive(false);
		}
	}

	void Update(){
		if (Input.GetKeyDown (KeyCode.G)){
			StartShooting();	
		}
		else if( Input.GetKeyUp(KeyCode.G) ){
			StopShooting();
		}
	}

	public void StartShooting(){
		for (int i=0; i<canonPositions.Length; i++){
			canonPositions[i].gameObject.SetActive(true);
		}
		gunAudio.Play();
		// start shooting at uniform intervals to match fireRate
		StartCoroutine ("Fire");
	}

	public void StopShooting(){
		for (int i=0; i<canonPositions.Length; i++){
			canonPositions[i].gameObject.SetActive(false);
		}

		gunAudio.Stop();
		StopCoroutine ("Fire");
	}

	IEnumerator Fire ()
	{
		float timeBetweenFires = 1/fireRate;
		while (true) {
			for (int i=0; i<canonPositions.Length; i++){
				AmmoPool.Instance.PopPlayerBullet(canonPositions[i].position, canonPositions[i].rotation);
				yield return new WaitForSeconds(timeBetweenFires);
			}
		}
	}
}
