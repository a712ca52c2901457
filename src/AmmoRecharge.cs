/*
 * Pickup that refills the player airplane's weapons when an object tagged Player enters its
 * trigger. It then refreshes the ammo display and fires onRecharge. If respawnAfterTime is set, it
 * fires onRespawn after timeToRespawn seconds so scene listeners can react.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class AmmoRecharge : MonoBehaviour {

    public UnityEvent onRecharge;
    public UnityEvent onRespawn;

    public bool respawnAfterTime;

    public float timeToRespawn;

    public GameObject mdl;

    public void Recharge()
    {
        Airplane playerAirplane = PlaneManager.Instance.Airplane;
        WeaponManager.Instance.SetAirplaneMax(playerAirplane);

        ScreenInput.Instance.SetAmmoText();
        
        if( this.onRecharge != null)
        {
            this.onRecharge.Invoke();
        }

        if (this.respawnAfterTime)
        {
            // Started by name, so the string must match the WaitAndRespawn method name.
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
