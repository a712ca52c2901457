/*
 * Base of every enemy AI. Start and FixedUpdate hand over to the virtual OnStart and
 * OnFixedUpdate, which subclasses override; a subclass with its own Start calls OnStart itself.
 * The default OnStart only fetches the DamageReceiver. The inspector fields hold what the
 * subclasses, the DamageReceiver, the lock system and the score read: gun, aim, speed, name,
 * lock rules and reward.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
	public EnemyController controller;
	public Transform machinegun;

	public float accuracy;
	public float shootDistance;
	public float shootInterval;
	public float rotationSpeed;
	public float velo;
	public LayerMask groundTouchMask;

	public string enemyName;
	public TargetType type;
	public bool isStaticGrounded;
	public bool lockAgmOnly;
	public int reward;

	protected GameObject target;
	protected DamageReceiver damageReceiver;

	void Start ()
	{
		OnStart ();
	}

	void FixedUpdate ()
	{
		OnFixedUpdate ();
	}

	protected virtual void OnStart ()
	{
		damageReceiver = GetComponent<DamageReceiver> ();
	}

	protected virtual void OnFixedUpdate ()
	{
	}

	public virtual void Reactivate ()
	{
	}

	public virtual void Destroyed ()
	{
	}

	/// <summary>
	/// Called by the DamageReceiver when the hit points run out: the collider goes off, so the
	/// wreck takes no more hits and the lock scan drops it.
	/// </summary>
	public void StartDeath ()
	{
		Collider col = GetComponent<Collider> ();
		if (col)
			col.enabled = false;
	}

	/// <summary>
	/// enemyName is a key of the global strings; the localized name goes to the enemy camera label.
	/// </summary>
	public void LocalizeName ()
	{
		enemyName = Localization.GlobalStr (enemyName);
		if (controller)
			controller.enemyName = enemyName;
	}
}
