/*
 * Controls an enemy tank's machine gun. After start or reactivation, unless holdFire is set,
 * CheckDistance polls every half second and starts or stops the Shoot coroutine as the target
 * enters or leaves shootDistance. Shoot aims ahead of the target and fires pooled bullets inside a
 * forward arc. The shoot flag, shared by both coroutines, keeps Shoot from being started twice.
 * Destroyed stops both coroutines and removes the tank after sixty seconds.
 */
using UnityEngine;
using System.Collections;

public class TankAI : EnemyAI
{

		public Transform body;
		public GameObject explosion;
		public bool attackTarget = false;

		private PathFollower pathF;
		private bool shoot = false;
		
		public bool holdFire = false;

		private Vector3 targetDir;
		private float step;
		private Vector3 newDir;
		private Vector3 mgunRt;

		override protected void OnStart ()
		{
				if (attackTarget) {
						target = GameObject.FindWithTag ("DefendTarget");
				}
				if (!attackTarget) {
						target = GameObject.FindWithTag ("enemyAimTgt");
				}

				damageReceiver = GetComponent<DamageReceiver> ();
				pathF = GetComponent<PathFollower> ();
				if(!holdFire)	StartCoroutine("CheckDistance");

		}
		
		override public void Reactivate(){
				if(!holdFire)	StartCoroutine("CheckDistance");
		}

		void FixedUpdate ()
		{
				if (damageReceiver.HitPointsLeft <= 0) {
						pathF.enabled = false;
				}
		}

		IEnumerator CheckDistance ()
		{
				
				Transform tgtTransf = target.transform;
				Transform transf = transform;
				AudioSource gunaudio = machinegun.GetComponent<AudioSource>();

				while (true) {
						yield return new WaitForSeconds (0.5f);
						// Squared lengths are compared, so no square root is needed; a
						// shootDistance of 100 gives a limit of 10000.
						if ((tgtTransf.position - transf.position).sqrMagnitude < shootDistance * shootDistance) {
								if (!shoot) {
										// StartCoroutine runs Shoot up to its first yield at once,
										// so shoot is already true on the next poll.
										StartCoroutine ("Shoot");
										if(gunaudio)	gunaudio.Play();
								}
						} else {
								if (shoot) {
										shoot = false;
										StopCoroutine ("Shoot");
										if(gunaudio)	gunaudio.Stop();
								}
						}

						if (damageReceiver.HitPointsLeft <= 0) {
								StopCoroutine ("Shoot");
								if(gunaudio)	gunaudio.Stop();
						}
				}
		}

		IEnumerator Shoot ()
		{
				shoot = true;
				Transform tgtTransf = target.transform;
				Transform transf = transform;
				Rigidbody tgtRigid = MoverController.Instance.GetComponent<Rigidbody>();
				MoverController mover = MoverController.Instance;
				float bulletSpeed = 900f;
				float bulletSqrSpeed = bulletSpeed * bulletSpeed;
				int shotsFired = 0;
				float prediction = 0;

				while (shoot) {
						if (shotsFired % 10 == 0) {
								// The lead is recomputed every 10 shots as half the bullet's
								// flight time times the player mover's speed; 450 away at speed
								// 100 gives 450*100/900*0.5 = 25 ahead of the target.
								prediction =  Vector3.Distance (tgtTransf.position, transf.position) * mover.SpeedMs / bulletSpeed * 0.5f;
						}

						Vector3 pos = tgtTransf.position + tgtTransf.forward * prediction;
						machinegun.LookAt (pos);
						mgunRt = machinegun.rotation.eulerAngles - transf.rotation.eulerAngles;

						// Fires only when the gun's yaw relative to the hull is within 60 degrees
						// either way, because angles just under 360 are small left turns.
						if (Mathf.Abs (mgunRt.y) < 60 || Mathf.Abs (mgunRt.y) > 300) {
								Vector3 accuracyRnd = new Vector3 (Random.Range (-accuracy, accuracy), Random.Range (-accuracy, accuracy), 0);
								
								Quaternion rot = Quaternion.identity;
								rot.eulerAngles = machinegun.eulerAngles + accuracyRnd;

								AmmoPool.Instance.PopEnemyBullet(machinegun.position, rot);
						}

						shotsFired++;
						yield return new WaitForSeconds (shootInterval);
				}
		}

		public override void Destroyed ()
		{
				pathF.enabled = false;
				StopCoroutine ("CheckDistance");
				StopCoroutine ("Shoot");
				StartCoroutine ("Explode");
				if (machinegun.GetComponent<AudioSource>()) {
						machinegun.GetComponent<AudioSource>().Stop ();
				}
		}

		IEnumerator Explode ()
		{
				yield return new WaitForSeconds (60f);
				Destroy (gameObject);
		}
}
