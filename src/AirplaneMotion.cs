/*
 * Drives the player's airplane body: it eases toward a target transform that MoverController
 * moves, reads speed and throttle from the mover, banks and offsets the visible model from yaw
 * input, and keeps health. Start parents the PlaneManager airplane under this object and copies
 * life, speed, boost and agility from it; totalLife, captured there, is the base for percentages
 * and hit damage. Collisions and raycast hits lead to ApplyDamage, which updates the HUD, camera
 * shake, pilot messages, smoke or fire, and calls Dead at zero. Reset and RestoreLife undo that
 * state for a new attempt.
 */
using UnityEngine;
using System.Collections;

public class AirplaneMotion : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Start with the airplane's speed.
    /// </summary>
    public float maxSpeed = 375f;
    public float decolaVelo = 1.35f;
    public float pousaVeloMin = 2.6f;
    public GameObject target;
    [HideInInspector]
    public Transform animatedFollower;
    public float damp;
    [HideInInspector]
    public float boostSpeed;
    public int indexplane;
    public Component[] wheels;
    public Transform explosion;
    public Transform waterExplosion;
    public ParticleSystem metalHit;
    public Vector3 hitParticleRange;
    /// <summary>
    /// Scratch vector reused by MetalHit for a random particle offset.
    /// </summary>
    Vector3 range;

    public bool isEnabled = true;
    /// <summary>
    /// Overwritten in Start with the airplane's defense value.
    /// </summary>
    public float life = 100;
    public int damage = 1;
    public bool isLanded = true;

    private float drag;
    private float lift;
    private float speed;
    private float altitude;
    private float lastThrottle;

    float axisX, axisY, axisYaw, axisSpeed;
   
    static AirplaneMotion instance;
    /// <summary>
    /// water object the most important is the position to check if 
    /// the player is near or impact the water should explode
    /// </summary>
    GameObject water;
    public ParticleSystem damageSmoke;
    public ParticleSystem damageFire;
    public ParticleSystem groundHitParticle;
    public AudioSource groundHitSound;

    /// <summary>
    /// Seconds of smoke requested so far; Smoking reads it on every frame, so further AddSmoke
    /// calls lengthen a running emission.
    /// </summary>
    float smokeTime = 0;
    bool isEmitting = false;

    bool advancedControls;
    bool tempInv;
    Sprite guiSpeedSprite;
    Sprite guiAimSprite;
    Sprite steadyAim;
    GameObject aimObj;
    float totalLife;
    float agility;
    Rect boostArea;
    const float BaseRotateSpeed = 0.17f;
    Airplane airplane;
    /// <summary>
    /// the last time the plane has crashed into the ground
    /// or something similar
    /// </summary>
    protected float lastHitted = 0f;

    public static AirplaneMotion Instance { get { return instance; } }

    public bool IsStall
    {
        get
        {
            // Stalling means airborne with mover throttle below 75.
            return !IsLanded && MoverController.Instance.throttle < 75;
        }
    }

    public float Drag {
        get
        {
            return drag;
        }
    }

    public float Lift
    {
        get
        {
            return lift;
        }
    }

    public float Speed
    {
        get
        {
            return speed;
        }
    }

    public float Altitude
    {
        get
        {
            return altitude;
        }
    }

    public float Life
    {
        get {
            return life;
        }
    }

    public float LifePercent
    {
        get
        {
            // Example: life 40 of a totalLife of 200 gives 20.
            return (life/totalLife) * 100;
        }
    }

    public float LifeNormalized
    {
        get
        {
            return (life / totalLife);
        }
    }

    public bool IsLanded
    {
        get
        {
            return isLanded;
        }
        set
        {
            isLanded = value;
        }
    }

    /// <summary>
    /// Registers the first instance and mutes this object's AudioSource when sound is off in
    /// StateKeeper.
    /// </summary>
    void Awake ()
    {
        if (instance != null)
        {
            return;
        }
        
        instance = this;
        if (!StateKeeper.Instance.SoundOn)
        {
            GetComponent<AudioSource>().mute = true;
        }
    }

    void Start()
    {
        airplane = PlaneManager.Instance.Airplane;
        airplane.transform.localPosition = Vector3.zero;
        Transform plane = PlaneManager.Instance.transform;
        plane.parent = transform;
        plane.localPosition = Vector3.forward * PlaneManager.Instance.AdjustedVectorPos().z;
        // The 180-degree roll is the resting angle that the banking in FixedUpdate centres on
        // (euler 180 = level).
        plane.localRotation = Quaternion.Euler(0, 0, 180);

        airplane.StartUpdateParts();

        life = airplane.defense;
        totalLife = life;
        animatedFollower = airplane.transform;
        animatedFollower.Rotate(0, 0, 180, Space.Self);
        maxSpeed = airplane.speed;
        boostSpeed = airplane.boostSpeed;

        agility = airplane.agility;

        // Effects are reparented to the animated model so they bank and shift with it.
        damageSmoke.transform.parent = animatedFollower.transform;
        damageFire.transform.parent = animatedFollower.transform;
        groundHitParticle.transform.parent = animatedFollower.transform;
        metalHit.transform.parent = animatedFollower.transform;
        water = GameObject.Find("water");

        CheckControls();
        // Setting IsStart lets FixedUpdate get past its early return and start banking.
        MoverController.Instance.IsStart = true;
    }

    public void Reset()
    {
        // Dead deactivates this object, so Reset reactivates it first, then restores life and
        // resets the mover, camera, lock, HUD, weapons and combat state.
        gameObject.SetActive(true);
        RestoreLife();
        MoverController move = MoverController.Instance;
        move.enabled = true;
        move.ResetDirection();
        move.ResetTransf();
        move.ResetBoost();
        FollowAirplane.Instance.Reset();
        LockTarget.Instance.Reset();
        HUD.Instance.Reset();
        HUD.Instance.PlayerDamaged();
        WeaponManager.Instance.SetAirplaneMax(airplane);
        AirplaneCombat.Instance.Reset();
    }

    public void SetTemporalyInvencibility(float seconds)
    {
        // A call made while the blink is already running is ignored.
        if (tempInv) return;
        StartCoroutine("TemporalInvencibility", seconds);
    }

    IEnumerator TemporalInvencibility(float seconds)
    {
        // Toggles the model every 0.1 s until the time is used up; e.g. 1 second gives ten
        // toggles, and the model is forced visible at the end whatever the last toggle was.
        float blinkingTime = 0.1f;
        float waitedTime = 0;
        bool active = true;
        tempInv = true;

        while (waitedTime < seconds)
        {
            yield return new WaitForSeconds(blinkingTime);
            waitedTime += blinkingTime;
            active = !active;
            airplane.gameObject.SetActive(active);
        }
        airplane.gameObject.SetActive(true);
        airplane.ResetEngineFlame();
        tempInv = false;
    }

    public void CheckControls()
    {
        advancedControls = StateKeeper.Instance.advancedControls;
        if (advancedControls)
        {
            // Advanced controls reset the bank here, and FixedUpdate then skips banking entirely.
            animatedFollower.localRotation = Quaternion.Euler(0, 0, 180);
            animatedFollower.localPosition = Vector3.zero;

        }
    }

    void FixedUpdate()
    {
        // Position eases toward the target by Time.deltaTime * damp per step, while rotation is
        // copied at once.
        transform.position = Vector3.Lerp(transform.position, target.transform.position, Time.deltaTime * damp);
        transform.rotation = target.transform.rotation;
            
        // Speed is the mover's rigidbody velocity magnitude, not this transform's motion.
        speed = MoverController.Instance.GetComponent<Rigidbody>().velocity.magnitude;
        lastThrottle = MoverController.Instance.throttle;

        if (!MoverController.Instance.IsStart) return;
        if (advancedControls) return;
        // Yaw input shifts the roll by 50 degrees per unit around the level 180, clamped to
        // 120..240; e.g. yaw 0.5 gives 155, and yaw 2 would give 80, which clamps to 120.
        float euler = 180f;
        float rotZ = MoverController.Instance.Yaw;

        float pos = Mathf.Abs(rotZ);
        if (pos > 0.01f)
        {
            euler = 180-(rotZ*50);
        }

        if (euler <= 120) euler = 120;
        else if (euler >= 240) euler = 240;


        animatedFollower.localEulerAngles = Vector3.Lerp(animatedFollower.localEulerAngles, new Vector3(0,0,euler), 0.1f * agility * Time.deltaTime);
        // The model also slides sideways by yaw*6 and down by |yaw|*2, e.g. yaw 0.5 targets (3,
        // -1, 0).
        animatedFollower.localPosition = Vector3.Lerp(animatedFollower.localPosition, new Vector3(rotZ *6,-pos*2, 0), 0.05f * agility * Time.deltaTime); ;
    }
    public void OnCollisionEnter(Collision other)
    {
        // The mover bounces off the first contact point before any damage is applied.
        MoverController.Instance.Bounce(other.contacts[0].point);
        // Terrain or water deals the full remaining life, which kills; any other collider costs
        // half of totalLife through PlaneHit.
        if (other.collider.CompareTag("Terrain") || other.collider.CompareTag("water"))
        {
            ApplyDamage(life);
        }
        else
        {
            PlaneHit();
        }
    }

    public void OnCollisionRayCast(Collider other)
    {
        if (other.CompareTag("Terrain") || other.CompareTag("water"))
        {
            ApplyDamage(life);
        }
        else
        {
            PlaneHit();
        }
        // HasDivedDown treats the two seconds after this time as a dive.
        lastHitted = Time.time;
    }

    /// <summary>
    /// Ignored when already dead or invincible. Example with totalLife 100: damage 60 leaves 40,
    /// below half, so PLANE_HIT_HARD plays, and then, since 40 is between 25 and 90 and damage is
    /// over 10, five seconds of smoke are added.
    /// </summary>
    public void ApplyDamage(float damage)
    {
        if (life <= 0) return;
        if (tempInv) return;

        life -= damage;
        HUD.Instance.PlayerDamaged();
        FollowAirplane.Instance.CameraShake(.5f);
        if (life < totalLife * .5f)
        {
            PilotMessages.Instance.PlayMessage(PilotMessages.Message.PLANE_HIT_HARD);
        }
        else
        {
            PilotMessages.Instance.PlayMessage(PilotMessages.Message.PLANE_HIT);
        }        

        if(life <= 0)
        {
            Dead();
        }

        // These thresholds are fixed numbers, not fractions of totalLife; at 25 or less the timed
        // smoke stops and smoke and fire play continuously.
        if (life < 90)
        {
            if(life <= 25)
            {
                StopCoroutine("Smoking");
                damageSmoke.Play();
                damageFire.Play();
            }
            else
            {
                if (damage > 10)
                {
                    AddSmoke(5);        
                }
                else
                {
                    AddSmoke(.5f);
                }
            }
        }
    }

    private void Dead()
    {
        life = 0;
        //particula
        ExplosionPool.Instance.Explode(ExplosionPool.ExplosionType.huge, transform.position);
        GameController.Instance.Dead();
        MoverController.Instance.enabled = false;
        FollowAirplane.Instance.PlayerDead();
        HUD.Instance.Disable();
        // Deactivating the object also halts its running coroutines.
        gameObject.SetActive(false);
    }

    private void AddSmoke(float t)
    {
        smokeTime += t;
        // While smoke is already emitting, the call only extends smokeTime.
        if (isEmitting) return;

        isEmitting = true;
        StartCoroutine("Smoking");
    }

    IEnumerator Smoking()
    {
        damageSmoke.Play();
        float timer = 0;
        // Counts frame time until it reaches the current smokeTime, then clears the total so the
        // next hit starts a fresh count.
        while (timer < smokeTime)
        {
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        smokeTime = 0;
        damageSmoke.Stop();
        isEmitting = false;
    }

    public bool HasDivedDown()
    {
        // Counts as a dive within two seconds of a raycast hit, or when pitch is between 45 and 92
        // degrees (positive x in Unity pitches the nose down).
        if ( (Time.time - lastHitted) < 2f) return true;
        float xR = transform.rotation.eulerAngles.x;
        Debug.Log("Rot: " + xR);
        if (xR > 45 && xR < 92)
        {
            return true;
        }
        return false;
    }

    public void PlaneHit()
    {
        // Half of totalLife, so two such hits from full health are lethal.
        ApplyDamage(totalLife * .5f);
        groundHitSound.Play();
    }

    public void MetalHit()
    {
        // Each axis gets an independent random offset within plus or minus hitParticleRange.
        range.x = Random.Range(-hitParticleRange.x, hitParticleRange.x);
        range.y = Random.Range(-hitParticleRange.y, hitParticleRange.y);
        range.z = Random.Range(-hitParticleRange.z, hitParticleRange.z);
        metalHit.transform.localPosition = range;
        metalHit.Play();
    }

    IEnumerator HitSmoke()
    {
        damageSmoke.Play();
        yield return new WaitForSeconds(groundHitParticle.duration);
        damageSmoke.Stop();
    }

    public void ResetPlanePosition()
    {
        // Returns the model to the level roll and disables the Airplane component before resetting
        // its animated parts.
        animatedFollower.localRotation = Quaternion.Euler(0, 0, 180);
        airplane.enabled = false;
        airplane.ResetAnimatedParts();
    }

    public void RestoreLife()
    {
        life = totalLife;
        // Stopping Smoking and clearing its state lets the next AddSmoke start a new coroutine.
        StopCoroutine("Smoking");
        smokeTime = 0;
        isEmitting = false;
        damageSmoke.Stop();
        damageFire.Stop();
    }
}
