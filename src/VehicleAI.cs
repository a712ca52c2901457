/*
 * Enemy vehicle that shows its renderer only while within distance of the Player, checked once a
 * second. When destroyed it stops following its path, becomes a falling rigidbody flung by a
 * random push and spin, and is removed ten seconds later.
 */
using UnityEngine;
using System.Collections;

public class VehicleAI : EnemyAI
{

	public Renderer render;
	public int distance;
	private PathFollower pathF;
	public Vector3 randomForce;
	public Vector3 randomRotation;

	override protected void OnStart ()
	{
		target = GameObject.FindWithTag ("Player");
		damageReceiver = GetComponent<DamageReceiver> ();

		pathF = GetComponent<PathFollower> ();
		StartCoroutine("CheckDistance");
		
	}

	override protected void OnFixedUpdate ()
	{
	}
	
	void Update(){
		if(Input.GetKeyDown(KeyCode.Y)){
			// Each press of Y applies 50 damage to this vehicle.
			damageReceiver.ApplyDamage(50);
		}		
	}

	IEnumerator CheckDistance(){
		while(true){
			yield return new WaitForSeconds(1);
			if(Vector3.Distance(transform.position, target.transform.position)<distance)	render.enabled = true;
			else render.enabled = false;
		}
	}

	public override void Destroyed ()
	{
		pathF.enabled = false;
		GetComponent<Rigidbody>().useGravity = true;
		GetComponent<Rigidbody>().isKinematic = false;
		// Each axis is drawn between minus and plus the configured value, so a zero axis gets no
		// push; VelocityChange ignores mass.
		Vector3 force = new Vector3(Random.Range(-randomForce.x,randomForce.x),Random.Range(-randomForce.y,randomForce.y),Random.Range(-randomForce.z,randomForce.z));
		Vector3 torque = new Vector3(Random.Range(-randomRotation.x,randomRotation.x),Random.Range(-randomRotation.y,randomRotation.y),Random.Range(-randomRotation.z,randomRotation.z));
		GetComponent<Rigidbody>().AddForce(force, ForceMode.VelocityChange);
		GetComponent<Rigidbody>().AddTorque(torque, ForceMode.VelocityChange);
		StopCoroutine("CheckDistance");
		StartCoroutine("Explode");
	}

	IEnumerator Explode ()
	{
		yield return new WaitForSeconds (10f);
		Destroy (gameObject);
	}
}
