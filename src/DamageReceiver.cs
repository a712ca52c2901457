/*
 * Tracks an enemy's hit points and runs its death. ApplyDamage, called directly or by a collision
 * with a Player-tagged object, subtracts damage and feeds the lifebar. When the points reach zero,
 * it stops the AI and picks one destroy path: CustomDeath.Die, the FallAndDie coroutine or
 * Explode. It then reports the kill to the events manager, then to the mission or GameController,
 * the HUD and the pilot messages, unless ignoreDeathEvent stops it after the events manager. Start
 * must have run first, since it fills the points and caches the CustomDeath, EnemyAI and AimAssist
 * references.
 */
using UnityEngine;
using System;
using System.Collections;

public class DamageReceiver : MonoBehaviour {

	/// <summary>
	/// Maximum points and the divisor of every life ratio, so it must be above zero for normLife
	/// and the lifebar to be meaningful.
	/// </summary>
	public float hitPoints = 100.0f;
	public bool fallAndDie = true;
	public Transform bigSmoke;
	public ExplosionPool.ExplosionType explosionType;
	public Vector3 fallingRotationAxis = Vector3.forward;
	public float fallingTorqueRange = 20.0f;
	public Renderer objRenderer;
	public bool isMissionTarget;
	public bool isBoss;
	public bool ignoreLock;
	public bool ignoreDeathEvent;
	public bool sendUnityDeathEvent;
	public float HitPointsLeft{
		get{ return hitPointsLeft;}
	}
	public float normLife{
		// Fraction of life left, e.g. 25 of 100 gives 0.25; unlike the lifebar value it is not
		// clamped, so overkill makes it negative.
		get{ return hitPointsLeft / hitPoints; }
	}

	

	/// <summary>
	/// Reset to hitPoints in Start, so any inspector value is replaced; zero or below marks the
	/// receiver dead.
	/// </summary>
	public float hitPointsLeft;
	protected bool smoke;
	protected bool enemyW;
	public GameObject minimapSprite;
	protected Transform explosion;
	protected CustomDeath customDeath;
	protected EnemyAI ai;
	
	public EnemyKilledEvent enemyEvent;
	public UnityEngine.Events.UnityEvent onDeath;
	protected Transform aimAssist;

	public EnemyAI EnemyAI{
		get{ return ai;}
		set{ ai = value;}
	}

	/// <summary>
	/// Runs as a coroutine only so the boss lifebar can be created after a delay; ai is looked up
	/// here only if the EnemyAI property has not already set it.
	/// </summary>
	IEnumerator Start () {

		hitPointsLeft = hitPoints;
		// Objects whose name contains EnemyW still report the kill but get no destroy path from
		// this class.
		enemyW = gameObject.name.Contains("EnemyW");
		
		if(this.bigSmoke)
			bigSmoke.gameObject.SetActive(false);
		
		customDeath = GetComponent<CustomDeath>();

		if(ai == null)
			ai = GetComponent<EnemyAI>();

		aimAssist = transform.Find("AimAssist");

		// Replaces any inspector-assigned renderer with the first one found on this object or its
		// children.
		objRenderer = gameObject.GetComponentInChildren<Renderer>();


		// Mission target icons move onto the Minimap layer, together with their first child only.
		if(isMissionTarget && minimapSprite != null){
			minimapSprite.layer = LayerMask.NameToLayer("Minimap");
			if(minimapSprite.transform.childCount > 0)
				minimapSprite.transform.GetChild(0).gameObject.layer = minimapSprite.layer; 

		}

		//if is boss create the target lifebar
		if(isBoss){
			// The lifebar is created half a second after Start begins and is labelled with
			// ai.enemyName, so bosses need an EnemyAI.
			yield return new WaitForSeconds(0.5f);
			HUD.Instance.CreateTgtLifeBar(ai.enemyName);
		}

	}
	
