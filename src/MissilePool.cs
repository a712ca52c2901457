/*
 * Pre-instantiates fixed pools of player missiles, rockets, AGMs, bombs, multi-missiles and enemy
 * missiles as inactive children, plus a ring of shared trail objects. A launch takes the first
 * pooled object of the requested type, places it at the launcher, activates it, adds it to the
 * live list and hands it the next trail. FixedUpdate then ticks every live missile. Missiles come
 * back through BackToBuffer or BackToEnemyBuffer, which deactivate them and append them to their
 * pool. Start must run before any launch, because it creates the lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissilePool : MonoBehaviour {
	public enum Type {SIMPLE, MULTI, BOMB, AGM, ROCKET, ENEMY_SIMPLE};
	
	static MissilePool instance;
	
	public GameObject simpleMissilePref;
	public GameObject multiPref;
	public GameObject rocketPref;
	
	public GameObject trailPref;
	public GameObject AGM_Pref;
	public GameObject bombPref;
	
	public GameObject enemySimplePref;
	
	/// <summary>
	/// These are the pool sizes; a type whose list is empty does not launch until one of its
	/// missiles is returned.
	/// </summary>
	const int maxSimpleMissiles = 24;
	const int maxMulti = 4;
	const int maxTrails = 6;
	const int maxRockets = 12;
	const int maxAGM = 5;
	const int maxBombs = 5;
	const int maxEnemySimple = 10;
	
	/// <summary>
	/// Index of the next trail to hand out. It wraps at maxTrails, so the seventh launch reuses
	/// trail 0 even while the first missile may still use it.
	/// </summary>
	int trailIndx = 0;
	
	List<MissileController> missiles;
	List<MissileController> rockets;
	List<MissileController> AGMs;
	List<MissileController> bombs;
	List<MultiMissileController> multiMissiles;
	List<MissileTrail> trails;
	List<MissileControllerAI> enemySimple;
	
	/// <summary>
	/// Holds every launched missile of any kind, player and AI alike, since MissileControllerAI is
	/// stored here as a MissileController.
	/// </summary>
	List<MissileController> liveMissiles;
	
	/// <summary>
	/// The flame material comes from the shared prefab, so offsetting it once animates every simple
	/// missile.
	/// </summary>
	Material sharedMat;
	
	Material sharedTrailMat;
	float interval = 0.05f;
	public static MissilePool Instance 
	{
		get { return instance; }
	}

	void Awake()
    {
        if(instance!= null)
        {
           GameObject.Destroy(gameObject);
           return;
        }
        instance = this;
    }
	void Start () {
		liveMissiles = new List<MissileController>();
		
		//simple missiles
		missiles = new List<MissileController>();
		GameObject go;
		for (int i = 0; i < maxSimpleMissiles; i++)
		{
			go = GameObject.Instantiate(simpleMissilePref, 
											transform.position, Quaternion.identity);
			go.transform.parent = this.transform;
			missiles.Add(go.GetComponent<MissileController>());
			go.SetActive(false);
		}
		
		// Read while the list is still full, so index 0 exists.
		sharedMat = missiles[0].flameRenderer.sharedMaterial;
		
		rockets = new List<MissileController>();
		
		for (int i = 0; i < maxRockets; i++)
		{
			go = GameObject.Instantiate(rocketPref, 
											transform.position, Quaternion.identity);
			go.transform.parent = this.transform;
			rockets.Add(go.GetComponent<MissileController>());
			go.SetActive(false);
		}	
		
		trails = new List<MissileTrail>();
		
		
		for (uint i = 0; i < maxTrails; i++)
		{
			go = GameObject.Instantiate(trailPref, 
											transform.position, Quaternion.identity);
			// Trails stay parented to the pool and are never removed from the list; they are
			// shared in turn rather than taken out like missiles.
			trails.Add(new MissileTrail(i, go, transform));
		}	
		trailIndx = 0;
		
		sharedTrailMat = trails[0].transf.GetComponent<Renderer>().sharedMaterial;
		
		multiMissiles = new List<MultiMissileController>();
		
		for (int i = 0; i < maxMulti; i++)
		{
			go = GameObject.Instantiate(multiPref, 
											transform.position, Quaternion.identity);
			go.transform.parent = this.transform;
			multiMissiles.Add(go.GetComponent<MultiMissileController>());
			go.SetActive(false);
		}
		
		
		AGMs = new List<MissileController>();
		
		for (int i = 0; i < maxAGM; i++)
		{
			go = GameObject.Instantiate(AGM_Pref, 
											transform.position, Quaternion.identity);
			go.transform.parent = this.transform;
			AGMs.Add(go.GetComponent<MissileController>());
			go.SetActive(false);
		}
		
		
		bombs = new List<MissileController>();
		
		for (int i = 0; i < maxBombs; i++)
		{
			go = GameObject.Instantiate(bombPref, 
											transform.position, Quaternion.identity);
			go.transform.parent = this.transform;
			bombs.Add(go.GetComponent<MissileController>());
			go.SetActive(false);
		}
		
		enemySimple = new List<MissileControllerAI>();
		for (int i = 0; i < maxEnemySimple; i++)
		{
			go = GameObject.Instantiate(enemySimplePref, 
											transform.position, Quaternion.identity);
			go.transform.parent = this.transform;
			enemySimple.Add(go.GetComponent<MissileControllerAI>());
			go.SetActive(false);
		}
	}
	
	/// <summary>
	/// Once started as a coroutine, this ticks live missiles at a fixed 0.05 s step instead of once
	/// per physics step.
	/// </summary>
	IEnumerator LazyUpdate()
	{
		while (true)
		{
			
			for (int i = 0; i < liveMissiles.Count; i++)
			{
				liveMissiles[i].OnUpdate(interval);
			}
			
			yield return new WaitForSeconds(interval);
		}
	}
	
	/// <summary>
	/// Turning the component off stops FixedUpdate, so live missiles stop being ticked.
	/// </summary>
	public void Disable()
	{
		enabled = false;
	}
	
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so missiles advance by
	/// physics steps.
	/// </summary>
	void FixedUpdate()
	{
		for (int i = 0; i < liveMissiles.Count; i++)
		{
			liveMissiles[i].OnUpdate(Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Every 0.05 s this adds 0.1 to both texture offsets and resets to 0 once the value passes 1
	/// (about every 0.55 s), which scrolls the flame diagonally.
	/// </summary>
	IEnumerator SharedMatAnim()
	{
		Vector2 offset = Vector2.one;
		float counter = 0;
		float interval = 0.05f;
		while (true)
		{
			yield return new WaitForSeconds(interval);
			
			counter += interval * 2f;
			
			if (counter > 1)
				counter = 0;
			
			offset.x = offset.y = counter;
			
			sharedMat.SetTextureOffset("_MainTex", offset);
			
		}
	}
	
	/// <summary>
	/// Every 0.01 s this adds 0.03, wraps after the value exceeds 1 (about 34 steps), and sets a
	/// negative x offset so the trail texture scrolls backwards.
	/// </summary>
	IEnumerator SharedTrailMatAnim()
	{
		Vector2 offset = Vector2.zero;
		float counter = 0;
		float interval = 0.01f;
		while (true)
		{
			yield return new WaitForSeconds(interval);
			
			counter += interval * 3f;
			
			if (counter > 1)
				counter = 0;
			
			offset.x = -counter;
			
			sharedTrailMat.SetTextureOffset("_MainTex", offset);
			
		}
		
	}
	
	/// <summary>
	/// Returned missiles go to the end of their pool while launches take from the front, so pooled
	/// objects are reused in rotation. The cast expects every MULTI-typed missile to be a
	/// MultiMissileController.
	/// </summary>
	public void BackToBuffer(MissileController missile)
	{
		liveMissiles.Remove(missile);
		missile.gameObject.SetActive(false);
		switch (missile.type)
		{
			case Type.SIMPLE:
				missiles.Add(missile);
			    break;
			case Type.MULTI:
			    multiMissiles.Add((MultiMissileController) missile);
			    break;
		    case Type.BOMB:
			    bombs.Add(missile);
			    break;
			case Type.AGM:
			    AGMs.Add(missile);
			    break;
			case Type.ROCKET:
			    rockets.Add(missile);
			    break;
		}
	}
	
	/// <summary>
	/// AI missiles leave the shared live list and rejoin the enemy pool.
	/// </summary>
	public void BackToEnemyBuffer(MissileControllerAI missile)
	{
		liveMissiles.Remove(missile);
		missile.gameObject.SetActive(false);
		switch (missile.type)
		{
			case Type.ENEMY_SIMPLE:
				enemySimple.Add(missile);
			    break;

		}
	}
	
	/// <summary>
	/// The launch sound plays before the pool check, so it is heard even when no missile of that
	/// type is left.
	/// </summary>
	public void PlayerLaunch(Type type, Transform launcher, Transform target, float speed)
	{
		GetComponent<AudioSource>().Play();
		MissileController missile = null;
		switch (type)
		{
			case Type.SIMPLE:
				if (missiles.Count > 0)
				{
					missile = missiles[0];
					missiles.RemoveAt(0);
				}
			    break;
			case Type.MULTI:
				if (multiMissiles.Count > 0)
				{
					missile = multiMissiles[0];
					multiMissiles.RemoveAt(0);
				}
			    break;
		    case Type.BOMB:
				if (bombs.Count > 0)
				{
					missile = bombs[0];
					bombs.RemoveAt(0);
				}
			    break;
			case Type.AGM:
				if (AGMs.Count > 0)
				{
					missile = AGMs[0];
					AGMs.RemoveAt(0);
				}
			    break;
			case Type.ROCKET:
				if (rockets.Count > 0)
				{
					missile = rockets[0];
					rockets.RemoveAt(0);
				}
			    break;
		}
		
		
		if (missile == null)
		{
			return;
		}
			
		liveMissiles.Add(missile);
		
		Launch(missile, launcher, target, speed);
	}
	
	public void EnemyLaunch(Type type, Transform launcher, Transform target, float speed)
	{
		MissileControllerAI missile = null;
		switch (type)
		{
			case Type.ENEMY_SIMPLE:
				if (enemySimple.Count > 0)
				{
					missile = enemySimple[0];
					enemySimple.RemoveAt(0);
				}
			    break;

		}
		
		if (missile == null)
		{
			return;
		}

		liveMissiles.Add(missile);
		
		Transform t = missile.transf;
		t.parent = null;
		t.position = launcher.position;
		t.rotation = launcher.rotation;
		missile.gameObject.SetActive(true);
		
		missile.Starter(target, trails[trailIndx], speed);
		trailIndx++;
		
		if (trailIndx >= maxTrails)
		{
			trailIndx = 0;
		}
	}
	
	/// <summary>
	/// Unparents the missile so it moves in world space, copies the launcher's pose and activates
	/// it. It then passes the next trail and advances the ring index.
	/// </summary>
	private void Launch(MissileController m, Transform launcher, Transform target, float speed)
	{
		Transform t = m.transf;
		t.parent = null;
		t.position = launcher.position;
		t.rotation = launcher.rotation;
		m.gameObject.SetActive(true);
		m.Starter(target, trails[trailIndx], speed);
		trailIndx++;
		
		if (trailIndx >= maxTrails)
		{
			trailIndx = 0;
		}
	}
}
