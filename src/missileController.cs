/*
 * Flies a pooled missile. Starter resets it for a launch. OnUpdate is called with a time step
 * rather than from Update; it moves the missile, checks for hits, accelerates and steers toward
 * the target. A hit or the lifetime timer ends the flight and returns the missile to MissilePool,
 * but only a hit spawns an explosion. Subclasses override Starter, OnUpdate, TargetHit and Disable
 * to change flight, damage or cleanup.
 */
using UnityEngine;
using System.Collections;

public class MissileController : MonoBehaviour
{
    public float maxSpeed;
    public float velocityAdd;
    public float lifetime;
    public Transform explosionPrefab;
    public float minAimDistance;
    public float damage;
    public bool blastExplosion = false;
    public LayerMask mask;
    public bool isFreeFlight = false;
    public ExplosionPool.ExplosionType explosionType;
    public float blastArea = 0.2f;
    public MissileTrail trail;
    public MissilePool.Type type;
    public MeshRenderer flameRenderer;
    public GameObject missile;
    GameObject owner;
    protected Transform target;
    protected float currentSpeed;
    protected float sqrMinAimDistance;
    bool freeFlight = false;
    protected AirplaneMotion airplaneMotion;
    GameObject mainCamera;
    protected Transform explosion;
    protected bool stop = true;

    public GameObject Owner
    {
        get { return owner; }

        set
        {
            owner = value;
            // Caches the owner's AirplaneMotion on every assignment.
            airplaneMotion = owner.GetComponent<AirplaneMotion>();
        }
    }

    public Transform Target
    {
        set { target = value; }
    }


    public virtual void Starter(Transform target, MissileTrail trail, float speed)
    {
        this.trail = trail;
        this.trail.SetParent(transf, Vector3.forward * 1f);
        trail.Play();
        missile.SetActive(true);
        // Pooled missiles are reused, so free-flight state is reset from the inspector setting on
        // each launch.
        freeFlight = isFreeFlight;
        Starter(target, speed);
    }

    public virtual void Starter(Transform target, float speed)
    {
        if (!isFreeFlight)
            this.target = target;

        currentSpeed = speed;
        stop = false;
        StartCoroutine("LifeControl");
    }
    public Transform transf;

    protected virtual void Awake()
    {
        transf = transform; //cache the trasnform
        // Storing the squared distance lets OnUpdate compare sqrMagnitude without a square root.
        // minAimDistance 10 gives 100, so a missile 9 units away (81) stops steering.
        sqrMinAimDistance = minAimDistance * minAimDistance;
    }


    /// <summary>
    /// Speed grows only while below maxSpeed and is checked before adding, so it can pass maxSpeed
    /// by one step; velocityAdd 50 with deltaTime 0.02 adds 1 per call.
    /// </summary>
    public virtual void OnUpdate(float deltaTime)
    {
        if (stop)
            return;

        //raycast for checking if hit something
        Vector3 preCastPos = transf.position;

        transf.Translate(Vector3.forward * currentSpeed * deltaTime);
        RaycastHit hit;

        // A capsule of radius 0.2 is swept over exactly the distance moved this step, so a fast
        // missile cannot skip a collider between steps. Only layers in mask count.
        if (Physics.CapsuleCast(preCastPos, transf.position, 0.2f, transf.forward, out hit, (transf.position - preCastPos).magnitude, (int)mask))
        {
            StopCoroutine("LifeControl");
            // Setting stop first makes any later OnUpdate return at once.
            stop = true;

            if (blastExplosion)
                CheckBlastHit();
            else
                TargetHit(hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal), hit.collider.gameObject);

            Explode();
            return;
        }

        //accelerates to maximum speed
        if (currentSpeed < maxSpeed)
            currentSpeed += velocityAdd * deltaTime;

        //if it has no target just fly straight forward
        if (target == null)
            return;

        if (freeFlight)
            return;


        //if the missile is close to the target
        if ((target.position - transf.position).sqrMagnitude <= sqrMinAimDistance)
        {
            //leaves the missile in freeflight mode
            freeFlight = true;
            // From here on the missile keeps its heading until a hit or timeout, so it does not
            // turn back on a target it just passed.
            return;
        }

        //looks to the target
        transf.LookAt(target);

    }

    /// <summary>
    /// Applies TargetHit to each collider within blastArea of the missile instead of only the one
    /// struck.
    /// </summary>
    void CheckBlastHit()
    {
        Collider[] cols = Physics.OverlapSphere(transf.position, blastArea);

        if (cols == null)
            return;

        for (int i = 0; i < cols.Length; i++)
            TargetHit(transf.position, Quaternion.identity, cols[i].gameObject);
    }


    protected void Explode()
    {
        missile.SetActive(false);
        ExplosionPool.Instance.Explode(explosionType, transf.position);
        Disable();
    }


    protected virtual void Disable()
    {
        missile.SetActive(false);
        MissilePool.Instance.BackToBuffer(this);
    }


    protected virtual void TargetHit(Vector3 pos, Quaternion rot, GameObject hitObj)
    {

        DamageReceiver receiver = hitObj.GetComponent<DamageReceiver>();

        if (receiver != null)
            receiver.ApplyDamage(damage);
    }


    protected virtual void OnStop()
    {
        stop = true;
    }


    protected IEnumerator LifeControl()
    {
        // Missiles without a target live half as long: lifetime 6 gives 6 s with a target and 3 s
        // without. Disable then returns the missile without an explosion.
        yield return new WaitForSeconds(target != null ? lifetime : lifetime * 0.5f);
        Disable();
    }

}
