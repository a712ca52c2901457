/*
 * Armour pickup that restores the player's life and refreshes the damage HUD when an object tagged
 * Player enters its trigger, then fires onRecharge. With respawnAfterTime, onRespawn fires
 * timeToRespawn seconds later. With waitToStart, that delayed onRespawn also runs once from Start,
 * before any pickup has happened.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class ArmourRecharge : MonoBehaviour {

    public UnityEvent onRecharge;
    public UnityEvent onRespawn;

    public bool respawnAfterTime;

    public bool waitToStart;

    public float timeToRespawn;

    public GameObject mdl;

    void Start()
    {
        if( this.waitToStart )
        {
            StartCoroutine("WaitAndRespawn");
        }
    }

    public void Recharge()
    {
        AirplaneMotion.Instance.RestoreLife();
        HUD.Instance.PlayerDamaged();

        if( this.onRecharge != null)
        {
            this.onRecharge.Invoke();
        }

        if (this.respawnAfterTime)
        {
            StartCoroutine("WaitAndRespawn");
        }
    }

    IEnumerator WaitAndRespawn()
    {
        yield return new WaitForSeconds(timeToRespawn);

        if (this.onRespawn != null)
        {
            this.onRespawn.Invoke();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if( ! other.CompareTag("Player"))
        {
            return;
        }

        Recharge();
    }
}
