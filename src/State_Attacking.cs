/*
 * Attack state for an AI airplane. StartAttack sets a target and runs two firing coroutines, each
 * gated by the last measured target distance. OnLazyUpdate computes the target's bearing from the
 * nose and steers harder the farther it lies outside the attack cone. It disengages when the
 * target is beyond desingageDistance or outside the wider disengage cone; disengaging stops firing
 * and the gun sound and calls the airplane's DesingageTarget. OnInit must run before StartAttack.
 */
using UnityEngine;
using System.Collections;
using System;

public class State_Attacking : FSMState {

    public AirplaneAI airplane;

    public float cannonInterval;
    public float missileInterval;

    public float attackAngle;
    public float desingageAngle;

    private float enemyDistance;

    private float relY;
    private float relX;

    private float propNorm;
    private float randomSteerAngle;

    private bool attacking = false;
    private bool targetEngaged = false;

    protected Transform target;
    private Transform airplaneTransf;

    public Transform machineGunTransf;
    public Transform missilePosTransf;

    public Transform missilePrefab;

    public int desingageDistance;
    public int cannonDistance;
    public int missileDistance;

    private int leftAngle;
    private int rightAngle;
    private int upAngle;
    private int downAngle;

    private int desingageLeft;
    private int desingageRight;

    private Vector3 enemyRelativeAngle;

    private AmmoPool ammo;

    private AudioSource machineGunSnd; 

    public override void OnInit()
    {
        this.airplaneTransf = airplane.transform;

        machineGunSnd = airplane.gameObject.GetComponent<AudioSource>();

        this.ammo = AmmoPool.Instance;

        // The cone is stored as wrapped bounds on a 0-360 scale. An attackAngle of 30 gives
        // leftAngle 345 and rightAngle 15, so 345..360 and 0..15 count as on target. Pitch reuses
        // the same bounds.
        float halfAttack = attackAngle * 0.5f;
        this.leftAngle = (int)(360f - halfAttack);
        this.rightAngle = (int)(halfAttack);
        this.upAngle = this.rightAngle;
        this.downAngle = this.leftAngle;

        // Same wrapping for the disengage cone: desingageAngle 90 gives 315 and 45.
        float halfDesAngle = this.desingageAngle * 0.5f;
        this.desingageLeft = (int)(360f - halfDesAngle);
        this.desingageRight = (int)(halfDesAngle);

        // A per-instance factor from 0.5 to 1 scales every steer input, so identically set up AIs
        // turn at different rates.
        this.randomSteerAngle = UnityEngine.Random.Range(0.5f, 1f);

        // Without a missile anchor, missiles launch from this state's own transform.
        if(this.missilePosTransf == null)
        {
            this.missilePosTransf = transform;
        }
    }

    public void StartAttack(Transform tgt)
    {
        this.target = tgt;
        // Measured before the coroutines start, because FireMissile reads the distance immediately
        // without waiting first.
        this.enemyDistance = Vector3.Distance(this.target.position, this.airplaneTransf.position);
        this.StartAttack();
    }

    public override void OnLazyUpdate(float dt)
    {
        // Subtracting the airplane's own euler angles from those of the direction to the target
        // gives the bearing from the nose. After wrapping, 0 is dead ahead, and values below and
        // above 180 lie on opposite sides.
        this.enemyRelativeAngle = Quaternion.LookRotation(this.target.position - this.airplaneTransf.position).eulerAngles;

        this.relY = this.enemyRelativeAngle.y - this.airplaneTransf.rotation.eulerAngles.y;
        this.relX = this.enemyRelativeAngle.x - this.airplaneTransf.rotation.eulerAngles.x;

        // A single wrap keeps the difference of two 0-360 angles in 0-360, e.g. 10 - 350 = -340
        // becomes 20.
        this.relY = ClampAngle(this.relY);
        this.relX = ClampAngle(this.relX);

        this.enemyDistance = Vector3.Distance(this.target.position, this.airplaneTransf.position);

        // Either the range check or the cone check disengages, and the steering for this update is
        // skipped.
        if (this.enemyDistance > this.desingageDistance)
        {
            Desingage();
            return;
        }

        else if(!CheckContinuePersue())
        {
            Desingage();
            return;
        }

        // propNorm runs from 0.2 at leftAngle up to 1.2 at 315 and beyond. With attackAngle 30, a
        // bearing of 330 gives 0.2 + Normalize(345, 315, 330) = 0.2 + 0.5 = 0.7.
        if (relY > 180f && relY < leftAngle)
        {
            propNorm = 0.2f + Normalize(leftAngle, 315f, this.relY);
            airplane.SteerHorizontal(-this.randomSteerAngle * propNorm);
        }
        else if (relY < 180f && relY > rightAngle)
        {
            // Mirror case: Normalize(15, 45, relY) gives 0 at 15 and 1 at 45 or beyond, so the
            // input again spans 0.2 to 1.2 times randomSteerAngle.
            propNorm = 0.2f + Normalize(rightAngle, 45f, this.relY);
            airplane.SteerHorizontal(this.randomSteerAngle * propNorm);
        }
        else
        {
            airplane.SteerHorizontal(0f);
        }

        if (relX > 180f && relX < downAngle)
        {
            propNorm = 0.2f + Normalize(downAngle, 315f, this.relX);
            airplane.SteerVertical(-this.randomSteerAngle * propNorm);
        }
        else if (relX < 180f && relX > upAngle)
        {
            propNorm = 0.2f + Normalize(upAngle, 45f, this.relX);
            airplane.SteerVertical(this.randomSteerAngle * propNorm);
        }
        else
        {
            airplane.SteerVertical(0f);
        }
    }

