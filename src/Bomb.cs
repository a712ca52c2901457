/*
 * A bomb variant of the missile controller that first drops under gravity and, if it has a target,
 * then homes on it. Starter turns off the last bomb and air-to-ground missile cameras and places
 * this bomb's camera camHeigth above the target, looking straight down. DropOut plays the launch
 * sound, inherits the player's velocity, plays an animation after 0.5 s and switches to kinematic
 * homing 3.5 s later. The first trigger contact applies area damage, and Detonate disables the
 * bomb two seconds after the explosion.
 */
using UnityEngine;
using System.Collections;

public class Bomb : MissileController
{
	public Transform camObj;
	public int camHeigth;
	
	public float explosionRadius;
    public string animName;
    public GameObject animObj;
    public AudioClip launchSound;
	
	float speed;
	bool follow;
    bool freeFall;
	bool exploded;
	
	public static Bomb lastActive;
	
	public override void Starter(Transform target, MissileTrail trail, float speed)
	{
		missile.SetActive(true);
		// Homing starts at 80% of the launch speed, and DropOut later adds 20% of that; for
		// example, 100 gives 80 and then 96.
		this.speed = speed*.8f;
		this.target = target;
		exploded = false;
        StartCoroutine("DropOut");

		if (lastActive)
		{
			lastActive.DisableCamera();
		}
		
        if (AirToGroundController.lastActive)
		{
			AirToGroundController.lastActive.DisableCamera();
		}
		lastActive = this;

		// With no target the bomb falls freely: the camera stays off and DropOut never switches to
		// homing.
		if (target == null)
		{
			camObj.gameObject.SetActive(false);
			freeFall = true;
			return;
		}
		
		// Unparented so the overhead camera stays fixed above the target instead of moving with
		// the bomb.
		camObj.parent = null;
		camObj.transform.position = target.position;
		camObj.transform.position += Vector3.up*camHeigth;
		camObj.eulerAngles = new Vector3(90, 0, 0);
		camObj.gameObject.SetActive(true);
	}
	
	IEnumerator DropOut()
	{
	    GetComponent<AudioSource>().clip = launchSound;
	    GetComponent<AudioSource>().Play();
	    
	    GetComponent<Rigidbody>().useGravity = true;
	    GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().velocity = MoverController.Instance.GetComponent<Rigidbody>().velocity;
        
		yield return new WaitForSeconds(.5f);
		
        animObj.GetComponent<Animation>().Play(animName);
		
        yield return new WaitForSeconds(3.5f);

        if (!freeFall)
        {
            follow = true;
            GetComponent<Rigidbody>().useGravity = false;
            GetComponent<Rigidbody>().isKinematic = true;
            speed += speed * .2f;
        }
	}
	
	public override void OnUpdate (float deltaTime)
	{
		if (!follow)
			return;
		
		transform.LookAt(target);
		transform.Translate(Vector3.forward*speed*deltaTime);
	}
	
	void OnTriggerEnter (Collider other)
	{
		Impact();
	}
	
	void Impact()
	{
		// Stops repeated trigger contacts from causing repeated damage and explosions.
		if (exploded)
			return;

		exploded = true;
		
		Vector3 pos = transform.position;
        // The damage sphere is centred 5 units below the bomb.
        pos.y = pos.y-5;
        
		Collider[] col = Physics.OverlapSphere(pos, explosionRadius);

		for (int i=0; i<col.Length; i++)
		{
			if (col[i].CompareTag("Enemy"))
			{
				// Every collider tagged Enemy in range is expected to carry a DamageReceiver.
				col[i].gameObject.GetComponent<DamageReceiver>().ApplyDamage(damage);
			}
		}
		
		StartCoroutine("Detonate");
	}
	
	IEnumerator Detonate()
	{
		missile.SetActive(false);

		ExplosionPool.Instance.Explode(ExplosionPool.ExplosionType.huge, transf.position);
		
		yield return new WaitForSeconds(2);

		DisableCamera();
		Disable();
	}
	
	public void DisableCamera()
	{
		// Puts the camera back under the bomb at its origin before hiding it.
		camObj.parent = transf;
        camObj.localPosition = Vector3.zero;
		camObj.gameObject.SetActive(false);
	}
}
