/*
 * Names the enemy the label points at; the radar blinks that enemy's blip.
 */
using UnityEngine;

public class EnemyLabel : MonoBehaviour
{
	static EnemyLabel instance;
	public static EnemyLabel Instance
	{
		get { return instance; }
	}

	public GameObject target;

	public GameObject Target
	{
		get { return target; }
	}

	void Awake ()
	{
		instance = this;
	}
}
