/*
 * A DamageReceiver whose Start fills the inherited state: hit points, custom death, renderer and
 * AI. For a boss, it also adds a HUD life bar named after its enemy AI, after a half-second delay.
 */
using UnityEngine;
using System.Collections;

public class MissionTarget : DamageReceiver {

	// Use this for initialization
	IEnumerator Start () {
        hitPointsLeft = hitPoints;
        customDeath = GetComponent<CustomDeath>();
        objRenderer = this.gameObject.GetComponentInChildren<Renderer>();
        ai = GetComponent<EnemyAI>();
        // Uses a Bunker component when there is no EnemyAI. A boss needs one of the two for the
        // bar's name.
        if (ai == null)
        {
            ai = GetComponent<Bunker>();
        }
        if (isBoss)
        {
            yield return new WaitForSeconds(0.5f);
            HUD.Instance.CreateTgtLifeBar(ai.enemyName);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Destroyed()
    {
    }
}
