/*
 * Controls the main menu: it decides when the menu appears, routes buttons to game modes and
 * sub-screens, and asks before quitting. Only one instance stays alive; it remains disabled until
 * the logo screen has run, and Show either opens the menu or, for a new player before the first
 * showing, raises onTutorial instead. Each sub-screen hides the menu, fires onHide and gets Show
 * as its return callback. Update handles Escape only while enabled and no quit dialog is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TitleScreen : MonoBehaviour {

	public GameObject titleMenu;
	public GameObject animatedObj;
    public PathFollower pathFollower;

    public GameObject adWindPref;
    private InAdWindow adWindow;

    public OptionScreen options;
    public About about;
    public MoreGamesScreen moreGames;
    public ProfileNewUI profileScr;
	public ChooseControllerUI chooseController;

    public Rect btnAreaProp;
    public FadeInOut fade;
    public Text versionTxt;

    protected Rect btnAreaRct;
    protected Rect[] rects;
    protected Rect bgRct;
    protected Rect versionRct;

    private bool confirmQuit;

    private bool showAd;

    private bool showed;

    public UnityEngine.Events.UnityEvent onShow;
    public UnityEngine.Events.UnityEvent onHide;
    public UnityEngine.Events.UnityEvent onTutorial;

    private static bool showedSurvivalMessage;

    //static instance
    private static TitleScreen instance = null;
    public static TitleScreen Instance {
        get { return instance; }
    }

    void Awake () {
        // A second copy destroys its whole GameObject, so Instance keeps the first.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;

        // Disabled while the logo has not been shown yet; LogoScreen then calls Show.
        enabled = !LogoScreen.firstShow;
	}

	void Start () {
        confirmQuit = false;    
        versionTxt.text = options.Version;
        if (!LogoScreen.firstShow)
        {
            Show();
        }

        StateKeeper.Instance.cameFromStartMenu = true;
	}

	public void StartGame () {
            // Show is the profile screen's return callback, so backing out reopens the menu.
            profileScr.Show(Show);
            
		    PlayAnim();
            fade.fadeIn();

            if (AudioHolder.Instance)
            {
                AudioHolder.Instance.Click();
            }
            enabled = false;
            titleMenu.SetActive(false);
            onHide.Invoke();
	}

    public void StartSurvivalMode()
    {
        enabled = false;
        // The game mode is set only in StartSurvivalCallback, after the warning window closes.
        showedSurvivalMessage = true;
        string title = Localization.GlobalStr("ING_WARNING");
        string msg = "\n\n" + Localization.GlobalStr("SUR_WARNING_MSG");
        WindowMessage.Instance.ShowWithIcon(title, Color.yellow,
                                            msg,
                                            StartSurvivalCallback, 
                                            WindowMessage.Icon.NUKE);
        onHide.Invoke();
    }

    private void StartSurvivalCallback() {
        enabled = true;
        StateKeeper.Instance.SetGameMode(StateKeeper.gameMode.SURVIVAL);
        StartGame();
		GameEventsManager.Instance.SelectedGameMode ("survival");
    }

    public void StartGampaignMode()
    {
        // The mode must be set before StartGame opens the profile screen.
        StateKeeper.Instance.SetGameMode(StateKeeper.gameMode.CAMPAIGN);
        StartGame();
		GameEventsManager.Instance.SelectedGameMode ("campaign");
    }

    public void StartFreeFlightMode()
    {
        StateKeeper.Instance.SetGameMode(StateKeeper.gameMode.FREE_FLIGHT);
        StartGame();
		GameEventsManager.Instance.SelectedGameMode ("free_flight");
    }

	public void Options () {
        enabled = false;
        titleMenu.SetActive(false);
        options.Show();
        fade.fadeIn();
		AudioHolder.Instance.Click();
		onHide.Invoke ();
	}

	public void Credits () {
		AudioHolder.Instance.Click();
		enabled = false;
		titleMenu.SetActive (false);
		fade.fadeIn ();
		about.Show (Show);
		onHide.Invoke ();
	}

	public void MoreGames () {
		AudioHolder.Instance.Click();
		enabled = false;
		titleMenu.SetActive (false);
		fade.fadeIn ();
		moreGames.Show (Show);
		onHide.Invoke ();
	}

    public void Show () {
		// showed is set only on the normal path, so a first-time player gets the tutorial on every
		// call until the menu has opened once.
		if (ShouldPlayTutorial())
        {
            PlayTutorial();
        } 
        else
        {
            enabled = true;
			showed = true;
            titleMenu.SetActive(true);
            PlayAnim();
            AudioHolder.Instance.Click();
            fade.fadeIn();

            onShow.Invoke();
        }
    }

    private bool ShouldPlayTutorial() {
        return !showed && IngameTutorial.IsPlayerFirstTime();
    }

    private void PlayTutorial() {
        PlayAnim();
        AudioHolder.Instance.Click();
        fade.fadeIn();
        enabled = false;
        onTutorial.Invoke();
    }

	public void PlayAnim() {
		// Without animatedObj, the path follower is not enabled either.
		if (animatedObj == null) {
			return;
		}
		// Checking isPlaying keeps repeat calls from restarting the animation.
		if (!animatedObj.GetComponent<Animation>().isPlaying) {
			animatedObj.GetComponent<Animation>().Play();
		}
		if (!pathFollower.enabled) {
			pathFollower.enabled = true;
		}
	}

    public void ShowAdAndTitle()
    {
        Show();
    }

    public void BackFromAd()
    {
		showAd = false;
    }

    public void AskForQuit()
    {
        // confirmQuit stops Update from asking again while the dialog, shared with the options
        // screen, is open.
        confirmQuit = true;
        AudioHolder.Instance.Cancel();
        titleMenu.SetActive(false);
        onHide.Invoke();
        options.confirmDiag.Confirm(
            Localization.GlobalStr("MENU_ARE_YOU_SURE"),
            Quit,
            DeniedQuit
        );
    }

    void DeniedQuit () {
        AudioHolder.Instance.Confirm();
        titleMenu.SetActive(true);
        // confirmQuit clears only after 0.05 seconds, so Escape is ignored briefly after the quit
        // is denied.
        StartCoroutine("WaitForActivateButtons");
        onShow.Invoke();
    }

    void Quit () {
		GameEventsManager.Instance.QuitGame ();
        Application.Quit();
    }

    IEnumerator WaitForActivateButtons () {
        yield return new WaitForSeconds(0.05f);
        confirmQuit = false;
    }

	void Update () {
        if (confirmQuit || showAd)
        {
            return;
        }

		if (Input.GetKeyUp (KeyCode.Escape)) {
            AskForQuit();
		}
	}

    public void ShowRestorePurchase()
    {
		IAPStore.Instance.Show();
        IAPStore.Instance.RestoreItemPurchases(IAPStore.Instance.Hide);
    }
}
