/*
 * Sinks a ship. Die plays the sinking clip on the base mesh. WaitAndDie explodes at once, waits
 * for the clip's length, then destroys the parent object.
 */
using UnityEngine;
using System.Collections;

public class ShipSink: CustomDeath {

	public GameObject rootGameObject;
	public string animName;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void Die(float speed){
		
		this.speed = speed;

		baseMesh.GetComponent<Animation>().Play(animName);
		
		StartCoroutine("WaitAndDie");
		
	}

	protected override IEnumerator WaitAndDie(){

		ExplosionPool.Instance.Explode(explosionType, transform.position);

		yield return new WaitForSeconds(baseMesh.GetComponent<Animation>()[animName].length);

			// Destroys the parent rather than this object, so the whole ship hierarchy goes.
			Destroy(transform.parent.gameObject);
	}
}
