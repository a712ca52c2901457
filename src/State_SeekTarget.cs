/*
 * Seek state that picks a target by tag, either the first match or the nearest when seekClosest is
 * set, or takes one given directly. On each lazy update it steers toward the target at a fixed
 * strength. Once both bearings are inside the searchAngle cone and the target is nearer than
 * attackDistance, it asks the airplane to engage. OnInit caches the transform and the cone bounds.
 */
using UnityEngine;

public class State_SeekTarget : FSMState {

    public delegate void Action();

    public enum AttackDir {LEFT,  RIGHT};

    public Action action;

    public AirplaneAI airplane;

    public Transform target;

    public bool seekOnStart;

    public bool seekClosest;

    public string targetTag;

    public float searchAngle;

    public float attackDistance;

    private string msg = string.Empty;

    private float randomSteerAngle;

    private float propNorm;

    /** Self Transform*/
    private Transform airplaneTransf;

    private int leftAngle;
    private int rightAngle;
    private int upAngle;
    private int downAngle;

    private Vector3 enemyRelativeAngle;

    public override void OnInit()
    {
        this.airplaneTransf = airplane.transform;

        if (this.seekOnStart)
        {
            // The search needs only targetTag and the airplane, not the cone bounds set below.
            this.SeekTarget();
        }
   
        float halfAttack = this.searchAngle * 0.5f;

        // Same wrapped cone as the attack state: searchAngle 40 gives leftAngle 340 and rightAngle
        // 20, reused for pitch.
        this.leftAngle = (int) (360f - halfAttack);
        this.rightAngle = (int) (halfAttack);
        this.upAngle = this.rightAngle;
        this.downAngle = this.leftAngle;

        this.randomSteerAngle = UnityEngine.Random.Range(0.5f, 1f);
    }

    public void ChangeTarget( string targetTag )
    {
        this.targetTag = targetTag;
        this.SeekTarget();
    }

    /// <summary>
    /// Also records the target's tag, so a later SeekTarget searches for that tag.
    /// </summary>
    public void ChangeTarget( Transform target )
    {
        this.target = target;
        this.targetTag = target.tag;
    }

    public void SeekTarget()
    {
        // If nothing carries the tag, the current target is kept.
        GameObject[] targets = GameObject.FindGameObjectsWithTag(targetTag);

        if(targets == null || targets.Length == 0)
        {
            return;
        }

        target = targets[0].transform;

        if(seekClosest && targets.Length > 1)
        {
            target = NearestTarget(targets);
        }
    }

    /// <summary>
    /// Linear scan where the strict &lt; keeps the earlier element on ties. The array must be
    /// non-empty.
    /// </summary>
    public Transform NearestTarget( GameObject[] targets)
    {
        Vector3 origin = airplane.transform.position;
        Transform tgt = targets[0].transform;
        float closestDist = Vector3.Distance(origin, tgt.position);
     
        for (int i = 1; i < targets.Length; i++)
        {
            float dist = Vector3.Distance(origin, targets[i].transform.position);
            if (dist < closestDist)
            {
                tgt = targets[i].transform;
                closestDist = dist;
            }
        }

        return tgt;
    }

    public override void OnLazyUpdate(float dt)
    {
        // A target that was never found, or one that has been destroyed, tests false, and steering
        // is skipped.
        if(!target)
        {
            return;
        }

        this.enemyRelativeAngle = Quaternion.LookRotation(this.target.position - this.airplaneTransf.position).eulerAngles;

        float relY = this.enemyRelativeAngle.y - this.airplaneTransf.rotation.eulerAngles.y;
        float relX = this.enemyRelativeAngle.x - this.airplaneTransf.rotation.eulerAngles.x;

        relY = ClampAngle(relY);
        relX = ClampAngle(relX);

        float distance = Vector3.Distance(this.target.position, this.airplaneTransf.position);

        bool onCenterY = false;
        bool onCenterX = false;

        // Steering is all-or-nothing: full randomSteerAngle outside the cone and zero inside it.
        if (relY > 180f && relY < this.leftAngle)
        {
            airplane.SteerHorizontal(-this.randomSteerAngle);
        }
        else if (relY < 180f && relY > this.rightAngle)
        {
            airplane.SteerHorizontal(this.randomSteerAngle);
        }
        else
        {
            airplane.SteerHorizontal(0f);
            onCenterY = true;
        }

        if (relX > 180f && relX < downAngle)
        {
            airplane.SteerVertical(-this.randomSteerAngle);
        }
        else if (relX < 180f && relX > upAngle)
        {
            airplane.SteerVertical(this.randomSteerAngle);
        }
        else
        {
            airplane.SteerVertical(0f);
            onCenterX = true;
        }

        // For example, bearings 5 and 355 with searchAngle 40 are both centred, so the airplane
        // engages once the distance drops under attackDistance. The request repeats on every
        // update while this holds.
        if (onCenterX && onCenterY && distance < attackDistance)
        {
            //Start attack!
            airplane.EngangeTarget(target);
        }
    }

    /// <summary>
    /// A single wrap, enough for the difference of two 0-360 angles.
    /// </summary>
    public float ClampAngle(float angle)
    {
        if(angle < 0f)
        {
            return angle + 360f;
        }
        else if(angle > 360f)
        {
            return angle - 360f;
        }
        return angle;
    }

    public float NormalizedLeft(float angle)
    {
        float diff = (float)leftAngle - 315;
        if (diff == 0)
        {
            return 0;
        }


        float minScale = 1f / diff * 315f;

        Debug.Log("angle: " + angle + " Result: " + minScale);

        return minScale;
    }

    public float NormalizedRight(float angle)
    {
        return 0f;
    }

    /// <summary>
    /// Same clamped linear map as the attack state's Normalize, where min gives 0 and max gives 1.
    /// It also logs the unclamped value on each call.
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

        Debug.Log(" SEEK angle: " + val + " Result: " + ((val / diff) - minScale));

        return result;
    }
}
