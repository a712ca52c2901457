/*
 * Breaks an object into debris when it dies. Start hides every debris piece. Die hides the base
 * mesh, disables the collider and starts WaitAndDie. WaitAndDie explodes at the object, shows the
 * pieces and throws the non-static ones with random torque and a force boosted by the incoming
 * speed, then flashes the scene. Subclasses override Die and WaitAndDie for other kinds of death.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Describes one debris piece and how it is thrown; staticExplosion pieces are shown but get no
/// force or torque.
/// </summary>
[Serializable]
public class Debris{
	public GameObject piece;
	public bool staticExplosion;
	public ExplosionPool.ExplosionType explosionType;
	public float torque;
	public Vector3 torqueRot;
	public float force;
	public Vector3 forceDir;
}

public class CustomDeath : MonoBehaviour {

	public GameObject baseMesh;
	public Debris[] pieces;
	public ExplosionPool.ExplosionType explosionType;

	/// <summary>
	/// Seconds before the debris is cleaned up; zero or less leaves the debris and the object in
	/// place.
	/// </summary>
	public float destroyTime = 5.0f;
	public bool useFlash;
	
	protected float speed;
	protected FlashFogAmbLight flash;

	// Use this for initialization
	void Start () {
		foreach(Debris pc in pieces)
			pc.piece.SetActive(false);

		if(useFlash)
			flash = FlashFogAmbLight.Instance;
	}
	
	public virtual void Die(float speed){

		this.speed = speed;
		baseMesh.SetActive(false);
		GetComponent<Collider>().enabled = false;
		StartCoroutine("WaitAndDie");

	}

	protected virtual IEnumerator WaitAndDie(){
		
		ExplosionPool.Instance.Explode(explosionType, transform.position);

		foreach(Debris deb in pieces){
			deb.piece.SetActive(true);

			if(deb.staticExplosion) continue;

			float rnd = UnityEngine.Random.Range(-deb.torque, deb.torque);
			deb.piece.GetComponent<Rigidbody>().AddRelativeTorque(deb.torqueRot * rnd, ForceMode.Acceleration);
			// The piece's base force plus the dying object's speed: force 10 and speed 30 push 40
			// along forceDir.
			deb.piece.GetComponent<Rigidbody>().AddRelativeForce(deb.forceDir * (deb.force + speed),  ForceMode.Acceleration);
		}

		if(flash)
			flash.Flash();

		if(destroyTime > 0){
			yield return new WaitForSeconds(destroyTime);

			// Removes the pieces one per second, each with its own explosion, then the object
			// itself: with three pieces and destroyTime 5, this ends about eight seconds after
			// death.
			foreach(Debris deb in pieces){
				ExplosionPool.Instance.Explode(deb.explosionType, deb.piece.transform.position);
				Destroy(deb.piece);
				yield return new WaitForSeconds(1.0f);
			}
            
			Destroy(gameObject);
		}
	}
}
