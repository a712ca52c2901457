/*
 * Flies the player airplane: Update turns stick or touch-joystick input into yaw, pitch and roll,
 * and eases a released axis back toward zero. FixedUpdate, once IsStart is set, drives the
 * rigidbody forward at throttle speed and rotates it in one of two ways. In advanced mode it
 * pitches and rolls in local space and adds a world yaw driven by the bank. In simple mode it
 * pitches and yaws freely and levels the bank when the stick is centred. Boost coroutines move
 * throttle between the airplane's normal and boost speeds through the BoostStates cycle while
 * driving camera FOV and speed effects, and a coroutine samples altitude four times a second.
 */
using UnityEngine;
using System.Collections;

public class MoverController : MonoBehaviour {
	/// <summary>
	/// Current forward speed in metres per second, as the speed getters read it; FixedUpdate sets
	/// the rigidbody velocity from it every step, and the boost coroutines ramp it.
	/// </summary>
	public float throttle;

	private float maxBoost;
	private float boostTime;
	private float boostCooldown;

	/// <summary>
	/// READY allows a boost; BOOSTING ramps up and holds; FADING ramps down after an early release
	/// and can be boosted again; COOLDOWN ramps down, then waits boostCooldown before READY.
	/// </summary>
	enum BoostStates{READY, BOOSTING, FADING, COOLDOWN}

	public AudioClip boostAudio;

	#region AIRPLANE INPUT VARIABLES

	public ScreenInput screenInput;
	public LayerMask aimAssistMask;
	public LayerMask detectCollision;

	public LayerMask altitudeMask;

	private VirtualJoystickRegion joystick;

	private static MoverController instance;
	private bool isStart;
	
	private AudioSource _audio;
	private bool invertY;
	private bool advancedControl;

	private float yaw;
	private float pitch;
	private float roll;

	private float lastYaw;
	private float lastPitch;
	private float lastRoll;

	private float easingFactor;
	private float agilityFactor;

    private RaycastHit hit;

	private Vector3 moveDirection = Vector3.zero;

	#endregion

	private Vector3 jsInitPos;
	private Rect	jsMoveArea;

	/// <summary>
	/// Rate per second at which a released axis decays: 1 by default, 5 once CheckControls sees
	/// advanced controls. At 60 fps with easing 1, a released axis drops by about 0.017 per frame.
	/// </summary>
	int easing = 1;
	
	private Vector2 pos;
	private Vector2 size;

	private float aimSensitivity;
	private float currentSensitivity;

	float deltaAim = 0.2f;

	private Transform transf;

	private float agility;

	private float normalSpeed;

	private float altitude;

	private float zRotation;

	private float boostAccel;

	private Vector3 startPos;
	private Quaternion startRot;

	private FollowAirplane followAirp;

	private float lastThrottle;

	public static MoverController Instance {
		get {
			return instance;
		}
	}
	
	/// <summary>
	/// Setting this also toggles kinematic mode, so physics moves the plane only while it is
	/// started.
	/// </summary>
	public bool IsStart {
		get {
			return isStart;
		}
		set {
			isStart = value;
			GetComponent<Rigidbody>().isKinematic = !value;
		}
	}

	public float Yaw {
		get {
			return yaw;
		}
	}

	public float Pitch {
		get {
			return pitch;
		}
	}

	/// <summary>
	/// Altitude is stored in metres: ×0.001 gives km, and AltitudeFt uses ×3.2808.
	/// </summary>
	public float AltitudeKM {
		get {
			return altitude*0.001f;
		}
	}

	public int AltitudeM {
		get {
			return (int)altitude;
		}
	}

	public int AltitudeFt {
		get {
			return (int)(altitude*3.2808);
		}
	}

	/// <summary>
	/// Throttle in m/s ×3.6 gives km/h and ×1.94384 gives knots; the int casts truncate, so 100 m/s
	/// reads as 360 km/h and 194 knots.
	/// </summary>
	public int SpeedKM {
		get {
			return (int)(throttle*3.6f);
		}
	}

	public int SpeedKnots {
		get {
			return (int)(throttle*1.94384);
		}
	}

	public float SpeedMs {
		get {
			return throttle;
		}
	}

	/// <summary>
	/// The first instance becomes the static Instance; any later one keeps running but cannot be
	/// reached through Instance.
	/// </summary>
	void Awake () 
	{
		if(instance != null) 
		{
			return;
		}
				
		instance = this;
	}
	
	void Start () 
	{
		moveDirection = transform.TransformDirection(Vector3.forward);

        Airplane _airp = PlaneManager.Instance.Airplane;

        throttle        = _airp.speed;
        normalSpeed     = _airp.speed;
        maxBoost        = _airp.boostSpeed;
        agility         = _airp.agility;
        // Scales the fixed-step rotation in advanced mode; for example, agility 90 gives 2.
        agilityFactor   = agility / 45f;
        boostTime       = _airp.boostTime;
        boostCooldown   = _airp.boostCooldown;
        boostState      = BoostStates.READY;
        boostAccel      = _airp.boostAccel;
        followAirp      = FollowAirplane.Instance;
		
		_audio 			= GetComponent<AudioSource>();
		transf 			= transform;
		startPos 		= transf.position;
		startRot 		= transf.rotation;
		
		CheckControls();

        StartCoroutine("MeasureAltitude");
	}