	public virtual void ApplyDamage(float damage){
		
		// Once dead, further hits are ignored, so the death sequence runs only once.
		if(hitPointsLeft <= 0)
			return;

		hitPointsLeft -= damage;

		//send lifebar update if has a EnemyAI component is enemy
		if(ai && ai.controller){
			// Clamped at zero for the lifebar: 100 max and 120 damage gives -0.2, which is sent as
			// 0.
			float norm = hitPointsLeft / this.hitPoints;
			norm = norm < 0 ? 0 : norm;
			ai.controller.SetLifebarValue(norm);
		}
	
		// The camera is detached and the AI's StartDeath runs before any destroy path is chosen.
		if(hitPointsLeft <= 0){

			//deactivate minimap sprite
			if(minimapSprite)
				minimapSprite.SetActive(false);
			
		   //Detach camera from controller
		   if(ai && ai.controller)
			   ai.controller.DetachCamera();
		   
		   //Start death, deactivating controllers and collider
		   if(ai)
			   ai.StartDeath();
		
			//called if delegate set on unity GUI inspector
			if(sendUnityDeathEvent)
				onDeath.Invoke();

			//if normal enemies trigger custom destroy or fall and die or just go boom
		   	if(!enemyW){
			   
			   	// CustomDeath wins over fallAndDie and receives the AI speed, which it adds to the
			   	// debris force.
			   	if(customDeath){
				   //define from that customDeath component how this object should be destroyed
					customDeath.Die(ai ? ai.velo : 0);
				}
				else if(fallAndDie){
					//default mode of destroy: start coroutine to simulate a falling fire and then explode.
					StartCoroutine("FallAndDie");
				}
				else{
					//boom!
					Explode();
				}
				
			}
			
			// Raised on every death before the ignoreDeathEvent check, so it still fires when the
			// rest of the reporting is skipped.
			GameEventsManager.Instance.EnemyKilled(enemyEvent);
			
			// Returning here skips the mission or GameController notice, the aim assist shutdown,
			// the score, the HUD count, the message and hiding the boss lifebar.
			if(ignoreDeathEvent)
				return;

			//if is mission target replaces the common GameController Action KilledEnemy
			if(isMissionTarget)
				MissionManager.Instance.CurrentMission.TargetDestroyed(this);
			else
				//Enable next mission button
				GameController.Instance.EnemyKilled();

			//disable aim assist beep
			if(aimAssist)
				aimAssist.gameObject.SetActive(false);
		   	// The score is recorded only when an EnemyAI exists.
		   	CollectScore();
			//target count is affected by this call
		   	HUD.Instance.TargetDestroyed();
			PilotMessages.Instance.PlayMessage(PilotMessages.Message.TARGET_DESTROYED);
			//with target destroyed hide the lifebar
			if(isBoss)
				HUD.Instance.HideTgtLifebar();
		}
		else{
			//update tgt lifebar if was hit
			if(isBoss)
				HUD.Instance.DefendTargetHit(normLife);
		}
	}
	
	/// <summary>
	/// Explodes at the hit point and makes the body a gravity-driven rigidbody. With an AI, it also
	/// pushes the body forward by the AI speed and spins it about fallingRotationAxis by a random
	/// amount, e.g. range 20 picks a value between -20 and 20. After five seconds it explodes again
	/// wherever the body ended up and destroys it.
	/// </summary>
	IEnumerator FallAndDie(){
		
		ExplosionPool.Instance.Explode(explosionType, transform.position);
		
		if(this.bigSmoke)
			bigSmoke.gameObject.SetActive(true);

		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Rigidbody>().useGravity = true;


		if(ai != null){
			//disable enemyAI
			ai.Destroyed();
			//disable AI from ending mission
			ai.enabled = false;
			
			GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * ai.velo, ForceMode.Acceleration);
			float zrand = UnityEngine.Random.Range(-fallingTorqueRange, fallingTorqueRange);
			GetComponent<Rigidbody>().AddRelativeTorque(fallingRotationAxis * zrand, ForceMode.Acceleration);
		}

		// The minimap icon is removed at once, not after the fall.
		Destroy(minimapSprite);

		yield return new WaitForSeconds(5.0f);

		ExplosionPool.Instance.Explode(explosionType, transform.position);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Removes the object without any explosion, stopping the AI first when there is one.
	/// </summary>
	public void DestroyObject(){

		if(ai != null){
			//disable enemyAI
			ai.Destroyed();

			//disable AI from ending mission
			ai.enabled = false;
		}
		
		Destroy(minimapSprite);
		Destroy(gameObject);
		
	}

	/// <summary>
	/// With an AI, only this component is disabled and the object stays in the scene; without one,
	/// the object is destroyed straight away.
	/// </summary>
	public void Explode(){
		
		ExplosionPool.Instance.Explode(this.explosionType, transform.position);

		if(bigSmoke != null)
			bigSmoke.gameObject.SetActive(true);
		
		if(ai != null){
			ai.Destroyed();
			this.enabled = false;
		}
		else{
			Destroy(gameObject);
		}
			
	}
	
	public void OnCollisionEnter(Collision collision) {
		
		// Only Player-tagged contact counts, and it deals a flat 100, which kills a receiver with
		// the default 100 hit points.
		if(collision.gameObject.tag != "Player") return;
		
		ApplyDamage(100);

	}

	//Determine the score to be counted when complete the level (used to calc stars)
	protected void CollectScore(){

		if(ai == null)
			return;

		GameController.Instance.ScoreEnemy(ai);
	}

}