    /// <summary>
    /// Returns false as soon as either bearing is outside the disengage cone, and both axes share
    /// the same bounds. With desingageAngle 90, a relY of 300 fails while 320 passes.
    /// </summary>
    private bool CheckContinuePersue()
    {
        if (this.relY > 180f && this.relY < this.desingageLeft)
        {
            return false;
        }

        if (this.relY < 180f && this.relY > this.desingageRight)
        {
            return false;
        }

        if (this.relX > 180f && this.relX < this.desingageLeft)
        {
            return false;
        }

        if (this.relX < 180f && this.relX > this.desingageRight)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Started by string name so that StopAttack can stop them by the same names.
    /// </summary>
    private void StartAttack()
    {
        StartCoroutine("FireCannon");
        StartCoroutine("FireMissile");
    }

    public void StopAttack()
    {
        StopCoroutine("FireCannon");
        StopCoroutine("FireMissile");
        machineGunSnd.Stop();
    }

    private IEnumerator FireCannon()
    {
        while (true)
        {
            // Waits before each shot, so the first burst comes one cannonInterval after the attack
            // begins. Out of range, the loop only stops the gun sound.
            yield return new WaitForSeconds(this.cannonInterval);

            if (enemyDistance < cannonDistance)
            {
                //Fire the machine gun
                ammo.PopEnemyBullet(airplaneTransf.position, airplaneTransf.rotation);

                if ( ! this.machineGunSnd.isPlaying )
                {
                    this.machineGunSnd.Play();
                }
            }
            else if (this.machineGunSnd.isPlaying)
            {
                this.machineGunSnd.Stop();
            }
        }
    }

    private IEnumerator FireMissile()
    {
        while (true)
        {
            // Checks before waiting, so a target already inside missileDistance gets a missile at
            // once, then one per missileInterval. Each launch plays an incoming-missile message.
            if (enemyDistance < missileDistance)
            {
                //Fire a missile
                MissilePool.Instance.EnemyLaunch(MissilePool.Type.ENEMY_SIMPLE, this.missilePosTransf, target, airplane.velo);

                PilotMessages.Instance.PlayMessage(PilotMessages.Message.INCOMING_MISSILE);
            }
            yield return new WaitForSeconds(this.missileInterval);
        }
    }

    private void Desingage()
    {
        this.StopAttack();
        airplane.DesingageTarget();
    }


    /// <summary>
    /// Leaving the state also ends firing and the gun sound.
    /// </summary>
    public override void OnExit()
    {
        StopAttack();
    }
    
    /// <summary>
    /// Applies only one wrap, so input must lie within -360..720, which holds for the difference of
    /// two 0-360 euler angles.
    /// </summary>
    public float ClampAngle(float angle)
    {
        if (angle < 0f)
        {
            return angle + 360f;
        }
        else if (angle > 360f)
        {
            return angle - 360f;
        }
        return angle;
    }

    /// <summary>
    /// Linear map where min gives 0 and max gives 1, computed as val/diff - min/diff and clamped to
    /// -1..1. A min above max, as in (345, 315), reverses the direction. Equal bounds return 0.
    /// </summary>
    public float Normalize(float min, float max, float val)
    {
        float diff = max - min;
        if (diff == 0)
        {
            return 0;
        }

        float minScale = min / diff;
        float result = ((val / diff) - minScale);

        if (result > 1f)
        {
            result = 1f;
        }
        else if(result < -1f)
        {
            result = -1f;
        }

        return result;
    }


}