	public void CheckControls()
	{
		// Save controls options
		currentSensitivity = StateKeeper.Instance.Sensitivity;
		invertY 		   = StateKeeper.Instance.invertY;
		advancedControl    = StateKeeper.Instance.advancedControls;

		if(advancedControl)
		{
			easing = 5;
		}
	}

	public void ResetTransf()
	{
		transf.position = startPos;
		transf.rotation = startRot;
	}

	public void ResetDirection()
	{
		GameInput.Instance.Reset();
		VirtualJoystickRegion.Reset();

		// Clears previous values as well as current ones, so the easing in Update has nothing left
		// to decay.
		lastYaw = yaw = lastPitch = pitch = lastRoll = roll = 0f;
	}

	void Update () 
	{
        // Keeps the previous frame's axes so that easing can continue from them once input reads
        // zero.
        lastYaw = yaw;
        lastPitch = pitch;
        lastRoll = roll;

		// input from on screen joystick
		if(StateKeeper.Instance.MMControl == MovementControl.TouchPad)
		{
			yaw     = VirtualJoystickRegion.VJRnormals.x;
			pitch   = VirtualJoystickRegion.VJRnormals.y;
            // Roll mirrors horizontal input, so banking follows turning.
            roll    = VirtualJoystickRegion.VJRnormals.x;
        }
		else
		{
			yaw     = GameInput.Instance.horizontal;
            pitch   = GameInput.Instance.vertical;
            roll    = GameInput.Instance.horizontal;
        }

        if(invertY)
		{
			pitch = -pitch;
		}

		easingFactor = easing*Time.deltaTime;

		// ease input

		if(yaw==0 && (Mathf.Abs(lastYaw)>0.08f))
		{
			yaw = (lastYaw>0) ? (lastYaw - easingFactor) : (lastYaw+easingFactor);
		}
		
		if(pitch==0 && (Mathf.Abs(lastPitch)>0.08f))
		{
			pitch = (lastPitch>0) ? (lastPitch - easingFactor) : (lastPitch+easingFactor);
		}
	}
	
	void FixedUpdate()
	{
		if(!isStart)
			return;

        Vector3 rotAngle = Vector3.zero;

        moveDirection = transf.TransformDirection(Vector3.forward);
		zRotation = transf.rotation.eulerAngles.z;

		GetComponent<Rigidbody>().velocity = throttle * transf.forward;

        if (advancedControl)
		{
			// Pitch turns about local x at 2×agilityFactor degrees and roll about local z at 5×
			// per physics step; these are not scaled by deltaTime.
			rotAngle = Vector3.right * pitch * agilityFactor * 2f + Vector3.forward * -roll * agilityFactor * 5f;
			transf.Rotate(rotAngle, Space.Self);
			// The world yaw follows the sine of the bank. A 30° bank gives 0.5, so the plane turns
			// 0.75×agilityFactor degrees per step, and the sign flips for banks past 180°.
			transf.Rotate(-NormalizedYawAngle(zRotation) * Vector3.up * agilityFactor * 1.5f, Space.World);
		}
		else
		{
			zRotation = Mathf.Abs(zRotation);

			// Auto-level: with both axes under 0.3 and the bank more than 5° from level, this
			// rolls back toward 0° at 0.8×agility degrees per second. Which half of the circle the
			// bank is in picks the direction.
			if(Mathf.Abs(pitch)<0.3f && Mathf.Abs(yaw)<0.3f && zRotation > 5f && zRotation<355f)
			{
				if(zRotation >= 180f)
				transf.Rotate(Vector3.forward * Time.deltaTime * agility * 0.8f, Space.Self);
				if(zRotation < 180f)
				transf.Rotate(-Vector3.forward * Time.deltaTime * agility * 0.8f, Space.Self);
			}
			else
			{
				// Pitch turns about the plane's right axis and yaw about its up axis, in world
				// space, at agility degrees per second.
				rotAngle = (pitch * transf.right + yaw * transf.up);
				rotAngle *= Time.deltaTime * agility;
				moveDirection += rotAngle;
				transf.Rotate(rotAngle, Space.World);
			}
		}
	}

	#region BOOST TRIGGERS

	private BoostStates boostState;

	public void Boost()
	{
		
	}
	
	public void StartBoost()
	{
        // A boost can start only from READY or FADING; a running fade is stopped first so that two
        // coroutines do not both change throttle.
        if(boostState == BoostStates.READY || boostState == BoostStates.FADING)
		{
			if(boostState == BoostStates.FADING)
			{
				StopCoroutine("BoostFade");
			}

			boostState = BoostStates.BOOSTING;
            StartCoroutine("BoostStart");
        }
	}
	
