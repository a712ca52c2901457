/*
 * Steers an airplane from accelerometer tilt, a touch joystick drawn as a sprite, or, off mobile,
 * the Horizontal and Vertical axes. FixedUpdate moves the plane at throttle speed and turns it to
 * look along a forward vector nudged by yaw and pitch. Boost ramps throttle to 446, holds it for 5
 * seconds and ramps it back. Start builds the joystick sprite and its touch area only in touch-pad
 * mode, which Update's touch branch depends on.
 */
using UnityEngine;
using System.Collections;

public class MoverControllerBKP : MonoBehaviour 
{
    private static float axisMultiplier = 0.1001f;

    public float throttle = 200;
    
    public LayerMask aimAssistMask;
    
    private bool boosting;
    
    private static MoverControllerBKP instance;
    private bool isStart;
    
    private Vector3 moveDirection = Vector3.zero;

    private float yaw;
    private float pitch;

    private Vector2 initTouchPos = Vector2.zero;
    private Vector2 currTouchPos = Vector2.zero;

    private Vector3 jsInitPos;
    private Rect    jsMoveArea;

    /// <summary>
    /// Dead zone: FixedUpdate steers only when either axis exceeds 0.01 in magnitude.
    /// </summary>
    float deltaAim = 0.01f;

    private Vector2 pos;
    private Vector2 size;

    private float aimSensitivity;
    private float currentSensitivity;

    private float spriteCoefficient;

    private SpriteManager.Sprite joystickSprite;

    public static MoverControllerBKP Instance 
    {
        get 
        {
            return instance;
        }
    }
        public bool IsStart 
    {
        get 
        {
            return isStart;
        }
        set 
        {
            isStart = value;
            GetComponent<Rigidbody>().isKinematic = !value;
        }
    }
    public float Yaw 
    {
        get 
        {
            return yaw;
        }
    }

    public bool Boosting 
    {
        get 
        {
            return boosting;
        }
    }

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
        Screen.lockCursor = true;
        moveDirection = transform.TransformDirection(Vector3.forward);

        // Save controls: sensitivity mainly
        currentSensitivity = StateKeeper.Instance.Sensitivity;

        float _rSize    = Screen.width*Radar.Instance.radarSize;

        // Maps screen pixels into a sprite space 1600 units high; an 800-pixel-tall screen gives
        // 2.
        spriteCoefficient = 1600f/Screen.height;

        // Bottom-left screen corner in that centred space; 1280×800 with a coefficient of 2 gives
        // (−1280, −800).
        pos = new Vector2
        (
            -(Screen.width*spriteCoefficient)*0.5f,
            -(spriteCoefficient*Screen.height)*0.5f
        );

        // Square side length, taken as radarSize times the screen width.
        size = new Vector2
        (
            _rSize*spriteCoefficient,
            _rSize*spriteCoefficient
        );

