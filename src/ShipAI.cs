/*
 * Controls an enemy ship that drifts by a fixed offset every physics step and attacks either the
 * DefendTarget object or the player, as chosen by attackTarget at start. Two coroutines run side
 * by side. CheckDistance checks gun range every half second and starts Shoot, which sets the
 * shared shoot flag, while ShootMissile fires on its own interval. When hit points reach zero, the
 * checking loop stops both firing coroutines. Destroyed is overridden to do nothing.
 */
using UnityEngine;
using System.Collections;

public class ShipAI : EnemyAI
{
    public Transform body;
    public GameObject missilePrefab;
    public Transform missileLauncher;
    public float missileInterval;
    public bool attackTarget = false;

    private bool shoot = false;
    private Vector3 targetDir;
    private float step;
    private Vector3 newDir;
    private Vector3 mgunRt;
    public float missileDistance = 5000;

    protected override void OnStart()
    {
        if(attackTarget)
            target = GameObject.FindWithTag("DefendTarget");
        else
            target = GameObject.FindWithTag("Player");

        damageReceiver = GetComponent<DamageReceiver>();
        // Gives the damage receiver a reference back to this AI.
        damageReceiver.EnemyAI = this;

        StartCoroutine("CheckDistance");
        StartCoroutine("ShootMissile");
    }

    protected override void OnFixedUpdate()
    {
        // Translate works in local space, moving 0.01 units on x and on z per fixed step. At 50
        // steps a second, that is 0.5 units a second on each axis.
        transform.Translate (0.01f, 0, 0.01f);
          
    }
    public override void Reactivate()
    {
        StartCoroutine("CheckDistance");
        StartCoroutine("ShootMissile");
    }

    IEnumerator CheckDistance()
    {
        Transform tgtTransf = target.transform;
        Transform transf = transform;
        AudioSource gunaudio = machinegun.GetComponent<AudioSource>();

        while (true)
        {
            yield return new WaitForSeconds(0.5f);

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
                    shoot = false;

                    // Resets the body's local rotation when the target leaves gun range. This
                    // class turns the body nowhere else.
                    body.localRotation = Quaternion.identity;
                }

            if(damageReceiver.HitPointsLeft <= 0)
            {
                // This loop keeps running after death, so both stops repeat every half second.
                StopCoroutine("Shoot");
                StopCoroutine("ShootMissile");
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

    private IEnumerator ShootMissile()
    {
        yield return new WaitForSeconds(Random.Range(0, missileInterval));

        Transform targetTransf = target.transform;
        Transform transf = transform;
        while (true)
        {
            yield return new WaitForSeconds(missileInterval);

            if ((targetTransf.position - transf.position).sqrMagnitude < missileDistance * missileDistance)
            {
                MissilePool.Instance.EnemyLaunch(MissilePool.Type.ENEMY_SIMPLE, missileLauncher, targetTransf, 0);

                // The warning plays only when the target is the player, not the defended object.
                if (!attackTarget)
                    PilotMessages.Instance.PlayMessage(PilotMessages.Message.INCOMING_MISSILE);
             }
         }
     }

    public override void Destroyed()
    {
    }
}
