/*
 * Button that scales toward onPressedScale on press and back on release. The scaling is driven
 * each frame from Update. With waitForAnim set, the click is held back: OnPointerClick only raises
 * a flag, and onClick fires when the release animation finishes. The flag is static, so while any
 * button waits, every AnimatedButton ignores presses; Escape clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Animatable Button
/// </summary>
[System.Serializable]
public class AnimatedButton : Button 
{
	/// <summary>
	/// The target used in animation
	/// </summary>
	protected RectTransform transf;
	/// <summary>
	/// The actual time on the animation
	/// </summary>
	protected float t;
	protected float speed;

	public float animStartSpeed=30;
	public float animEndSpeed=30;

	/// <summary>
	/// set this if you want to scale the target
	/// </summary>
	public bool useScale;

	/// <summary>
	/// If we want the method OnPointerClick to wait for the animation to end we set this to true
	/// </summary>
	public bool waitForAnim;

	/// <summary>
	/// Animate the target graphic instead of the button itself
	/// </summary>
	public bool scaleTarget;

	/// <summary>
	/// Boolean to wait for the ending of animation
	/// </summary>
	protected static bool waitingForAnimEnd;

	/// <summary>
	/// Boolean to indicate a running animation
	/// </summary>
	protected bool animating;

	/// <summary>
	/// Boolean to verify the down/up of animated button
	/// </summary>
	protected bool downAnim;

	public Vector3 onPressedScale;
	public Image onDownImage;

	Vector3 startingSize;
	Vector3 targetSize;
	Vector3 startAnimSize;

	void Start()
	{
		Setup();
	}

	void Setup()
	{
		// Clears the static flag, so a button starting up frees a hold left by another.
		waitingForAnimEnd=false;
		if(scaleTarget)
			transf=targetGraphic.rectTransform;
		else
			transf=GetComponent<RectTransform>();
		// Scale captured here is the rest size that both animations return to.
		startingSize=transf.localScale;
		if(onDownImage)onDownImage.enabled=false;
	}

	/// <summary>
	/// Pointer down event that calls our animations too.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public override void OnPointerDown (PointerEventData eventData)
	{
		// Presses are dropped while any button is holding a click.
		if(waitingForAnimEnd) return;
		base.OnPointerDown (eventData);
		StartDownAnim();
		if(onDownImage)onDownImage.enabled=true;
	}

	/// <summary>
	/// Pointer up event that calls our animations too.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public override void OnPointerUp (PointerEventData eventData)
	{
		if(waitingForAnimEnd) return;
		base.OnPointerUp (eventData);
		StartUpAnim();
		if(onDownImage)onDownImage.enabled=false;
	}

	/// <summary>
	/// Pointer click event that sets waitingForAnimEnd to true.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public override void OnPointerClick (PointerEventData eventData)
	{
		// The click is deferred rather than lost. The release animation under way calls onClick
		// when it ends.
		if(waitForAnim)
		{
			if(IsInteractable())waitingForAnimEnd=true;
		}
		else
			base.OnPointerClick (eventData);
	}

	/// <summary>
	/// Reset values to targetgraphic
	/// </summary>
	void Reset ()
	{
		// May run before Start, so transf and startingSize are set up first.
		if(!transf)Setup();
		transf.localScale=startingSize;
		animating=false;
	}
		
	void StartDownAnim()
	{
		t = 0;
		speed=animStartSpeed;
		targetSize = onPressedScale;
		startAnimSize=startingSize;
		// Snaps to the rest size so every press starts from the same scale.
		transf.localScale=startAnimSize;
		animating=true;
		downAnim=true;
	}

	void StartUpAnim()
	{
		t = 0;
		speed=animEndSpeed;
		targetSize = startingSize;
		// Starts from the current scale, so an early release shrinks back smoothly without a jump.
		startAnimSize=transf.localScale;
		animating=true;
		downAnim=false;
	}

	void StopAnim()
	{

	}

	void StepAnim()
	{
		// Unscaled time keeps buttons moving when timeScale is 0. With speed 30 at 60 fps, t gains
		// about 0.5 a frame, so it ends in two frames.
		t+=speed*Time.unscaledDeltaTime;
		if(t>=1)
		{
			t=1;
			// Runs before the final Lerp; with t clamped to 1 the button still lands on
			// targetSize.
			FinishedAnim();
		}
		// Without useScale the timing and deferred click still happen, but the size never changes.
		if(useScale)transf.localScale=Vector3.Lerp(startAnimSize,targetSize,t);
	}

	void FinishedAnim()
	{
		// Only the end of a release animation, not a press, delivers the held click.
		if(waitForAnim && waitingForAnimEnd && !downAnim)
		{
			waitingForAnimEnd=false;
			onClick.Invoke();
		}
		animating=false;
		downAnim=false;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		if(Input.GetKeyUp(KeyCode.Escape))waitingForAnimEnd=false;
		if(!animating) return;
		StepAnim();
	}
}