        if(StateKeeper.Instance.MMControl == MovementControl.TouchPad)
        {
            GameObject _new = new GameObject("_joystick");
            _new.layer = LayerMask.NameToLayer("UI Layer");
            // Centres the joystick in that square, raised by 10 scaled units.
            _new.transform.position = new Vector3(pos.x + size.x*0.5f, pos.y + size.y*0.5f + 10*spriteCoefficient, 0f);

            joystickSprite = CSpriteManager.Instance.AddSprite(_new, size.x/3f, size.y/3f, 3,79,40,40, false);

            // Rest position that the knob snaps back to on release.
            jsInitPos = joystickSprite.client.transform.position;

            CSpriteManager.Instance.MoveToFront(joystickSprite);

            // Touches inside this region drive the stick.
            jsMoveArea = SpriteCamera.Instance.GetTouchArea(joystickSprite.client.transform.position, size.x, size.y);
        }
    }

    void Update () 
    {
        switch(StateKeeper.Instance.MMControl)
        {
            case MovementControl.Accelerometer:
                yaw = Input.acceleration.x*currentSensitivity;
                // Tilt scaled by sensitivity; the y sign is flipped for pitch.
                pitch = -Input.acceleration.y*currentSensitivity;
                break;
                
            case MovementControl.TouchPad:
                Touch    _t;
                
                // Began anchors the touch. Moved or Stationary sets yaw and pitch as pixel offsets
                // from that anchor, so an anchor at (100,100) with the touch now at (130,90) gives
                // yaw 30 and pitch −10. Ending the touch or leaving the area recentres the knob.
                bool _insideJS = RTInputManager.IsTouchIn(jsMoveArea, out _t);
                
                if(_insideJS)
                {
                    if( _t.phase == TouchPhase.Began )
                    {
                        initTouchPos = _t.position;
                        currTouchPos = _t.position;
                    }
                    else if(_t.phase == TouchPhase.Canceled || _t.phase == TouchPhase.Ended)
                    {
                        initTouchPos = Vector2.zero;
                        currTouchPos = Vector2.zero;

                        yaw = 0;
                        pitch = 0;

                        joystickSprite.client.transform.position = jsInitPos;
                        joystickSprite.Transform();
                    }
                    else if(_t.phase == TouchPhase.Moved || _t.phase == TouchPhase.Stationary)
                    {
                        currTouchPos = _t.position;
                        
                        yaw = -initTouchPos.x + currTouchPos.x;
                        pitch =  -initTouchPos.y + currTouchPos.y;
                        
                        joystickSprite.client.transform.position = SpriteCamera.Instance.SetTouchPos(currTouchPos);

                        joystickSprite.Transform();
                    }
                }
                else
                {
                    initTouchPos = Vector2.zero;
                    currTouchPos = Vector2.zero;

                    yaw = 0;
                    pitch = 0;
                    joystickSprite.client.transform.position = jsInitPos;
                    
                    joystickSprite.Transform();
                }
                    
                break;
            default:
                break;
                
        }
        
        // On platforms other than Android and iPhone, these axes replace whatever the switch set.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            yaw = Input.GetAxis("Horizontal");
            pitch = Input.GetAxis("Vertical");
        }
        
        RaycastHit hit;
        Vector3 fwd = transform.TransformDirection (Vector3.forward);

        // Reset every frame, then halved while something on aimAssistMask lies straight ahead.
        currentSensitivity = StateKeeper.Instance.Sensitivity;

        if (Physics.Raycast (transform.position, fwd, out hit, Mathf.Infinity, aimAssistMask))
        {
            currentSensitivity = StateKeeper.Instance.Sensitivity*.5f;
        }
    }
    
    void FixedUpdate()
    {
        if(!isStart)
        {
            return;
        }

        // Locks the cursor again on each physics step unless the game is paused.
        if(!GameController.Instance.IsPaused){
            Screen.lockCursor = true;
        }
                
        
        Vector3 yprVector = Vector3.zero;
        moveDirection = transform.TransformDirection(Vector3.forward);

        GetComponent<Rigidbody>().velocity = throttle * transform.forward;
        
            if(Mathf.Abs(yaw)>deltaAim || Mathf.Abs(pitch)>deltaAim)
            {
            // Normalising makes the step deltaTime×sensitivity long whatever the input size, so
            // the big touch offsets set only its direction.
            yprVector = yaw * transform.right + pitch * transform.up;
            yprVector.Normalize();
            yprVector *= Time.deltaTime;
                yprVector *= currentSensitivity;

                Quaternion _currRot = Quaternion.LookRotation(moveDirection+yprVector);

                float _angle = _currRot.eulerAngles.x;

            // Previews the turn: if the new pitch lands between 70° and 90° or between 270° and
            // 290°, close to vertical, the step is skipped.
            if( (_angle < 90 && _angle > 70) || (_angle > 270 && _angle < 290) )
            {
                return;
            }

                moveDirection += yprVector;
                transform.rotation = Quaternion.LookRotation(moveDirection);
            }
    }

    public void Boost()
    {
        StartCoroutine(BoostAndFade());
    }
    
    /// <summary>
    /// Ignores contacts on the "plane" layer. Otherwise it pushes the plane 100 units along the
    /// contact normal, or stops it on terrain tagged LandableTerrain.
    /// </summary>
    public void Bounce(ContactPoint contact)
    {
        if( LayerMask.LayerToName(contact.otherCollider.gameObject.layer).Equals("plane") )
        {
            return;
        }

        if (contact.otherCollider.gameObject.tag != "LandableTerrain")
        {
            transform.position += contact.normal * 100;
        }
        else
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    IEnumerator BoostAndFade()
    {
        // Saved so the fade returns to the pre-boost speed. At 100 per second, a climb from 200 to
        // 446 takes about 2.5 seconds.
        float lastThrottle = throttle;
        boosting = true;
        
        while(throttle < 446)
        {
            throttle += 100 * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        
        if(throttle > 446)
            throttle = 446;
        yield return new WaitForSeconds(5);
        while(throttle > lastThrottle)
        {
            throttle -= 100 * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        
        throttle = lastThrottle;
        boosting = false;
    }
}