	public void StopBoost()
	{
        // Early release: BoostFade then sees a state other than COOLDOWN, switches to FADING and
        // skips the cooldown wait.
        if(boostState == BoostStates.BOOSTING)
		{
            StopCoroutine("BoostStart");
			StartCoroutine("BoostFade");
		}
	}
	
	public bool IsBoosting()
	{
		// True during the fade and the cooldown too, not only while speeding up.
		return boostState!=BoostStates.READY;
    }

    #endregion

    public void Bounce(Vector3 pos)
	{
		// Lifts the plane 80 units and then cancels its pitch by rotating back by its current x
		// Euler angle.
		Vector3 newPos = new Vector3(0f, 80f, 0f);
		
		transf.position += newPos;
		transf.Rotate(Vector3.right * -transf.rotation.eulerAngles.x);
    }
	
	IEnumerator BoostStart()
	{
        if (StateKeeper.Instance.SoundOn)
		{
            _audio.clip = boostAudio;
            _audio.Play();
        }

		PlaneManager.Instance.Airplane.StartBoost();

		// Speed at the start of the boost, which CameraChanged uses as its FOV baseline.
		lastThrottle = throttle;
		MovementEffect moveEf = MovementEffect.Instance;

        while (throttle < maxBoost)
		{
			// 0 at normal speed and 1 at maxBoost: with normal 100, max 200 and throttle 150 it is
			// 0.5. It is taken before the increment, so it lags one frame.
			float spdNorm = (throttle - normalSpeed)/(maxBoost - normalSpeed);
			followAirp.SetAirplaneCamsFOV(spdNorm);

			throttle += boostAccel * Time.deltaTime;
			moveEf.SetSpeed(spdNorm);
			yield return new WaitForEndOfFrame();
		}

        if(throttle > maxBoost)
		{
			throttle = maxBoost;
		}

		PlaneManager.Instance.Airplane.TrailOn();
        ScreenInput.Instance.GrowBoost(boostTime);
        // Holds top speed for boostTime, then enters COOLDOWN and fades.
        yield return new WaitForSeconds(boostTime);

        boostState = BoostStates.COOLDOWN;
        StartCoroutine("BoostFade");
	}
	
	IEnumerator BoostFade()
	{
        // Only an early release reaches this branch; a full boost arrives already in COOLDOWN.
        if (boostState != BoostStates.COOLDOWN)
		{
            boostState = BoostStates.FADING;
            ScreenInput.Instance.ShrinkBoost (2f);
        }

		PlaneManager.Instance.Airplane.EndBoost();
		MovementEffect moveEf = MovementEffect.Instance;

        while (throttle > normalSpeed)
		{
			float spdNorm = (throttle - normalSpeed)/(maxBoost - normalSpeed);
			followAirp.SetAirplaneCamsFOV(spdNorm);

            throttle -= boostAccel * Time.deltaTime;
			moveEf.SetSpeed(spdNorm);
			yield return new WaitForEndOfFrame();
		}

		followAirp.CurrentCam().ResetFov();
		// Snaps to the exact normal speed after the last decrement overshoots below it.
		throttle = normalSpeed;

		PlaneManager.Instance.Airplane.TrailOff();

        if (boostState == BoostStates.COOLDOWN)
		{
            ScreenInput.Instance.ShrinkBoost (boostCooldown);
            yield return new WaitForSeconds(boostCooldown);
        }
        boostState = BoostStates.READY;
    }

    /// <summary>
    /// Stops both coroutines and returns to normal speed, FOV and state at once.
    /// </summary>
    public void ResetBoost()
	{
		StopCoroutine("BoostStart");
		StopCoroutine("BoostFade");

		if(boostState != BoostStates.READY)
		{
            ScreenInput.Instance.ShrinkBoost (0.1f);
        }

		followAirp.SetAirplaneCamsFOV(0f);
		PlaneManager.Instance.Airplane.ResetBoost();

		throttle = normalSpeed;
		PlaneManager.Instance.Airplane.TrailOff();

		boostState = BoostStates.READY;
    }

	public void CameraChanged()
	{
		if(boostState != BoostStates.READY)
		{
            // Gives a newly active camera the FOV fraction measured from the speed the boost
            // started at.
            followAirp.CurrentCam().SetFov((throttle - lastThrottle)/(maxBoost - lastThrottle));
        }
	}

	public void ReactivateAltitudeMeasurement()
	{
		StopCoroutine("MeasureAltitude");
		// Restarting makes sure only one sampling loop runs.
		StartCoroutine("MeasureAltitude");
	}

	IEnumerator MeasureAltitude()
	{
		while(true)
		{
			RaycastHit hit;

			// Casts straight down up to 15000 units against altitudeMask; when the ray misses, hit
			// stays default, so altitude reads 0.
			Physics.Raycast(transf.position, -Vector3.up, out hit, 15000f, altitudeMask);
			altitude = hit.distance;

			yield return new WaitForSeconds(0.25f);
		}
	}

	private float NormalizedYawAngle(float angle)
	{
		// Sine of a degree angle: 0 when level, 1 at 90°, −1 at 270°.
		return Mathf.Sin ((angle*Mathf.PI)/180f);
	}
}
