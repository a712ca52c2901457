/*
 * An enemy whose start only fetches its DamageReceiver; its fixed-update step does nothing.
 */
using UnityEngine;


public class Bunker : EnemyAI
{
	
    protected override void OnStart() {
        damageReceiver = GetComponent<DamageReceiver>();
    }


    protected override void OnFixedUpdate() {

    }

}
