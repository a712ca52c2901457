/*
 * Drives an enemy helicopter that turns its body and machine gun toward the object tagged
 * enemyAimTgt. CheckDistance checks range every half second and starts or stops the Shoot
 * coroutine. Shoot sets the shared shoot flag, and OnFixedUpdate reads that flag each physics step
 * to turn the body toward the target or back to identity rotation. Reactivate restarts the
 * range-checking loop.
 */
using UnityEngine;
using System.Collections;

public class HeliAI : EnemyAI
{
    public Transform body;

    private PathFollower pathF;
    private bool shoot = false;
    private Vector3 targetDir;
    private float step;
    private Vector3 newDir;
    private Vector3 mgunRt;

    protected override void OnStart()
    {
        target = GameObject.FindWithTag("enemyAimTgt");
        damageReceiver = GetComponent<DamageReceiver>();
        pathF = GetComponent<PathFollower>();

        StartCoroutine("CheckDistance");
    }
    protected override void OnFixedUpdate()
    {
        // Lerp moves a fixed fraction of the remaining angle each step. With rotationSpeed 2 and a
        // 0.02 s step, each call closes 4% of the gap, so the turn eases in and never quite
        // arrives.
        step = rotationSpeed * Time.deltaTime;
        if (shoot)
        {
            targetDir = target.transform.position - body.position;
            body.rotation = Quaternion.Lerp(body.rotation, Quaternion.LookRotation(targetDir), step);
        }
        else
            body.rotation = Quaternion.Lerp(body.rotation, Quaternion.identity, step);
    }
    public override void Reactivate()
    {
        StartCoroutine("CheckDistance");
    }

    IEnumerator CheckDistance()
    {
        Transform tgtTransf = target.transform;
        Transform transf = transform;
        AudioSource gunaudio = machinegun.GetComponent<AudioSource>();

        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            // Squared values avoid a square root. With shootDistance 300, the target must be
            // nearer than 300 units, compared as 90000.
            if ((tgtTransf.position - transf.position).sqrMagnitude < shootDistance * shootDistance)
            {
                if (!shoot)
                {
                    StartCoroutine("Shoot");
                    if (gunaudio)
                        gunaudio.Play();
                }
            }
            else
                if (shoot)
                {
                    // Clearing the flag alone would end Shoot only after its current wait.
                    // Stopping the coroutine as well ends it at once.
                    shoot = false;
                    StopCoroutine("Shoot");
                    if (gunaudio)
                        gunaudio.Stop();
                }
            if(damageReceiver.HitPointsLeft <= 0)
            {
                //stop firing if destroyed
                StopCoroutine("Shoot");
                if (gunaudio)
                    gunaudio.Stop();
            }
        }
    }

    private IEnumerator Shoot()
    {
        shoot = true;
        Transform tgtTransf = target.transform;
        Transform transf = transform;
        while (shoot)
        {
            machinegun.LookAt(tgtTransf);
            // The gap between the gun's yaw and the hull's yaw limits fire to a cone of 60 degrees
            // either side, across the 0/360 wrap. A target outside it skips the shot but keeps the
            // loop waiting.
            mgunRt = machinegun.rotation.eulerAngles - transf.rotation.eulerAngles;

            if (Mathf.Abs(mgunRt.y) < 60 || Mathf.Abs(mgunRt.y) > 300)
            {
                Vector3 accuracyRnd = new Vector3(
                    Random.Range(-accuracy, accuracy),
                    Random.Range(-accuracy, accuracy),
                    0);

                Quaternion rot = Quaternion.identity;
                rot.eulerAngles = machinegun.eulerAngles + accuracyRnd;
                AmmoPool.Instance.PopEnemyBullet(machinegun.position, rot);
            }
            yield return new WaitForSeconds(shootInterval);
        }
    }


}
