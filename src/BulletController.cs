/*
 * A pooled bullet that flies straight at bulletSpeed from the pose given to StartedAt, with
 * OnUpdate driven by the caller. It goes back to the enemy or player pool, by bulletType, once it
 * is farther than maxDist from its start or on its first trigger contact. A DestructiveCollider
 * hit damages the player aircraft; any other collider takes damage through its DamageReceiver if
 * it has one.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
	public float bulletSpeed;
	public float maxDist;
	public float damage;
	Vector3 targetPos;
	string targetName;

	Vector3 startPosition;

    public bool stop;
    public BulletType bulletType;
    public Transform transf;

	void Awake()
	{
		transf = transform;
	}
	
	public void StartedAt(Vector3 pos, Quaternion rot)
	{
        // Clears the stop flag left by the last hit so that a reused bullet moves again.
        stop = false;
        
		startPosition = new Vector3(pos.x, pos.y, pos.z);
		transf.position = pos;
		transf.rotation = rot;

        //For a different impact look
        transf.Rotate(Vector3.forward*Random.Range(0,180));
	}

	public void OnUpdate(float deltaTime)
	{
        if (stop)
            return;
        
		transf.Translate(Vector3.forward * bulletSpeed * deltaTime);

		// Measured from the start point; with speed 500 and maxDist 1000 the bullet returns after
		// about two seconds.
		if (Vector3.Distance(transf.position, startPosition) > maxDist)
		{
				if (bulletType == BulletType.Enemy)
				{
					AmmoPool.Instance.PushEnemyBullet(this);
				}
				else if (bulletType == BulletType.Player)
				{
					AmmoPool.Instance.PushPlayerBullet(this);
				}
		}
	}

	void OnTriggerEnter (Collider other)
	{
        if (stop)
            return;
        
		if (other.CompareTag("DestructiveCollider"))
		{
			AirplaneMotion.Instance.ApplyDamage(damage);
			AirplaneMotion.Instance.MetalHit();
            AmmoPool.Instance.PlayHitSound();
		}
		else
		{
			DamageReceiver dmgReceiver = other.GetComponent<DamageReceiver>();
			
			if (dmgReceiver != null)
			{
				dmgReceiver.ApplyDamage(damage);
			}
		}
		
        // Set before pooling so that later triggers and updates are ignored until StartedAt runs
        // again.
        stop = true;

        if (bulletType == BulletType.Enemy)
        {
            AmmoPool.Instance.PushEnemyBullet(this);
        }
        else if (bulletType == BulletType.Player)
        {
            AmmoPool.Instance.PushPlayerBullet(this);
        }
	}
}
