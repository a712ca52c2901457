/*
 * Runs the pre-mission briefing as a chain of coroutines. The camera animates into the room, the
 * next mission's slides are projected while each message is typed out, then the camera flies to
 * the hangar and control passes to it. The state field records which stage is running, so SkipAll
 * can stop that stage's coroutine and jump ahead. Coroutines are started by name so they can be
 * stopped by name. UnityEvents let other objects react when the briefing is set up, shown, hidden
 * and finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BriefingScreen : MonoBehaviour
{
    enum States
    {
        SHOWING = 0, FLYING, ENTERING, CLOSED
    };

    /// <summary>
    /// Only the first instance survives; Awake destroys any later object carrying this component.
    /// </summary>
    static BriefingScreen instance;

    public GameObject cameraObj;
    public Animation cameraAnim;
    public GameObject projectorGroup;
    public FadeInOut fade;
    public FollowTargetLerp followTgt;
    public MouseOrbitImproved camLook;
    public float timeToTurnOn;

    public MeshRenderer projectorRend;
    public MeshRenderer noteBookRend;
    public float msgInterval;
    public float typingInterval;

    public GUIStyle textStl;

    public TouchButton skipAllBtn;

    public UIToolkit toolkitText;
    public UIToolkit toolkitInGame;

    public GameObject canvas;

    UISprite msgBGSpt;
    UITextInstance msgTxt;

    public Rect msgPosProp;
    public Rect msgBgProp;
    public Rect skipAllProp;

    Rect msgPosRct;
    Rect skipAllRct;

    Mission mission;

    BriefingMessage[] briefingMessages;

    string msg = string.Empty;
    string typingMsg = string.Empty;

    bool showMsg = false;

    public Text briefMsg;

    States state;

    public static BriefingScreen Instance
    {
        get { return instance; }
    }


    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }


    // Use this for initialization
    void Start()
    {
        projectorGroup.SetActive(false);
        msgPosRct = RectUtility.PropToRect(msgPosProp);
        // The converted background rectangle is stored back into its own proportional field.
        msgBgProp = RectUtility.PropToRect(msgBgProp);
        skipAllRct = RectUtility.PropToRect_RightHSqr(skipAllProp);

        skipAllBtn.SetRectAndArea(skipAllRct);
        skipAllBtn.onExit = SkipAll;

        camLook.enabled = false;

        UIText textObj = new UIText(toolkitText, "Arimo", "Arimo_0.png");
        textObj.wrapMode = UITextLineWrapMode.WordWrap;
        textObj.lineWrapWidth = msgPosRct.width;
        msgTxt = textObj.addTextInstance(" teste ", (int)msgPosRct.x, (int)msgPosRct.y, msgPosRct.height * 0.0035f);
        msgTxt.hidden = true;
        msgTxt.zIndex = -10f;

    }

    void Update()
    {

    }

    public void ShowSlides()
    {
        canvas.SetActive(true);

        state = States.ENTERING;

        cameraObj.SetActive(true);
        projectorGroup.SetActive(false);
        enabled = true;
        camLook.enabled = false;

        // EnterRoom waits out the whole entry clip before calling Show, so slides never start
        // mid-animation.
        StartCoroutine("EnterRoom");

        onSetup.Invoke();
    }

    IEnumerator EnterRoom()
    {
        cameraAnim.Play("briefing_in");
        yield return new WaitForSeconds(cameraAnim["briefing_in"].length);
        Show();
    }

    public void Show()
    {
        state = States.SHOWING;

        // The mission's briefingMessages drive the slide loop; an empty array goes straight to the
        // flyby once the projector turns on.
        mission = MissionManager.Instance.GetNextMission();
        mission.LocalizeStrings();
        briefingMessages = mission.briefingMessages;

        enabled = true;

        cameraObj.SetActive(true);

        camLook.enabled = true;
        camLook.ResetTransform();

        projectorRend.material.mainTexture = mission.briefingSlides;

        StartCoroutine("ShowSlidesRot");
    }

    IEnumerator ShowSlidesRot()
    {
        yield return new WaitForSeconds(timeToTurnOn);

        projectorGroup.SetActive(true);

        onShow.Invoke();

        // Each message's typing coroutine is awaited before the next slide is set, so slides
        // advance in order, one at a time.
        for (int i = 0; i < briefingMessages.Length; i++)
        {
            SetSlide(i);
            yield return StartCoroutine("TypeText");
        }

        Flyby();
    }

    void LeaveToHangar()
    {
        cameraObj.SetActive(false);
        followTgt.ResetTransform();
        canvas.SetActive(false);
        Hangar.Instance.FinishedBriefing();
    }

    /// <summary>
    /// Closing clears showMsg and sets the state before LeaveToHangar hands control to the hangar.
    /// </summary>
    void Arrived()
    {
        enabled = false;
        showMsg = false;
        state = States.CLOSED;
        onArrived.Invoke();
        LeaveToHangar();
    }

    /// <summary>
    /// The projector texture is shared by all slides, so offset and tiling pick this message's
    /// region. The notebook gets the same material so it shows the same slide.
    /// </summary>
    void SetSlide(int indx)
    {
        Vector2 offset = briefingMessages[indx].textureOffset;
        Vector2 tiling = briefingMessages[indx].textureTiling;

        projectorRend.material.SetTextureOffset("_MainTex", offset);
        projectorRend.material.SetTextureScale("_MainTex", tiling);

        noteBookRend.material = projectorRend.material;

        msg = briefingMessages[indx].msg;
    }

    IEnumerator TypeTextNew()
    {
        showMsg = true;

        briefMsg.color = new Color(1f, 1f, 1f, 0f);
        briefMsg.text = msg;

        System.Array charArray = briefMsg.cachedTextGenerator.GetCharactersArray();

        for (int i = 0; i < msg.Length; i++)
        {
            yield return new WaitForSeconds(typingInterval);
        }

        yield return new WaitForSeconds(msgInterval);

    }


    /// <summary>
    /// Reveals msg one character per typingInterval, then holds for msgInterval. A 20-character
    /// message with 0.05 s typing and a 2 s hold takes about 3 s.
    /// </summary>
    IEnumerator TypeText()
    {

        showMsg = true;

        briefMsg.text = string.Empty;

        for (int i = 0; i < msg.Length; i++)
        {
            briefMsg.text = briefMsg.text + msg[i];
            yield return new WaitForSeconds(typingInterval);
        }

        yield return new WaitForSeconds(msgInterval);

    }

    /// <summary>
    /// Skips only the current stage. SHOWING cuts to the flyby, FLYING ends at the hangar, and
    /// ENTERING jumps to the slides. CLOSED changes nothing but still plays the click.
    /// </summary>
    public void SkipAll()
    {
        switch (state)
        {
            case States.SHOWING:
                // Both the typing and the slide loop must stop, or the loop would keep setting
                // slides during the flyby.
                StopCoroutine("TypeText");
                StopCoroutine("ShowSlidesRot");
                Flyby();
                GameEventsManager.Instance.SkippedBreafing();
                break;

            case States.FLYING:
                StopCoroutine("FlyToHangar");
                cameraAnim.Stop();
                Arrived();
                break;

            case States.ENTERING:
                StopCoroutine("EnterRoom");
                cameraAnim.Stop();
                followTgt.ResetTransform();
                Show();
                break;
        }

        AudioHolder.Instance.Click();
    }

    void Flyby()
    {
        onHide.Invoke();
        state = States.FLYING;
        showMsg = false;
        camLook.enabled = false;
        StartCoroutine("FlyToHangar");
    }

    /// <summary>
    /// Plays the exit and flyby clips back to back, waiting each clip's length, then finishes
    /// through Arrived.
    /// </summary>
    IEnumerator FlyToHangar()
    {
        cameraAnim.Play("briefing_out");
        yield return new WaitForSeconds(cameraAnim["briefing_out"].length);
        msgTxt.hidden = true;
        cameraAnim.Play("briefing_flyby");
        yield return new WaitForSeconds(cameraAnim["briefing_flyby"].length);
        Arrived();
    }

    public UnityEngine.Events.UnityEvent onSetup;
    public UnityEngine.Events.UnityEvent onShow;
    public UnityEngine.Events.UnityEvent onHide;
    public UnityEngine.Events.UnityEvent onArrived;

    void OnGUI()
    {
        if (!showMsg)
            return;
    }

}
