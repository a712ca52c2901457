/*
 * Launches simple enemy missiles from the machinegun transform at the object tagged targetTag. It
 * fires once per missileInterval while it has hit points left and the target is within
 * missileDistance. The incoming-missile warning plays only when that target is the player.
 */
using UnityEngine;
using System.Collections;

public class MissileShooterAI : EnemyAI 
{
    public float missileInterval;
    public float missileDistance = 5000;
    public string targetTag = "Player";


    void Start()
    {
        base.OnStart();

        target = GameObject.FindWithTag(targetTag);

        if (target == null)
            return;

        StartCoroutine("ShootMissile");
    }

    IEnumerator ShootMissile()
    {
        // A random first delay between 0 and missileInterval staggers launchers that start at the
        // same moment.
        yield return new WaitForSeconds(Random.Range(0, missileInterval));

        while (damageReceiver.HitPointsLeft > 0)
        {
            Transform transf = transform;
            Transform tgtTransf = target.transform;

            yield return new WaitForSeconds(missileInterval);

            if ((tgtTransf.position - transf.position).sqrMagnitude < missileDistance * missileDistance)
            {
                MissilePool.Instance.EnemyLaunch(MissilePool.Type.ENEMY_SIMPLE, machinegun, target.transform, 0);

                if (target.CompareTag ("Player")) 
                    PilotMessages.Instance.PlayMessage (PilotMessages.Message.INCOMING_MISSILE);
            }
        }
    }
} 
