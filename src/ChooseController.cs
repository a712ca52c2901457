/*
 * Shows an IMGUI panel with two buttons for choosing touch-pad or accelerometer movement control.
 * Start converts the inspector's proportional rects into pixel rects and hooks each TouchButton's
 * onExit to a choice handler. It then disables the component, so nothing is drawn until Show
 * enables it and stores the callback. A choice hides the panel, writes the mode to StateKeeper,
 * plays the confirm sound, re-runs GameInput setup and then calls the stored callback.
 */
using UnityEngine;

public class ChooseController : MonoBehaviour
{

	#region Fields
	public Texture	areaTexture;
	public Rect		areaProp;
	Rect			areaRct;

	public Rect		touchBtnProp;
	Rect			touchBtnRct;
	public Rect		accelBtnProp;
	Rect			accelBtnRct;

	Rect			bgRct;

	public Rect		textAreaProp;
	Rect			textAreaRct;
	public float	textProp;
	public GUIStyle	textStyle;


	public float	btnSpacing; // proportion of the area width

	string			msg;

	public TouchButton 	touchBtn;  // object
	public TouchButton	accelBtn;  // object
	public OptionScreen	options;   // object
	public AdjustAccelerometer adjustAccel; // object
	#endregion



	#region Unity_Callbacks
	// Use this for initialization
	void Start() 
	{
		bgRct = new Rect(0f , 0f , Screen.width, Screen.height);

		areaRct		= RectUtility.PropToRect(areaProp);
		touchBtnRct = RectUtility.PropToRectHSqr(touchBtnProp);
		accelBtnRct = RectUtility.PropToRectHSqr(accelBtnProp);

		// btnSpacing starts as a fraction of the area width and becomes pixels here; for example,
		// 0.1 with a 600-pixel-wide area gives 60.
		btnSpacing	*= areaRct.width;
		textAreaRct = RectUtility.PropToRect(textAreaProp);

		float middle = areaRct.width * 0.5f;

		// Both buttons are placed relative to half the area's width. The accel button ends at the
		// middle and the touch button starts one button width past it. With a 600-pixel area and
		// 100-pixel buttons, the middle is 300, so accel x is 200 and touch x is 400.
		accelBtnRct.x = middle - accelBtnRct.width;
		touchBtnRct.x = middle + touchBtnRct.width;
		

		touchBtn.SetRectAndArea ( touchBtnRct );
		touchBtn.onExit = ChoosedTouch;

		accelBtn.SetRectAndArea ( accelBtnRct );
		accelBtn.onExit = ChoosedAccel;

		// The font size follows screen height; for example, textProp 0.05 on a 720-pixel-high
		// screen gives 36.
		int charSize = (int) (textProp * Screen.height);
		textStyle.fontSize =  charSize;

		msg = Localization.GlobalStr("PROF_CHOOSE_CTRL");
		// Kept off so OnGUI draws nothing until Show turns the component on.
		enabled = false;
	}


	#endregion


	#region Methods

	public delegate void Callback();

	public void Show(Callback call)
	{
		enabled	 = true;
		callback = call;
	}

	public void Hide()
	{
		enabled = false;
	}

	Callback callback;
	void ChoosedTouch()
	{
		Hide();
		SetTouchScreen();
		callback();
	}

	void ChoosedAccel()
	{
		Hide();
		SetAccelerometer();
		callback();
	}

	void SetTouchScreen()
	{
		StateKeeper.Instance.MMControl = MovementControl.TouchPad;
		AudioHolder.Instance.Confirm ();
		GameInput.Instance.Setup();
	}

	void SetAccelerometer()
	{
		StateKeeper.Instance.MMControl = MovementControl.Accelerometer;
		AudioHolder.Instance.Confirm ();
		GameInput.Instance.Setup();
	}
	#endregion


	void OnGUI()
	{
		GUI.DrawTexture( areaRct , areaTexture );

		GUI.DrawTexture ( touchBtn.rect, touchBtn.texture );
		GUI.DrawTexture ( accelBtn.rect, accelBtn.texture );
		GUI.Label(textAreaRct, msg, textStyle);

		// Chama a callback da Unity pra ver se apertaram o botao
		touchBtn.CheckAndDrawOnGUI();
		accelBtn.CheckAndDrawOnGUI();
	}
}
