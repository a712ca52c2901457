/*
 * Flies an enemy plane by easing its yaw and pitch toward goals set by the active state. States
 * call SteerHorizontal and SteerVertical, which start coroutines that step the actual yaw and
 * pitch toward those goals. MoveAirplane, called every frame by EnemyManager, turns and moves the
 * plane from the current values. LazyUpdate runs the active state on the manager's slower tick. A
 * forward obstacle ray and TooCloseFromGround switch to the maneuvering state to climb, and
 * ManeuverCompleted or DesingageTarget return to seeking.
 */
using UnityEngine;
using System.Collections;

public class AirplaneAI : EnemyAI {

    public float movementAgility;
    public float controlAgility;

    public float altitudeToGain = 100.0f;

    public State_SeekTarget st_seekTarget;
    public State_Attacking st_attack;
    public State_Maneuvering st_maneuvering;

    public Transform planeTransf;
    private Transform transf;
    
    /// <summary>
    /// Active state; only LazyUpdate runs it, and the transition methods below replace it.
    /// </summary>
    protected FSMState currentState;

    /// <summary>
    /// yaw and pitch are the control inputs applied each frame; targetYaw and targetPitch are the
    /// goals the Move coroutines ease them toward.
    /// </summary>
    private float yaw;
    private float pitch;
    private float targetYaw;
    private float targetPitch;

    /// <summary>
    /// Set only by LazyUpdate, so it holds the lazy tick length, not the frame time; the Move
    /// coroutines and RotateFakeRow use it as both step scale and wait length.
    /// </summary>
    private float deltaTime;
    
    /// <summary>
    /// True while the matching Move coroutine runs, so repeated steer calls only change the goal
    /// instead of starting a second coroutine.
    /// </summary>
    private bool movingHorizontal;
    private bool movingVertical;

    private delegate void Action();

    void Start()
    {
		LocalizeName();
        transf = transform;
        // The state must be set before Add below, since registration makes the manager call
        // LazyUpdate, which runs this state.
        currentState = st_seekTarget;
        Init();
        OnStart();
        EnemyManager.Instance.Add(this);
        StartCoroutine("CheckObstacles");
    }

    public void Init() {
        st_seekTarget.OnInit();
        st_attack.OnInit();
        st_maneuvering.OnInit();
    }

    /// <summary>
    /// Changes the goal without starting MoveHorizontal, so it only takes effect while that
    /// coroutine runs or once a later steer call starts it.
    /// </summary>
    public void SetYaw(float amnt) {
        targetYaw = amnt;
    }

    public void LazyUpdate(float dt) {
        deltaTime = dt;
        currentState.OnLazyUpdate(dt);
    }

    public void OnUpdate(float dt) {
        MoveAirplane(dt);
    }

    public void SteerHorizontal (float amnt) {
        targetYaw = amnt;
        if (!movingHorizontal) {
            StartCoroutine("MoveHorizontal");
        }
    }

    public void SteerVertical (float amnt) {
        targetPitch = amnt;
        if (!movingVertical) {
            StartCoroutine("MoveVertical");
        }
    }

    private Vector3 flyRotation;
    /// <summary>
    /// Turns around the plane's own axes by yaw and pitch scaled by agility and frame time, then
    /// moves forward at velo; with yaw 0.5, movementAgility 40 and dt 0.02 the turn is 0.4 degrees
    /// this frame.
    /// </summary>
    public void MoveAirplane(float dt) {
        flyRotation = Vector3.zero;
        flyRotation.y = (yaw * movementAgility) * dt;
        flyRotation.x= (pitch * movementAgility) * dt;
        transf.Rotate(flyRotation, Space.Self);
        transf.Translate(Vector3.forward * dt * velo);
    }

    /// <summary>
    /// Banks the visual model around z toward -yaw times 75 degrees, so yaw 0.4 aims for a roll of
    /// -30; the Slerp factor controlAgility * deltaTime moves it only part of the way per call.
    /// </summary>
    private void RotateFakeRow() {
        planeTransf.localRotation = Quaternion.Slerp(planeTransf.localRotation,
                                                     Quaternion.Euler(0.0f, 0.0f, -yaw * 75), 
                                                     controlAgility * deltaTime);
    }

