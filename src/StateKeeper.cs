/*
 * Keeps the player's settings and the session's state in a lazily created singleton that survives
 * scene loads. On creation it reads the saved settings back from PlayerPrefs; Save writes them all
 * and SaveControls only the control ones. Game mode, music index and the tutorial and menu flags
 * last for the session only. The cheat flags are always off.
 */
using UnityEngine;

public class StateKeeper : MonoBehaviour
{
	public enum gameMode
	{
		CAMPAIGN, SURVIVAL, FREE_FLIGHT
	}

	public enum Platform
	{
		ANDROID, IOS, AMAZON, WINDOWS_PHONE, UNKNOWN
	}

	private static StateKeeper instance;

	public static StateKeeper Instance
	{
		// First access creates a GameObject carrying the component; its Awake keeps it across
		// scene loads and reads the saved settings.
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("StateKeeper");
				instance = go.AddComponent<StateKeeper>();
			}
			return instance;
		}
	}

	public string Version = "1.0";
	public string TitleScreenName = "TitleScreen";
	public string TutorialScene = "Tut1";
	public int DefaultQualityLevel = 1;
	public int freeAirplane = 0;
	public int waitFramesToUnscale = 3;
	public bool useLight = true;
	public bool pixelatedTextureFix = false;

	// Saved settings
	public bool SoundOn = true;
	public bool MusicOn = true;
	public bool UseClouds = true;
	public MovementControl MMControl = MovementControl.TouchPad;
	public float Sensitivity = 0.5f;
	public bool invertY = false;
	public bool advancedControls = false;
	public string lang = "en-US";
	public int langIdx = 1;

	// Session state
	private gameMode mode = gameMode.CAMPAIGN;
	public int currentMusic = 0;
	public bool calibAccelThisSession = false;
	public bool cameFromStartMenu = false;
	public bool isOnTutorial = false;

	public gameMode GameMode
	{
		get { return mode; }
	}

	public bool CheatMissions { get { return false; } }
	public bool CheatMoney { get { return false; } }
	public bool CheatPlanes { get { return false; } }

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);
		Load();
	}

	public void SetGameMode(gameMode newMode)
	{
		mode = newMode;
	}

	public bool UsePixelatedTextureFix()
	{
		return pixelatedTextureFix;
	}

	public Platform CurrentPlatform()
	{
#if UNITY_ANDROID
		return Platform.ANDROID;
#elif UNITY_IOS
		return Platform.IOS;
#else
		return Platform.UNKNOWN;
#endif
	}

	void Load()
	{
		SoundOn = PlayerPrefs.GetInt("SoundOn", SoundOn ? 1 : 0) == 1;
		MusicOn = PlayerPrefs.GetInt("MusicOn", MusicOn ? 1 : 0) == 1;
		UseClouds = PlayerPrefs.GetInt("UseClouds", UseClouds ? 1 : 0) == 1;
		lang = PlayerPrefs.GetString("lang", lang);
		langIdx = PlayerPrefs.GetInt("langIdx", langIdx);

		MMControl = (MovementControl)PlayerPrefs.GetInt("MMControl", (int)MMControl);
		Sensitivity = PlayerPrefs.GetFloat("Sensitivity", Sensitivity);
		invertY = PlayerPrefs.GetInt("invertY", invertY ? 1 : 0) == 1;
		advancedControls = PlayerPrefs.GetInt("advancedControls", advancedControls ? 1 : 0) == 1;
	}

	public void Save()
	{
		PlayerPrefs.SetInt("SoundOn", SoundOn ? 1 : 0);
		PlayerPrefs.SetInt("MusicOn", MusicOn ? 1 : 0);
		PlayerPrefs.SetInt("UseClouds", UseClouds ? 1 : 0);
		PlayerPrefs.SetString("lang", lang);
		PlayerPrefs.SetInt("langIdx", langIdx);

		SaveControls();
	}

	public void SaveControls()
	{
		PlayerPrefs.SetInt("MMControl", (int)MMControl);
		PlayerPrefs.SetFloat("Sensitivity", Sensitivity);
		PlayerPrefs.SetInt("invertY", invertY ? 1 : 0);
		PlayerPrefs.SetInt("advancedControls", advancedControls ? 1 : 0);
		PlayerPrefs.Save();
	}
}
