/*
 * In-game options panel for movement mode, vertical inversion, advanced controls and sensitivity,
 * all stored in StateKeeper. Start copies the current settings into the toggles and slider while
 * starting is true, so ToggleTouch, ToggleAccel and ToggleAdv return early on those assignments,
 * and then hides the panel until Show is called. Switching to the accelerometer replaces the panel
 * with the calibration screen, which comes back through BackFromCalibration.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameOptions : MonoBehaviour 
{
	public GameObject	 optionsCanvas;
	public AdjustAccelerometer adjustAccel;

	public Toggle		 	tchTgl;
	public Toggle			accTgl;
	public Toggle			advTgl;
	public Toggle			invTgl;

    public Text             accelTxt;
    public Slider           sensSlider;
	public float[]			stdPos;

	System.Action			backEvt;
	bool					starting;
	

	void Start()
	{
		starting = true;
		accTgl.isOn	 = StateKeeper.Instance.MMControl == MovementControl.Accelerometer;
		tchTgl.isOn	 = StateKeeper.Instance.MMControl == MovementControl.TouchPad;
		invTgl.isOn	 = StateKeeper.Instance.invertY;
		advTgl.isOn  = StateKeeper.Instance.advancedControls;

		sensSlider.value = StateKeeper.Instance.Sensitivity;

		// When the accelerometer is the current mode, the label offers calibration instead.
		if (accTgl.isOn) accelTxt.text = Localization.GlobalStr("OPT_CALIBRATE"); 
		else accelTxt.text = Localization.GlobalStr("OPT_ACCEL");

		enabled = false;
		optionsCanvas.SetActive(false);

		starting = false;
	}

	void Reposition()
	{
		// Hides the advanced toggle and moves the touch, accelerometer and invert toggles to the x
		// positions at stdPos indexes 0, 1 and 2; y and z are left unchanged.
		advTgl.gameObject.SetActive(false);

		RectTransform rect = tchTgl.GetComponent<RectTransform>();
		Vector3 pos	  	   = rect.localPosition;
		pos.x			   = stdPos[0];
		rect.localPosition = pos;

		rect = accTgl.GetComponent<RectTransform>();
		pos	 = rect.localPosition;
		pos.x= stdPos[1];
		rect.localPosition = pos;

		rect = invTgl.GetComponent<RectTransform>();
		pos  = rect.localPosition;
		pos.x= stdPos[2];
		rect.localPosition = pos;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Back();
		}
	}

	public void Show(System.Action callback)
	{
		backEvt = callback;

		enabled = true;
		optionsCanvas.SetActive(true);
	}

	public void Back()
	{
		// Sensitivity is saved even when no callback is set, but the panel only hides when there
		// is one.
		StateKeeper.Instance.Sensitivity = sensSlider.value;
		StateKeeper.Instance.SaveControls();

		if (backEvt != null)
		{
			enabled = false;
			optionsCanvas.SetActive(false);

			backEvt();
		}
	}

	public void ToggleInvert(bool val)
	{
		StateKeeper.Instance.invertY = val;
		AudioHolder.Instance.Click();
	}

	void ShowCalibration()
	{
		adjustAccel.Show(BackFromCalibration);
		enabled = false;
		optionsCanvas.SetActive(false);
		AudioHolder.Instance.Click();
	}

	public void ToggleTouch(bool val)
	{
		if (starting) return;

		// Switching a toggle off does nothing; only switching one on changes the mode.
		if (val)
		{
			SetTouchScreen();
		}
	}

	public void ToggleAccel(bool val)
	{
		if (starting) return;
		
		if (val)
		{
			SetAccelerometer();
		}
	}

	void SetAccelerometer()
	{
		// Unlike touch, this rebuilds GameInput and goes straight to calibration, hiding the panel
		// until BackFromCalibration reopens it.
		StateKeeper.Instance.MMControl = MovementControl.Accelerometer;
		GameInput.Instance.Setup();
		AudioHolder.Instance.Confirm();

		optionsCanvas.SetActive(false);
		adjustAccel.Show(BackFromCalibration);
		enabled = false;

		accelTxt.text = Localization.GlobalStr("OPT_CALIBRATE");
	}

	void BackFromCalibration()
	{
		AudioHolder.Instance.Confirm();
		optionsCanvas.SetActive(true);
		enabled = true;
	}

	void SetTouchScreen()
	{
		StateKeeper.Instance.MMControl = MovementControl.TouchPad;
		AudioHolder.Instance.Click();
		accelTxt.text = Localization.GlobalStr("OPT_ACCEL");
	}

	public void ToggleAdv(bool val)
	{
		if (starting) return;

		StateKeeper.Instance.advancedControls = val;
		AudioHolder.Instance.Click();
	}

	void ShowAdMsg()
	{
		// The panel stays hidden while AdMessage is shown, and BackFromAdMsg reopens it.
		optionsCanvas.SetActive(false);
		enabled				= false;

		AdMessage.Instance.Show(BackFromAdMsg, Localization.GlobalStr("FREE_BUY"));
	}

	void BackFromAdMsg()
	{
		optionsCanvas.SetActive(true);
		enabled = true;
	}

	public void SetSensitivity(float val)
	{
		StateKeeper.Instance.Sensitivity = val;
	}

}
