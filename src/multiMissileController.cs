/*
 * A carrier missile that flies straight, with no hit checks or steering, for dispatchTime. It then
 * releases amount simple missiles around its position toward the locked enemies and returns itself
 * to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MultiMissileController : MissileController
{
    public int amount;
    public float dispatchTime;
    public override void Starter(Transform target, MissileTrail trail, float speed)
    {
        base.Starter(target, trail, speed);
        StartCoroutine("CarryFurther");
    }

    public override void OnUpdate(float deltaTime)
    {
        if (stop)
            return;

        //accelerates to maximum speed
        if (currentSpeed < maxSpeed)
            currentSpeed += velocityAdd * deltaTime;

        transf.Translate(Vector3.forward * currentSpeed * deltaTime);
    }

    IEnumerator CarryFurther()
    {
        yield return new WaitForSeconds(dispatchTime);

        List<GameObject> targets = LockTarget.Instance.LockedEnemies();
        // Stopping the carrier ends its movement while the children launch.
        stop = true;
        MissilePool mp = MissilePool.Instance;
        Vector3 originalPos = transf.position;

        for (int i = 0, j = 0; i < amount; i++)
        {
            // Each child starts at a random offset of up to 5 units per axis in the carrier's
            // local space. Restoring the position after each launch keeps the offsets from adding
            // up.
            transf.Translate(Random.Range(-5f, 5f), Random.Range(-5f, 5f), Random.Range(-5f, 5f));
            if (targets.Count > 0)
            {
                // Targets are assigned round-robin: amount 5 with two locked enemies aims at
                // enemies 0, 1, 0, 1, 0. With no locked enemies, the children fly untargeted.
                mp.PlayerLaunch(MissilePool.Type.SIMPLE, transf, targets[j].transform, currentSpeed);

                if (++j >= targets.Count)
                    j = 0;
            }
            else
                mp.PlayerLaunch(MissilePool.Type.SIMPLE, transf, null, currentSpeed);

            transf.position = originalPos;
        }
        Disable();
    }
}
