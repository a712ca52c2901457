/*
 * Runs one gameplay scene: mission setup, pause and resume, ads, the retry flow after the player's
 * airplane dies, and the end of the mission with loading of the next scene. Awake registers the
 * static Instance, replacing any earlier one, and Start configures light, clouds and calibration
 * before handing off to either the landing setup or SetupMission. Pause and Unpause mirror each
 * other: PauseElements hides gameplay UI, pauses audio and sets timeScale to 0, and Unpause
 * restores all of it. Mission outcomes set missionEnded once, pick loadLevel and then either call
 * Load or start a delayed Die coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
#region ADS_CONTROL

  /// <summary>
  /// Created in Awake and driven by ShowLocalAd.
  /// </summary>
  private AdMessage adWindow;


#endregion ADS_CONTROL
  public AD.AdInfo optionsBannerInfo;
  public AD.AdInfo retryBannerInfo;
  public AD.AdInfo endInterstitialInfo;

  public GameObject spcmWindPref;
  public GameObject adWindPref;

  public ConfirmDialog confirmDial;
  public MusicController music;

  public InGameMenu inGameMenu;
  public InGameOptions inOptions;

  public AdjustAccelerometer adjustAccel;

  /// <summary>
  /// Copied into timer at Start.
  /// </summary>
  public float missionTime;

  public UnityEvent onMissionFailed;
  public UnityEvent onMissionEnd;

  public UnityEvent onPause;
  public UnityEvent onUnpause;

  public UnityEvent onRestoredAirplane;

  protected string missionName;
  protected string airplaneName;

  public static GameController Instance
  {
    get{ return instance; }
  }

  public bool IsPaused
  {
    get{ return paused; }
  }

  public int Waves
  {
    get{ return waves; }
  }

  public bool MissionEnded
  {
    get{ return missionEnded; }
  }

  ChooseController.Callback callback;

  /// <summary>
  /// Destroys the previous instance's GameObject rather than this one, so the newest controller
  /// wins. waves is completed missions plus one: 4 completed gives wave 5.
  /// </summary>
  void Awake()
  {
    //Make sure only 1 GameController exists
    if(instance != null) Destroy(instance.gameObject);
    instance = this;
    waves = Player.Instance.MissionsCompleted+1;

    GameObject window = Instantiate(spcmWindPref);
    adWindow = window.GetComponent<AdMessage>();
  }

  private GameObject radarCameraObj;
  private GameObject screenInputObj;


  void Start()
  {
    radarCameraObj = GameObject.Find ("RadarCamera");
    screenInputObj = GameObject.Find ("ScreenInput");
    //Disable the Sleep Timeout feature
    Screen.sleepTimeout = SleepTimeout.NeverSleep;

    timer = missionTime;

    // Calibration is skipped when calibAccelThisSession is already set, in the editor and in the
    // tutorial; CheckDiveDown clears that flag, so the next Start calibrates again.
    if(StateKeeper.Instance.MMControl == MovementControl.Accelerometer && !StateKeeper.Instance.calibAccelThisSession && !Application.isEditor && !IsTutorial())
      StartCoroutine("ConfigAccel");

    GameObject lightObj = GameObject.Find ("Directional light");
    Light light = null;
    // The light may be missing; each use is guarded, so a scene without it still runs.
    if (lightObj)
      light = lightObj.GetComponent<Light> ();
    if (light) {
      if (StateKeeper.Instance.useLight) {
        light.shadows = LightShadows.Soft;  
        light.shadowBias = 0.25f;
      } else
        light.shadows = LightShadows.None;
    }
    // With clouds off, the movement effect, fog and lens flare are all turned off together.
    if (!StateKeeper.Instance.UseClouds) {
      MovementEffect.Instance.gameObject.SetActive (false);
      RenderSettings.fog=false;
      if (light)
        light.flare = null;
    }
    // Landing scenes never run SetupMission, so missionName, airplaneName and the ammo load stay
    // unset there.
    if(LandingManager.IsLandingScene())
      LandingManager.Instance.SetupAndStart();
    else
      SetupMission();
  }

  private void SetupMission()
  {
    MissionManager mManager = MissionManager.Instance;

    // These names are kept for later events such as Died, QuitMission and the retry choices, so
    // all of them report the same strings.
    missionName = mManager.CurrentMission.GetMissionNameInEnglish();
    airplaneName = PlaneManager.Instance.Airplane.pName;
    Player.Instance.NewMission(missionName, airplaneName, mManager.CurrentMission.AchievementID);
    GameEventsManager.Instance.BeganMission(missionName);

    LoadAmmo();
    if (mManager.CurrentMission.type == MissionType.FREEFLIGHT)
      Player.Instance.CurrentMission.freeFlight = true;
    // Starts the mission with an empty list of paused audio.
    nowPlayingAudios = new List<AudioSource>();
    
    IngameRetryCoins.Instance.Setup();
    mManager.StartMission();
  }

  /// <summary>
  /// Adds the player's stored amount to each airplane missile whose aName matches, using only the
  /// first matching container: a missile holding 2 with 5 stored ends with 7. Does nothing when
  /// Player.ammo is null or empty.
  /// </summary>
  private void LoadAmmo()
  {
    if(Player.Instance.ammo!=null && Player.Instance.ammo.Count>0)
    {
      for(int control = 0; control <AirplaneCombat.Instance.missiles.Length;control++)
      {
        foreach(CAmmoContainer ammoC in Player.Instance.ammo)
        {
          if(AirplaneCombat.Instance.missiles[control].aName.Equals(ammoC.aName))
          {
            AirplaneCombat.Instance.missiles[control].amount += ammoC.amount;
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Used when the player continues after death: resets the airplane, gives 1 second of
  /// invulnerability and notifies listeners.
  /// </summary>
  void ResetAirplane()
  {
    AirplaneMotion motion = AirplaneMotion.Instance;
    motion.Reset ();
    motion.SetTemporalyInvencibility (1f);
    onRestoredAirplane.Invoke ();
  }

  /// <summary>
  /// Escape toggles pause only during play, not after the mission ended or while an ad is showing.
  /// Pause sets enabled to false, which stops Update, so Escape cannot unpause from here; the
  /// menu's Unpause callback does that.
  /// </summary>
  void Update()
  {
    //If you hit the escape button
    //pause the game
    if(Input.GetKeyDown(KeyCode.Escape))
    {
      if(missionEnded) // Exit when the mission is ended
        return;
      if (showingAd) //Exit if ads are being showed
        return;
      TogglePause();
    }
  }

  /// <summary>
  /// Set by ShowAd; while true, Escape does not toggle pause.
  /// </summary>
  bool showingAd;

  public void ShowAd(Action call,string title)
  {
    showingAd = true;
    
    ShowLocalAd (call,title);
  }

  /// <summary>
  /// Holds time at a tiny nonzero scale for waitFramesToUnscale frames, then restores it to 1.
  /// </summary>
  private IEnumerator WaitAndUnscaleTime()
  {
    Time.timeScale = 0.00001f;
    Debug.Log ("Timescale " + Time.timeScale);
    int waitFrames = StateKeeper.Instance.waitFramesToUnscale;
    for (int i = 0; i < waitFrames; i++)
        yield return 0;
    Time.timeScale = 1;
    Debug.Log ("Timescale " + Time.timeScale);
  }

  /// <summary>
  /// Waits one frame, shows the end interstitial when an ad singleton exists, then waits one second
  /// of scaled time before invoking call.
  /// </summary>
  private IEnumerator WaitAndShowAds(System.Action call)
  {
    yield return 0;
    if (AD.Singleton.instance != null)
      AD.Singleton.instance.Show (endInterstitialInfo);
    yield return new WaitForSeconds(1f);
    call.Invoke ();
  }

  public void ShowLocalAd(Action call,string title)
  {
    // The event system is switched on first so the ad window can receive input.
    eventSystem.SetActive (true);
    adWindow.Show (call,title);
  }

  private IEnumerator WaitAndShowAd()
  {
    yield return new WaitForSeconds (0.5f);
  }

  public void ScoreEnemy(EnemyAI enemy)
  {
    ScoreManager.Instance.Scored (enemy.reward); 
  }

  public void TogglePause()
  {
    if (paused)
      Unpause ();
    else
      Pause();
  }

  /// <summary>
  /// PauseElements freezes time and hides gameplay UI before the menu appears; disabling the
  /// controller afterwards stops Update until Unpause.
  /// </summary>
  void Pause()
  {
    PauseElements ();
    ShowInGameMenu();
    paused = true;
    //Disable this script/controller behaviour
    enabled = false;
    if (AD.Singleton.instance != null)
      AD.Singleton.instance.Show (optionsBannerInfo);
  }

  /// <summary>
  /// The first focus callback is ignored. Every later one pauses a running game whatever hasFocus
  /// is, since the flag is not checked.
  /// </summary>
  bool firstPause=true;
  void OnApplicationFocus(bool hasFocus)
  {
    if (!enabled )
      return;
    if (firstPause) {
      firstPause = false;
      return;
    }
    if (missionEnded) // Exit when the mission is ended
      return;
    if (!paused)
      Pause ();
  }

  void OnApplicationPause(bool pauseStatus)
  {
    if (!enabled)
      return;
    if (missionEnded) // Exit when the mission is ended
      return;
    if (paused)
      MuteAudio();
    // Only a move into the background pauses; coming back leaves the pause menu up.
    if(pauseStatus && !paused)
      Pause();
  }

  private void ShowInGameMenu()
  {
    inGameMenu.Show (Unpause, ShowInGameOptions, AskQuit);
  }

  private void ShowInGameOptions()
  {
    inOptions.Show (BackFromOptions);
  }

  /// <summary>
  /// After options close, settings are saved and each input component rereads the control scheme
  /// before the menu returns.
  /// </summary>
  private void BackFromOptions()
  {
    StateKeeper.Instance.Save ();
    GameInput.Instance.Setup ();
    MoverController.Instance.CheckControls ();
    AirplaneMotion.Instance.CheckControls ();
    ScreenInput.Instance.RecheckControls ();
    ShowInGameMenu();
  }

  private List<AudioSource> nowPlayingAudios = new List<AudioSource>();

  /// <summary>
  /// The first call collects every playing AudioSource and pauses it. While that list is non-empty,
  /// later calls pause only the same sources again, skipping destroyed ones, so sounds started in
  /// between are not caught.
  /// </summary>
  void MuteAudio()
  {
    if (nowPlayingAudios.Count == 0) 
    {
      AudioSource[] sources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
      foreach (AudioSource source in sources) 
      {
        if (source.isPlaying) {
          nowPlayingAudios.Add (source);
          source.Pause ();
        }
      }
    } 
    else 
    {
      foreach(AudioSource source in nowPlayingAudios)
        if (source)
          source.Pause ();
    }
  }

  /// <summary>
  /// Resumes with Play the sources MuteAudio paused, then empties the list so the next MuteAudio
  /// collects afresh.
  /// </summary>
  void UnmuteAudio()
  {
    if (nowPlayingAudios != null) {
      foreach (AudioSource source in nowPlayingAudios)
        if (source)
          source.Play ();
    }
    nowPlayingAudios.Clear ();
  }

  /// <summary>
  /// Shared by the pause menu, calibration and the death flow; it does not set paused, so each
  /// caller decides whether the game counts as paused.
  /// </summary>
  public void PauseElements()
  {
    onPause.Invoke ();
    // The radar is left alone during the tutorial; Unpause checks the same flag.
    if (!StateKeeper.Instance.isOnTutorial) {
      if (radarCameraObj)
        radarCameraObj.SetActive (false);
      RadarCamera.Instance.Stop ();
    }
    MuteAudio ();
    MinimapCamera.Instance.OnPause ();
    

    UIManager.Instance.screenInput.gameObject.SetActive (false);
    UIManager.Instance.uiGameplay.gameObject.SetActive (false);
    UIManager.Instance.uiText.gameObject.SetActive (false);
    UIManager.Instance.uiHangarEnd.gameObject.SetActive (false);
    ScreenInput.Instance.OnPause ();
    AvatarPlayback.Instance.OnPause ();

    // The cursor is shown for the menus; timeScale 0 freezes physics and scaled timers.
    Cursor.visible = true;
    //Pause time and sound
    Time.timeScale = 0f;
  }

  /// <summary>
  /// Undoes PauseElements and Pause. It restores timeScale to 1, clears paused, re-enables Update
  /// and hides the options banner, even when it follows calibration or the retry flow rather than
  /// Pause.
  /// </summary>
  public void Unpause()
  {
    if (onUnpause != null)
      onUnpause.Invoke ();
    if (!StateKeeper.Instance.isOnTutorial) {
      if (radarCameraObj)
        radarCameraObj.SetActive (true);
      RadarCamera.Instance.Starter ();
    }
    UnmuteAudio();
    MinimapCamera.Instance.OnUnpause ();
    
    UIManager.Instance.screenInput.gameObject.SetActive (true);
    UIManager.Instance.uiGameplay.gameObject.SetActive (true);
    UIManager.Instance.uiText.gameObject.SetActive (true);
    UIManager.Instance.uiHangarEnd.gameObject.SetActive (true);
    ScreenInput.Instance.OnUnpause ();
    AvatarPlayback.Instance.OnResume ();

    //Restaurar time and sound
    Time.timeScale = 1f;
    paused = false;
    //Enable this script behaviour
    enabled = true;

    if (AD.Singleton.instance != null)
      AD.Singleton.instance.Hide (optionsBannerInfo);
  }

  void AskQuit()
  {
    confirmDial.Confirm (Localization.GlobalStr("MENU_ARE_YOU_SURE"), QuitGame, ShowInGameMenu);
  }

  /// <summary>
  /// The tutorial goes to the title screen and marks the tutorial skipped. Free flight goes to
  /// MissionScreen after Player.RemainingMissiles. Any other mission goes to the title screen,
  /// records a quit and is the only case that shows the end interstitial.
  /// </summary>
  public void QuitGame()
  {
    bool endInter = false;
    //Event
    if (IsTutorial ()) {
      loadLevel = StateKeeper.Instance.TitleScreenName;
      IngameTutorial.PlayerSkipedTutorial ();
    } else if (MissionManager.Instance.CurrentMission.type == MissionType.FREEFLIGHT) {
      //Load Misison Screen
      loadLevel = "MissionScreen";
      Player.Instance.RemainingMissiles ();
    } else {
      endInter = true;
      loadLevel = StateKeeper.Instance.TitleScreenName;
      GameEventsManager.Instance.QuitMission (missionName, airplaneName);
    }

    if (AD.Singleton.instance != null) {
      AD.Singleton.instance.Hide (optionsBannerInfo);
      if (endInter)
        AD.Singleton.instance.Show (endInterstitialInfo);
    }
      

    Load (true);
  }

  /// <summary>
  /// Fires onMissionEnd, starts the scene cleanup and hands over to EndMission.
  /// </summary>
  public void EndStage()
  {
    onMissionEnd.Invoke();
    ClearMemory ();
    EndMission.Instance.MissionEnded ();
  }

  /// <summary>
  /// Destroys bullets, water and terrain at once. ClearingMemory then removes particles, enemies,
  /// the enemy camera's current object and pooled bullets, one group per second of scaled time,
  /// about three seconds in all.
  /// </summary>
  public void ClearMemory()
  {
    GameObject[] bullets = GameObject.FindGameObjectsWithTag ("tiro");
    for(int i =0;i<bullets.Length;i++)
    {
      Destroy(bullets[i]);
    }

    GameObject[] water = GameObject.FindGameObjectsWithTag ("water");
    for(int i =0;i<water.Length;i++)
    {
      Destroy(water[i]);
    }
    
    GameObject[] terrain = GameObject.FindGameObjectsWithTag("Terrain");
    for(int i =0;i<terrain.Length;i++)
    {
      Destroy(terrain[i]);
    }
    StartCoroutine ("ClearingMemory");
  }

  IEnumerator ClearingMemory()
  {
    GameObject[] particles = GameObject.FindGameObjectsWithTag("Particle");
    for(int i =0;i<particles.Length;i++)
    {
      Destroy(particles[i]);
    }
    yield return new WaitForSeconds(1f);
    MissionManager.Instance.CurrentMission.DestroyEnemies ();
    GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
    for(int i =0;i<enemies.Length;i++)
    {
      Destroy(enemies[i]);
    }
    yield return new WaitForSeconds(1f);
    Destroy (EnemyCameraControl.Instance.current);
    yield return new WaitForSeconds(1f);
    AmmoPool.Instance.DestroyBullets ();
  }

  /// <summary>
  /// loadLevel must already be set. Increments StateKeeper.currentMusic and disables this
  /// controller so Update stops; lockTime picks LoadSceneLockTime over LoadScene.
  /// </summary>
  public void Load(bool lockTime)
  {
    ++StateKeeper.Instance.currentMusic;
    enabled = false;
    if(lockTime)
      LoadingScreen.Instance.LoadSceneLockTime (loadLevel);
    else
      LoadingScreen.Instance.LoadScene (loadLevel);
  }

  /// <summary>
  /// Keeps this object alive across the load, removes the music and the event system, waits for the
  /// async load, restores timeScale to 1 and then destroys itself.
  /// </summary>
  private IEnumerator Loading(bool lockTime)
  {
    if (lockTime) {
      Time.timeScale = 0.01f;
    }
    Destroy (music.gameObject);
    DontDestroyOnLoad (gameObject);
    yield return 0;
    enabled = false;
    Destroy (eventSystem);
    yield return SceneManager.LoadSceneAsync (loadLevel);
    Time.timeScale = 1f;
    Destroy (gameObject);
  }

  /// <summary>
  /// Reverse of LoadAmmo: writes each missile's current amount into the first Player ammo entry
  /// with the same aName.
  /// </summary>
  public void SetPlayerAmmo()
  {
    for(int control = 0; control <AirplaneCombat.Instance.missiles.Length;control++)
    {
      foreach(CAmmoContainer ammoC in Player.Instance.ammo)
      {
        if(AirplaneCombat.Instance.missiles[control].aName.Equals(ammoC.aName))
        {
          ammoC.amount = AirplaneCombat.Instance.missiles[control].amount;
          break;
        }
      }
    }
  }

  public void EnemyKilled()
  {
    MissionManager.Instance.EnemyKilled();
  }

  /// <summary>
  /// The missionEnded guard lets only the first completion or failure count. Stops the countdown,
  /// marks success, notifies AirplaneRental and runs Die with an 8 s delay.
  /// </summary>
  public void MissionCompleted()
  {
    if (missionEnded)
      return;

    missionEnded = true;
    if (TimeCountDown.Instance)
      TimeCountDown.Instance.Disable ();

    //Define level to being loaded
    loadLevel = "MissionScreen";
    Player.Instance.currentMission.success = true;
    AirplaneRental.Instance.MissionCompleted (PlaneManager.Instance.Airplane);
    StartCoroutine(StaticMethods.Die (8f, true));
  }

  public void MissionSkipped()
  {
    AvatarPlayback.Instance.Disable ();
    loadLevel = "MissionScreen";
    Player.Instance.SkippedMission ();
    Load (true);
  }

  /// <summary>
  /// onMissionFailed fires before the missionEnded guard, so its listeners run on every call, even
  /// after the mission ended.
  /// </summary>
  public void MissionFailed()
  {
    if (onMissionFailed != null)
      onMissionFailed.Invoke ();
    
    if (missionEnded)
      return;
    missionEnded = true;

    if (TimeCountDown.Instance)
      TimeCountDown.Instance.Disable ();

    //Define level to being loaded
    loadLevel = "MissionScreen";
    Player.Instance.currentMission.success = false;
    GameEventsManager.Instance.MissionFailed (Player.Instance.CurrentMission);
    StartCoroutine(StaticMethods.Die (3f, false));
  }

  /// <summary>
  /// Like MissionFailed, but without the event and with a 0 s Die delay.
  /// </summary>
  public void MissionInstantFailed()
  {
    if (missionEnded)
      return;
    missionEnded = true;

    if (TimeCountDown.Instance)
      TimeCountDown.Instance.Disable ();

    //Define level to being loaded
    loadLevel = "MissionScreen";
    Player.Instance.currentMission.success = false;
    GameEventsManager.Instance.MissionFailed (Player.Instance.CurrentMission);
    StartCoroutine(StaticMethods.Die (0f, false));
  }

  /// <summary>
  /// Loads MissionScreen at once through the normal LoadScene path instead of the Die coroutine.
  /// </summary>
  public void MissionInstantFailAndLoad()
  {
    if (missionEnded)
      return;
    missionEnded = true;

    if (TimeCountDown.Instance)
      TimeCountDown.Instance.Disable ();

    //Define level to being loaded
    loadLevel = "MissionScreen";
    Player.Instance.currentMission.success = false;
    GameEventsManager.Instance.MissionFailed (Player.Instance.CurrentMission);
    Load (false);
  }

  /// <summary>
  /// The lost airplane is recorded and reported on every death. The retry flow opens only while the
  /// mission is running and not already successful.
  /// </summary>
  public void Dead()
  {
    Player.Instance.currentMission.lostAirplane = true;
    GameEventsManager.Instance.Died (missionName, airplaneName);
    if (Player.Instance.currentMission.success || missionEnded)
      return;
    CheckDiveDown ();
    if (AD.Singleton.instance != null) {
      AD.Singleton.instance.Hide (optionsBannerInfo);
      AD.Singleton.instance.Show (endInterstitialInfo);
    }
    CheckRetryCoins ();
  }

  /// <summary>
  /// Pauses the elements but puts timeScale back to 1 and disables Update. Show's first argument is
  /// true after two or more consecutive failures. Each of the four callbacks re-enables the
  /// controller and unpauses before acting: continue with a reset airplane, fail and load, skip the
  /// mission, or reload the scene.
  /// </summary>
  private void CheckRetryCoins()
  {
    PauseElements ();
    Time.timeScale = 1f;
    enabled = false;
    IngameRetryCoins.Instance.Show (GameEventsManager.Instance.ConsecutiveMissionsFailed >= 2,
      () => {
        enabled = true;
        ResetAirplane();
        Unpause();
      },() => {
        enabled=true;
        Unpause();
        MissionInstantFailAndLoad();
      },() => {
        enabled=true;
        Unpause();
        MissionSkipped();
      },() => {
        enabled=true;
        Unpause();
        InstantRetry();
      }
    );
  }

  /// <summary>
  /// A death within 7 s of mission start after a dive clears the calibration flag and reports it:
  /// dying at 5 s qualifies, at 8 s it does not.
  /// </summary>
  private void CheckDiveDown()
  {
    if (Time.time - MissionManager.Instance.StartTime < 7f && AirplaneMotion.Instance.HasDivedDown ()) 
    {
      Debug.Log ("Dive down");
      StateKeeper.Instance.calibAccelThisSession = false;
      GameEventsManager.Instance.DivedDown (missionName, airplaneName, Player.Instance.CurrentMission.GetcontrolTypeName());
    }
  }

  /// <summary>
  /// Waits briefly, freezes the game and opens calibration; AccelAdjusted unpauses when it closes.
  /// </summary>
  private IEnumerator ConfigAccel()
  {
    yield return new WaitForSeconds (0.05f);
    PauseElements ();
    adjustAccel.Show (AccelAdjusted);
  }

  private void AccelAdjusted()
  {
    Unpause ();
  }

  public GameObject eventSystem;
  public GameObject loadingCanvas;

  /// <summary>
  /// A request to deactivate is ignored while KeepEventSystemActivated(true) is in force.
  /// </summary>
  public void SetActiveEventSystem(bool active)
  {
    if (!active && keepEventSystemOn)
      return;
    eventSystem.SetActive (active);
  }

  private bool keepEventSystemOn = false;

  public void KeepEventSystemActivated(bool activated)
  {
    keepEventSystemOn = activated;
  }

  private ConfirmDialog.ConfirmAction deniedCallback;
  private ConfirmDialog.ConfirmAction confirmCallback;

  /// <summary>
  /// Stores both callbacks so ConfirmRetry or DeniedRetry can hide the retry banner, report the
  /// choice and invoke the matching one.
  /// </summary>
  public void CheckRetry(ConfirmDialog.ConfirmAction confirm, ConfirmDialog.ConfirmAction denied)
  {
    if (AD.Singleton.instance != null) {
      AD.Singleton.instance.Show (retryBannerInfo);
    }
    deniedCallback = denied;
    confirmCallback = confirm;
    confirmDial.Confirm(Localization.GlobalStr("ING_RETRY") , ConfirmRetry, DeniedRetry);
  }

  private void ConfirmRetry()
  {
    if (AD.Singleton.instance != null) {
      AD.Singleton.instance.Hide (retryBannerInfo);
    }
    GameEventsManager.Instance.RetriedMissionFailed (missionName, airplaneName);
    confirmCallback.Invoke ();
  }

  private void DeniedRetry()
  {
    if (AD.Singleton.instance != null) {
      AD.Singleton.instance.Hide (retryBannerInfo);
    }
    GameEventsManager.Instance.DidNotRetriedMissionFailed (missionName, airplaneName);
    deniedCallback.Invoke ();
  }

  /// <summary>
  /// Calls WeaponManager.Retry and then reloads the active scene by name.
  /// </summary>
  private void InstantRetry()
  {
    WeaponManager.Instance.Retry ();
    SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
  }

  bool missionEnded; // Mission Ended
  bool paused; // Game paused
  float timer;
  float timerBlinker;
  int waves;

  Rect pauseArea;

  Vector2 size;
  /// <summary>
  /// Scene name set by the quit and mission-end paths and read by Load and Loading.
  /// </summary>
  string loadLevel;

  /// <summary>
  /// Detects the tutorial only by the active scene being named Tut1.
  /// </summary>
  public bool IsTutorial()
  {
    return SceneManager.GetActiveScene ().name == "Tut1";
  }
  //Singleton
  private static GameController instance;
}
