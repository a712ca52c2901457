/*
 * Runs a globe-based mission picker. When a campaign is chosen, it instantiates that campaign's
 * container of mission markers under parent and rotates the earth so the player's last mission for
 * the current game mode is centred on screen. It then shows the markers. Update passes every touch
 * to every marker, and Escape triggers Back. Choosing a mission stores it on Player, turns the
 * markers and the listed objects off, sets loading, and loads HangarScreen a second later. While
 * loading or while an ad is shown, input is ignored and OnGUI draws at most the loading label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// New Select Mission 
//
// This select mission is meant to support infinite missions, no pagination of campaigns
// is needed anymore.

public class SelectMission : MonoBehaviour {

	static	SelectMission	instance;
	
	// MISSION INFO SELECTOR FOR 3D MENU
	public MInfoSelector mInfoSelector;
	
	public RotateDragSphere earth;
	
	/// <summary>
	/// Markers of the current campaign; null until a campaign is shown, which HideAll,
	/// HideAndDisableAll and EnableAll check before use.
	/// </summary>
	MissionInfo[] mInfos;
	
	public List<int> freeVersionMissisons;

	public List<GameObject>	toDeactivate;
	
	public GameObject canvas;

	public Rect backBtnProp;
	public GUIStyle backStyle;

	
    public Rect textProp;
    public float textSizeProp;
    public GUIStyle textStyle;

	Rect backBtnRct;
	Rect textRct;

	bool loading = false; // Tell whether is loading some thing or not.
	
	/// <summary>
	/// Set by ShowAd and cleared by BackFromAd; while true, Update reads no input and OnGUI draws
	/// nothing.
	/// </summary>
	bool showingAd = false;

	// Use the same fov for all screen sizes
	public Camera[] cameras;
	/// <summary>
	/// Divided by the screen's aspect ratio in SetCamerasFov to give each camera's vertical field
	/// of view.
	/// </summary>
	public float fovConstant;

	string loadingStr;

	public static SelectMission Instance {
		get{ return instance;}
	}
	
	// Campaign transition variables
	
	// Spawn the container on center/center by default.
	public Transform parent;
	
	public Transform lookAt;
	
	protected MInfoContainer currentContainer;
	protected Campaign		 currentCampaign;
	
	public CampaignSelector campaignSelector;
	
    public UnityEngine.Events.UnityEvent onShow;
    public UnityEngine.Events.UnityEvent onHide;
    public UnityEngine.Events.UnityEvent onBack;

    /// <summary>
    /// Marker index used by ShowNext and ShowPrevious; PositionOnLastMission sets it to the last
    /// played mission's marker.
    /// </summary>
    private int minfoIndex;
    
	void Awake ()
	{
		// When an instance already exists this GameObject is destroyed and the first copy stays
		// the instance.
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		
	}
	
	// Use this for initialization
	void Start ()
	{
		
		CreateButtons();
		SetCamerasFov ();
		
	}
	
	
	public void CampaignSelected (Campaign campaign)
	{
		// Delete last campaign
		if(currentContainer != null && campaign != currentCampaign) {
			// A container is destroyed only when a different campaign is chosen.
			ClearLastCampaign();
		}
		
		Player.Instance.CurrentCampaignID = campaign.id;
		
		// The campaign id is stored on Player before the container is built and its markers are
		// shown.
		currentContainer = InstantiateMI(campaign.infoContainerPrefab);
		Show(currentContainer.GetInfos ());
		
	}
	
	void ClearLastCampaign ()
	{
		currentContainer.Clear ();
		Destroy(currentContainer.gameObject);
		currentContainer = null;	
	}
	
	MInfoContainer InstantiateMI (GameObject pref)
	{
		
		// Instantiate the new container
		GameObject containerInstance = Instantiate(pref,parent.position,parent.rotation);
		Transform cTransf = containerInstance.transform;
		// After reparenting, the local pose is reset so the container sits exactly on parent
		// whatever the prefab's own transform is.
		cTransf.parent = parent;
		cTransf.localPosition = Vector3.zero;
		cTransf.localRotation = Quaternion.identity;
		
		MInfoContainer container = containerInstance.GetComponent<MInfoContainer>();
		container.SetupMI(earth,lookAt,false);
		return container;
		
	}
	
	void Show (MissionInfo[] minfos)
	{
		mInfos = minfos;
		// The earth is turned to the last mission before the markers are activated.
		PositionOnLastMission ();
	
		gameObject.SetActive(true);
		Show ();
	}
	
	public void Show ()
	{
		EnableAll ();
		onShow.Invoke ();
	}
	
	public void Hide ()
	{
		HideAndDisableAll ();
		onHide.Invoke ();
	}
	
	public void Back ()
	{
        // Rotate back to the other menu
     
        Hide();
        onBack.Invoke();
		
	}
	
	void PositionOnLastMission ()
	{
		Vector3 center = Vector3.zero;
		// Screen centre in pixels; on 1920x1080 this is (960, 540).
		center.x = Screen.width * .5f;
		center.y = Screen.height * .5f;
		int misId = Player.Instance.LastMissionIdByGameMode(StateKeeper.Instance.GameMode);
		
		
		// -1 means no mission has been played in this game mode, so the first marker is centred,
		// which needs at least one marker.
		if(misId == -1) { // no last mission
			earth.CenterPosition(center,mInfos[0].transform);
			return;
		}
		
		// If no marker matches the id, the earth is not moved and minfoIndex keeps its previous
		// value.
		for(int i = 0; i < mInfos.Length; i++) {
			if(mInfos[i].mission.missionID == misId)
			{
				earth.CenterPosition(center,mInfos[i].transform);
				minfoIndex = i;
				break;
			}
		}
		
	}
	
	///////////////////////- GUI -////////////////////////
	void CreateButtons ()
	{
		textRct = RectUtility.PropToRect(textProp);
		// Font size scales with screen width: 0.03 * 1280 = 38.4, truncated to 38.
		textStyle.fontSize = (int)(textSizeProp * Screen.width);
		
		loadingStr = Localization.GlobalStr("ING_LOADING");
	
	}
	
	void SetCamerasFov ()
	{
		float ratio = (float)Screen.width/(float)Screen.height;
		
		// On 1920x1080 the ratio is 1.777, so a fovConstant of 100 gives a field of view of 56.25.
		float corrected = fovConstant / ratio;
		
		for(int i = 0; i < cameras.Length; i++) {
			
			cameras[i].fov = corrected;
			
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// If we are loading show nothing.
		if(loading || showingAd) {
			return;
		}
		
		
		// Each marker receives every touch and decides by itself whether the touch concerns it.
		if(Input.touchCount > 0 && mInfos != null) {
			
			foreach(Touch t in Input.touches) {
			
				foreach(MissionInfo m in mInfos) {
					
					m.CheckTouch(t);
				}
			
			}
		}
		
		// ESC -> BACK
		// Check back button
		if(Input.GetKeyUp (KeyCode.Escape)) { 
			
			Back();
		}
	
	}
	
	public void ChooseLevel (Mission mission)
	{
		
		// Sets loading at once, so input stops and the loading label appears during the one-second
		// wait before the scene loads.
		DeactivateOnLoad();
		
		// Setup mission to choose
		Player.Instance.SetNextMission(mission);
		
		// Started by name, so it can only be stopped by the same name string.
		StartCoroutine ("WaitToChoose");
		
	}
	
	IEnumerator WaitToChoose ()
	{
		
		yield return new WaitForSeconds(1);
	
		// Load mission
		Application.LoadLevel ("HangarScreen");
	}
	
	public void DeactivateOnLoad ()
	{
		loading = true;
		
		
		if(mInfos != null) {
			for(int i = 0; i < mInfos.Length; i++) {
				
				mInfos[i].gameObject.SetActive (false);
			}
		}
		
		foreach(GameObject o in toDeactivate)
		{
			o.SetActive(false);
		}
	}
	
	/// <summary>
	/// Only closes open dialogs and leaves the markers active, unlike HideAndDisableAll.
	/// </summary>
	public void HideAll ()
	{
		if(mInfos == null)
			return;
		
		for(int i = 0; i < mInfos.Length; i++) {
				
			if(mInfos[i].ShowingDialog) {
				
				mInfos[i].HideDialog();
				
			}
				
		}
	}
	
	public void HideAndDisableAll ()
	{
		if(mInfos == null)
			return;
		
		for(int i = 0; i < mInfos.Length; i++) {
				
			if(mInfos[i].ShowingDialog) {
				
				mInfos[i].HideDialog();
				
			}
			
			mInfos[i].gameObject.SetActive(false);
				
		}
	}
	
	public void EnableAll ()
	{
		if(mInfos == null) {
			return;
		}
		
		for(int i = 0; i < mInfos.Length;i++) {
			
			mInfos[i].gameObject.SetActive(true);
		}
	}
	
	public void ShowAd (string title)
	{
		HideAll();
		
		for(int i = 0; i < mInfos.Length; i++) {
			mInfos[i].DeactivateButtons();
		}
		
		// Buttons and the canvas stay off until AdMessage calls BackFromAd, which turns both back
		// on and clears showingAd.
		showingAd = true;
		
		canvas.SetActive(false);
		
		AdMessage.Instance.Show (BackFromAd,title);
	}
	
	public void BackFromAd ()
	{
		showingAd = false;
		
		for(int i = 0; i < mInfos.Length; i++) {
			mInfos[i].ActivateButtons();
		}
		
		canvas.SetActive(true);
	}
	
	void OnGUI ()
	{
		
		// If showing an Ad dont show gui
		if(showingAd)
			return;
		
		if(loading) {
			GUI.Label(textRct,loadingStr,textStyle);
			return;
		}
		
		
	}
	
	public void BackToCampaignSelector () 
	{
		// Returning to the campaign list is ignored once a mission is loading.
		if(loading) {
			return;
		}
		
		HideAll();
		campaignSelector.BackToCampaign();
	}
	
	IEnumerator LoadingTitle ()
	{
		// Survives the scene load, waits frame by frame until TitleScreen.Instance exists, shows
		// it, then destroys itself.
		DontDestroyOnLoad(gameObject);
		Application.LoadLevel(StateKeeper.Instance.TitleScreenName);
		
		while(!TitleScreen.Instance)
			yield return 0;
		
		TitleScreen.Instance.Show();
		
		Destroy(gameObject);
	}

    public void ShowNext ()
    {
        // Wraps past the end to 0 and skips locked markers by calling itself again; with 4 markers
        // index 3 moves to 0.
        minfoIndex++;

        if(minfoIndex >= mInfos.Length) {
            minfoIndex = 0;
        }

        if(!mInfos[minfoIndex].Locked) {
            if(!mInfos[minfoIndex].IsShowingDialog)
                mInfos[minfoIndex].ShowDialog();
        }
        else {
            ShowNext();
        }
    }

    public void ShowPrevious ()
    {
        // Mirror of ShowNext: below 0 it wraps to the last marker and skips locked ones.
        minfoIndex--;

        if(minfoIndex < 0) {
            minfoIndex = mInfos.Length - 1;
        }

        if(!mInfos[minfoIndex].Locked) {
            if(!mInfos[minfoIndex].IsShowingDialog)
                mInfos[minfoIndex].ShowDialog();
        }
        else {
            ShowPrevious();
        }
    }

}
