/*
 * Pools bullets for enemies and players so firing reuses inactive objects instead of instantiating
 * new ones. Awake fills one queue per side with the configured number of inactive bullets,
 * parented under the pool. Pop activates a queued bullet at a position and adds it to a live list,
 * and Push returns it. A coroutine steps every live bullet each 0.05 seconds. DestroyBullets
 * disables the pool, after which pushed bullets are destroyed instead of queued.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AmmoPool : MonoBehaviour {

	static AmmoPool instance;

	public AudioClip[] ammoHitSnds;

	float interval = 0.05f;

	public int enemyBulletAmmount;
	public Transform enemyBulletPref;
	Queue<BulletController> enemyCachedBullets;
	Material enemSharedMat;

	public int playerBulletAmmount;	
	public Transform playerBulletPref;
	Queue<BulletController> playerCachedBullets;

	Material playerSharedMat;

	BulletController enemyBulletReady, playerBulletReady;

	public int particleAmmount;
	int particleIndex;
	ParticleSystem[] particles;

	/// <summary>
	/// Holds bullets popped from either queue; LazyUpdate steps only these.
	/// </summary>
	List<BulletController> liveBullets;

	public static AmmoPool Instance { get { return instance; } }

	// Use this for initialization
	void Awake () 
	{
		if (Instance != null)
			Destroy(gameObject);
		else
			instance = this;

		InstantiateEnemyAmmo();
		InstantiatePlayerAmmo();

		liveBullets = new List<BulletController>();
	}

	void Start ()
	{
		StartCoroutine("LazyUpdate");
	}

	IEnumerator LazyUpdate ()
	{
		while (true)
		{
			for (int i = 0; i < liveBullets.Count; i++)
			{
				liveBullets[i].OnUpdate(interval);
			}

			// Because it waits instead of running every frame, bullets advance about 20 times a
			// second regardless of frame rate, each step receiving the interval.
			yield return new WaitForSeconds(interval);
		}
	}

	void InstantiateEnemyAmmo ()
	{
		enemyCachedBullets = new Queue<BulletController>();

		Transform bullet = Instantiate(enemyBulletPref);

		bullet.gameObject.SetActive(false);

		for (int i = 0; i < enemyBulletAmmount; i++)
		{
			bullet = Instantiate(enemyBulletPref);
			enemyCachedBullets.Enqueue(bullet.GetComponent<BulletController>());
			
			bullet.gameObject.transform.parent = transform;
			
			bullet.gameObject.SetActive(false);
		}
	}

	void InstantiatePlayerAmmo ()
	{

		playerCachedBullets = new Queue<BulletController>();
		
		Transform bullet = Instantiate(playerBulletPref);

		bullet.gameObject.SetActive(false);
		
		for (int i = 0; i < playerBulletAmmount; i++)
		{
			
			bullet = Instantiate(playerBulletPref);
			playerCachedBullets.Enqueue(bullet.GetComponent<BulletController>());
			
			bullet.gameObject.transform.parent = transform;
			
			bullet.gameObject.SetActive(false);
		}
	}

	public void PopEnemyBullet (Vector3 pos, Quaternion rot)
	{

		// The queue must not be empty: Dequeue throws, so more than enemyBulletAmmount bullets out
		// at once fails.
		enemyBulletReady = enemyCachedBullets.Dequeue();
		enemyBulletReady.transform.gameObject.SetActive(true);
		// Unparented so the bullet moves in world space, independent of the pool's transform.
		enemyBulletReady.gameObject.transform.parent = null;
		enemyBulletReady.StartedAt(pos, rot);

		liveBullets.Add(enemyBulletReady);
	}

	public void PushEnemyBullet (BulletController bullet)
	{
		// After DestroyBullets the pool is disabled, so returned bullets are destroyed instead of
		// requeued.
		if (!enabled)
		{
			Destroy(bullet.gameObject);
			liveBullets.Remove(bullet);
			
			return;
		}
		
		bullet.transform.parent = transform;
		bullet.transform.position = Vector3.zero;
		
		bullet.gameObject.SetActive(false);
		
		enemyCachedBullets.Enqueue(bullet);

		// Removing it from the live list stops LazyUpdate from stepping it while pooled.
		liveBullets.Remove(bullet);
	}

	public void PopPlayerBullet (Vector3 pos, Quaternion rot)
	{
		playerBulletReady = playerCachedBullets.Dequeue();
		playerBulletReady.transform.gameObject.SetActive(true);
		playerBulletReady.gameObject.transform.parent = null;
		playerBulletReady.StartedAt(pos, rot);

		liveBullets.Add(playerBulletReady);
	}

	public void PushPlayerBullet (BulletController bullet)
	{
		if (!enabled)
		{
			Destroy(bullet.gameObject);
			liveBullets.Remove(bullet);
			
			return;
		}

		bullet.transform.parent = transform;
		bullet.transform.position = Vector3.zero;

		bullet.gameObject.SetActive(false);
		
		playerCachedBullets.Enqueue(bullet);

		liveBullets.Remove(bullet);
	}

	/// <summary>
	/// Only queued bullets are destroyed here; bullets still live are destroyed when pushed back.
	/// </summary>
	public void DestroyBullets ()
	{
		enabled = false;

		while (enemyCachedBullets.Count > 0)
		{
			Destroy(enemyCachedBullets.Dequeue().gameObject);
		}

		while (playerCachedBullets.Count > 0)
		{
			Destroy(playerCachedBullets.Dequeue().gameObject);
		}
	}

	public void PlayHitSound ()
	{
		// The integer overload of Range excludes the upper bound, so with three clips it picks 0,
		// 1 or 2. The array must not be empty.
		int index = Random.Range(0, ammoHitSnds.Length);
		
		GetComponent<AudioSource>().clip = ammoHitSnds[index];
		GetComponent<AudioSource>().Play();
	}

}
