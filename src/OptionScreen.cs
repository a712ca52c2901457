/*
 * Runs the options panel: it loads saved settings into its toggles and slider, writes each change
 * back to StateKeeper with a click sound, and saves when Back returns to the title screen.
 * Sub-screens such as language, quality, about, calibration and the reset dialog open by hiding
 * the button group and disabling this component, then restore it through a callback such as
 * Reactivate. While disabled, Update is not called, so Escape only goes back while the panel
 * itself is active; waitingConfirm also blocks it during the reset dialog and tutorial load.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionScreen : MonoBehaviour {

    public TitleScreen titleScreen;
	public FadeInOut fade;
    public ConfirmDialog confirmDiag;

	public AdjustAccelerometer adjustAccel;

	public About about;

    private Rect bgRct;
    private Rect controlSensBGRct;
    private Rect controlSliderRct;

    private bool waitingConfirm;

    private bool loading;

    private int cloudTouchCount = 0;

    private int cloudTouchCount2 = 0;

    private float elapsedTime = 0;
	
	private string version;

	public string Version {
		get { return version; }
	}

    public GameObject btnGroup;

    public Toggle sndTgl;
    public Toggle mscTgl;
    public Toggle atmTgl;
    public Toggle touchTgl;
    public Toggle accelTgl;
    public Toggle invtTgl;
    public Toggle expCtrlTgl;

    public Slider slider;

    public ChooseLanguage chooseLang;
    public QualitySelecttion qualitySelect;
    public ChooseControllerUI chooseController;

    private float lastTime;

	/// <summary>
	/// Read in Awake, before any Start, so TitleScreen.Start can already read Version.
	/// </summary>
	void Awake () {
		version = StateKeeper.Instance.Version;
	}

    // Use this for initialization
    void Start () {
        StateKeeper skp = StateKeeper.Instance;
        // The sound, music and atmosphere toggles are inverted: on means the feature is off,
        // matching their handlers below.
        SetOnDiffenrent(sndTgl, !skp.SoundOn);
        SetOnDiffenrent(mscTgl, !skp.MusicOn);
        SetOnDiffenrent(atmTgl, !skp.UseClouds);
        SetOnDiffenrent(touchTgl,skp.MMControl == MovementControl.TouchPad);
        SetOnDiffenrent(accelTgl, skp.MMControl == MovementControl.Accelerometer);
        SetOnDiffenrent(invtTgl, skp.invertY);
        SetOnDiffenrent(expCtrlTgl, skp.advancedControls);
        slider.value = skp.Sensitivity;
        
		// Starts hidden; TitleScreen.Options calls Show.
		btnGroup.SetActive(false);
        enabled = false;
    }

    public void Show() {
        btnGroup.SetActive(true);
        enabled = true;
    }

    public void Hide() {
        btnGroup.SetActive(false);
        enabled = false;
    }

    /// <summary>
    /// When the value differs, assigning isOn raises the toggle's value-changed event, so any
    /// handler bound to it runs during Start.
    /// </summary>
    private void SetOnDiffenrent(Toggle tgl, bool st)
    {
        if (tgl.isOn != st)
        {
            tgl.isOn = st;
        }
    }

    /// <summary>
    /// val is the toggle state, where true means sound off; the volume change applies to the global
    /// AudioListener.
    /// </summary>
    public void SoundToggle(bool val)
    {
        if (!val)
        {
            SoundOn();
        }
        else
        {
            SoundOff();
        }
    }

    private void SoundOn()
    {
        StateKeeper.Instance.SoundOn = true;
        AudioHolder.Instance.Click();
        AudioListener.volume = 1.0f;
    }

    private void SoundOff()
    {
        StateKeeper.Instance.SoundOn = false;
        AudioHolder.Instance.Click();
        AudioListener.volume = 0.0f;
    }

    public void MusicTottle(bool val)
    {
        if (!val)
        {
            MusicOn();
        }
        else
        {
            MusicOff();
        }
    }

    private void MusicOn()
    {
        Debug.Log("MusicON");
        // Returns early when music is already on, so Play is not repeated.
        if (StateKeeper.Instance.MusicOn)
        {
            return;
        }

        StateKeeper.Instance.MusicOn = true;
        MusicController.Instance.Play();
        AudioHolder.Instance.Click();
    }

    private void MusicOff()
    {
        StateKeeper.Instance.MusicOn = false;
        MusicController.Instance.Stop();
        AudioHolder.Instance.Click();
    }

    public void InvertControl(bool val)
    {
        StateKeeper.Instance.invertY = val;
        AudioHolder.Instance.Click();
    }

    public void AtmToggle(bool val)
    {
        if (!val)
        {
            AtmOn();
        }
        else
        {
            AtmOff();
        }
    }

    private void AtmOn()
    {
        StateKeeper.Instance.UseClouds = true;
        AudioHolder.Instance.Click();
    }

    private void AtmOff()
    {
        StateKeeper.Instance.UseClouds = false;
        AudioHolder.Instance.Click();
    }

    /// <summary>
    /// Only the switch-on event acts; clearing accelTgl sends it a false event, which AccelTgl
    /// ignores, so the two handlers never loop.
    /// </summary>
    public void TouchScreenTgl(bool val)
    {
        if (val)
        {
            SetTouchScreen();
            accelTgl.isOn = false;
        }
    }

    private void SetTouchScreen()
    {
        StateKeeper.Instance.MMControl = MovementControl.TouchPad;
        // Clearing waitingConfirm lets Escape work again; GameInput.Instance.Setup runs after the
        // new mode is stored.
        waitingConfirm = false;
        AudioHolder.Instance.Click();
        GameInput.Instance.Setup();
    }

    public void AccelTgl(bool val)
    {
        if (val)
        {
            SetAccelerometer();
            touchTgl.isOn = false;
        }
    }

    private void SetAccelerometer()
    {
        StateKeeper.Instance.MMControl = MovementControl.Accelerometer;
        waitingConfirm = false;
        AudioHolder.Instance.Click();
        GameInput.Instance.Setup();
    }

    public void ToggleAdvControl(bool val)
    {
        StateKeeper.Instance.advancedControls = val;
        AudioHolder.Instance.Click();
    }

    private void ShowAdMsg()
    {
        btnGroup.SetActive(false);
        enabled = false;
        AdMessage.Instance.Show(BackFromAdMsg, Localization.GlobalStr("OPT_EXP_CONT"));
    }

    private void BackFromAdMsg()
    {
        btnGroup.SetActive(true);
        enabled = true;
    }

    public void Back()
    {
        Hide();
        // The slider value is copied before Save so the sensitivity persists; SensibilityChanged
        // only updates it in memory.
        StateKeeper.Instance.Sensitivity = slider.value;
        StateKeeper.Instance.Save();
        titleScreen.Show();
		AudioHolder.Instance.Cancel();
    }

    public void ChooseLang()
    {
        btnGroup.SetActive(false);
        enabled = false;
        chooseLang.Show(Reactivate);
    }

    public void LanguageChoosed()
    {
        StateKeeper.Instance.Save();
        // Reloads the current scene after saving the chosen language.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void ChooseGraphicsQuality()
    {
        btnGroup.SetActive(false);
        enabled = false;
        qualitySelect.Show(Reactivate);
    }

    public void About()
    {
        btnGroup.SetActive(false);
        enabled = false;
        about.Show(Reactivate);
		GameEventsManager.Instance.OpenedAboutScreen ();
    }

    public void Reactivate()
    {
        btnGroup.SetActive(true);
        enabled = true;
    }
    
    public void SensibilityChanged(float sens)
    {
        StateKeeper.Instance.Sensitivity = sens;
    }

    /// <summary>
    /// Calibration is skipped when a gamepad is the movement control.
    /// </summary>
    void ConfirmAccel() {
        if (StateKeeper.Instance.MMControl == MovementControl.GamePad) {
            return;
        }
        ShowCalibration();
    }

	/// <summary>
	/// Called by AdjustAccelerometer when calibration ends; it reapplies the accelerometer mode and
	/// shows the panel again.
	/// </summary>
	public void BackFromCalibration () {
		fade.fadeIn();
		SetAccelerometer();
        enabled = true;
	}
	
	void ShowCalibration() {
		fade.fadeIn ();
		adjustAccel.Show (BackFromCalibration);
        enabled = false;
        AudioHolder.Instance.Click();
	}

	public void ConfirmReset () {
        confirmDiag.Confirm(
            Localization.GlobalStr("OPT_RESET_PROF_CONF"), 
            ConfirmedReset, 
            DeniedReset
        );
		// Blocks Escape while the dialog is open; both answers clear it and restore the buttons.
		waitingConfirm = true;
        enabled = false;
        btnGroup.SetActive (false);
        AudioHolder.Instance.Click();
	}

	void DeniedReset ()
    {
        enabled = true;
		waitingConfirm = false;
        btnGroup.SetActive(true);
        AudioHolder.Instance.Cancel();
	}

	void ConfirmedReset ()
    {
        //Erase save file
        enabled = true;
        // Clears player profiles through Player.Instance; other settings remain.
        Player.Instance.ClearProfiles();
        waitingConfirm = false;
        btnGroup.SetActive (true);
        AudioHolder.Instance.Confirm();
	}

	public void Tutorial () {
        AudioHolder.Instance.Click();
		Hide ();
        fade.fadeIn();
        // Show is passed as the second callback, so leaving the controller choice reopens this
        // panel.
        chooseController.Show(LoadTutorial, Show);
	}

    void LoadTutorial()
    {
        // Set so Escape cannot trigger Back while the tutorial scene loads.
        waitingConfirm = true;
        LoadingScreen.Instance.LoadSceneLockTime(StateKeeper.Instance.TutorialScene);
    }

	void Update () {
		if (waitingConfirm) {
			return;
		}

		if (Input.GetKeyUp(KeyCode.Escape)) {
			Back();
		}
	}
}