    private IEnumerator MoveHorizontal () {
        movingHorizontal = true;
        float limitYaw = 0.01f;
        // Each pass steps yaw by controlAgility * deltaTime toward a nonzero goal, and once it
        // reaches or passes it the last branch snaps it exactly so the loop can end. With goal
        // -0.5, agility 2 and deltaTime 0.1, yaw goes 0, -0.2, -0.4, -0.6, then snaps to -0.5.
        while (yaw != targetYaw) {
            if (targetYaw < 0.0f && yaw > targetYaw) {
                yaw -= controlAgility * deltaTime;
                
            }
            else if (targetYaw > 0.0f && yaw < targetYaw) {
                yaw += controlAgility * deltaTime;
            }
            else if (targetYaw == 0 && Mathf.Abs(yaw) > Mathf.Max(limitYaw, controlAgility * deltaTime)) {
                if (yaw < 0.0f && yaw < limitYaw) {
                    yaw += controlAgility * deltaTime;
                } else if (yaw > 0.0f && yaw > limitYaw) {
                    yaw -= controlAgility * deltaTime;    
                }                           
            }
            else {
                yaw = targetYaw;
            }
            RotateFakeRow();
            yield return new WaitForSeconds(deltaTime);
        }
        movingHorizontal = false;
    }

    private IEnumerator MoveVertical () {
        movingVertical = true;
        float limitPitch = 0.01f;
        // Same stepping and snapping as MoveHorizontal, without banking the model.
        while (pitch != targetPitch) {
            if (targetPitch < 0.0f && pitch > targetPitch) {
                pitch -= controlAgility * deltaTime;
                
            }
            else if (targetPitch > 0.0f && pitch < targetPitch) {
                pitch += controlAgility * deltaTime;
            }
            else if (targetPitch == 0 && Mathf.Abs(pitch) > Mathf.Max(limitPitch, controlAgility * deltaTime)) {
                if (pitch < 0.0f && pitch < limitPitch) {
                    pitch += controlAgility * deltaTime;
                } else if (pitch > 0.0f && pitch > limitPitch) {
                    pitch -= controlAgility * deltaTime;    
                }                           
            }
            else {
                pitch = targetPitch;
            }
            yield return new WaitForSeconds(deltaTime);
        }
        movingVertical = false;
    }

    /// <summary>
    /// Called when a maneuver ends; it does not call OnExit on the maneuvering state.
    /// </summary>
    public void ManeuverCompleted()
    {
        currentState = st_seekTarget;
    }

    /// <summary>
    /// The state is set before StartAttack so the next lazy tick runs the attack state.
    /// </summary>
    public void EngangeTarget(Transform target)
    {
        currentState = st_attack;
        st_attack.StartAttack(target);
    }

    public void DesingageTarget()
    {
        currentState = st_seekTarget;
    }

    private IEnumerator CheckObstacles()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            // Local x Euler angle of the model, read in the 0 to 360 range; strictly between 30
            // and 140 the ray reaches 2000 units, otherwise 1000.
            var xrot = planeTransf.localEulerAngles.x;
            var distance = ((xrot < 140 && xrot > 30) ? 2000 : 1000);
            // The ray starts at the root transform, points along its forward axis and hits only
            // layers in groundTouchMask.
            if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), distance,
                                (int)groundTouchMask))
            {
                FrontObstructed();
                yield return new WaitForSeconds(2);
            }
        }
    }

    /// <summary>
    /// Ignored while already maneuvering, so repeated warnings do not restart the climb; otherwise
    /// the current state gets OnExit and the climb targets current height plus altitudeToGain, such
    /// as 250 + 100 = 350.
    /// </summary>
    public void TooCloseFromGround()
    {
        if (!ReferenceEquals(currentState, st_maneuvering))
        {
            currentState.OnExit();
            currentState = st_maneuvering;
            st_maneuvering.ManouverGainAltitude(planeTransf.position.y + altitudeToGain);
        }
    }

    /// <summary>
    /// Same switch as TooCloseFromGround, triggered by the forward ray in CheckObstacles.
    /// </summary>
    public void FrontObstructed()
    {
        if (!ReferenceEquals(currentState, st_maneuvering))
        {
            currentState.OnExit();
            currentState = st_maneuvering;
            st_maneuvering.ManouverGainAltitude(planeTransf.position.y + altitudeToGain);
        }
    }
    
    IEnumerator TestMovement()
    {
        while (true)
        {
            yield return new WaitForSeconds(3.0f);
        }
    }

    /// <summary>
    /// Stops any attack and unregisters, so the manager no longer updates this plane.
    /// </summary>
    public override void Destroyed() {
        st_attack.StopAttack ();
        EnemyManager.Instance.Remove (this);
    }
}
