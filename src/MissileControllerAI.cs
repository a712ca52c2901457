/*
 * Drives an enemy missile: Starter sets target and speed, then starts LifeControl, and registers
 * the missile with MissileDetection only when the target is tagged Player. OnStop and Disable
 * unregister it under the same test, and Disable returns it to the enemy pool.
 */
using UnityEngine;

public class MissileControllerAI : MissileController{

	public MissileDetection mDetector;

	public override void Starter (Transform target, float speed)
	{
		this.target = target;
		this.currentSpeed = speed;

		sqrMinAimDistance = this.minAimDistance * this.minAimDistance;

		stop = false;

		if(target.CompareTag("Player")){
			MissileDetection.Instance.AddMissile(this);
		}

		StartCoroutine("LifeControl");
	}

	protected override void OnStop ()
	{
		base.OnStop();
		if(target.CompareTag("Player")){
			MissileDetection.Instance.RemoveMissile(this);
		}
	}

	protected override void TargetHit(Vector3 pos, Quaternion rot, GameObject hitObj){
		// Damage goes to the hit object or the first parent with an ApplyDamage method, and is
		// dropped if none has one.
		if(hitObj!=null)	hitObj.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
	}

	protected override void Disable(){
		if(target.CompareTag("Player")){
			MissileDetection.Instance.RemoveMissile(this);
		}
		MissilePool.Instance.BackToEnemyBuffer(this);
	}
}
