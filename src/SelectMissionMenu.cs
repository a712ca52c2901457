/*
 * Carousel variant of mission picking. For a chosen campaign it builds the container of mission
 * markers under the earth's child object and gives a horizontal layout one item per marker. It
 * then opens the layout at the player's last mission. When an item is picked, the layout calls
 * SelectedIndex, which maps the index to the campaign's mission list and passes that mission to
 * ChooseLevel. FocusedOnIndex keeps exactly one marker highlighted. ChooseLevel stores the mission
 * and reports its English name to GameEventsManager. It then disables this component, so Escape no
 * longer fires, and loads HangarScreen through LoadingScreen.
 */
using UnityEngine;

// New Select Mission 
//
// This select mission is meant to support infinite missions, no pagination of campaigns
// is needed anymore.

public class SelectMissionMenu : MonoBehaviour {

	public MELVOLIO.UIListHorizontalLayout layout;
	public RotateDragSphere earth;

	public Transform 	lookAt;
	
	Campaign			currentCampaign;
	MInfoContainer		currentContainer;
	
	public UnityEngine.Events.UnityEvent onShow;
	public UnityEngine.Events.UnityEvent onHide;
	
	public UnityEngine.Events.UnityEvent onLoading;
	
	public UnityEngine.Events.UnityEvent onBack;
	
	/// <summary>
	/// Starts at 0, so the first focus call removes focus from marker 0 before focusing the new
	/// one.
	/// </summary>
	int lastFocusedIndex;

	public void CampaignSelected (Campaign camp)
	{
		// Delete last campaign
		if(camp != currentCampaign) {
			ClearLastCampaign();
			
			currentContainer = InstantiateMI(camp.infoContainerPrefab);
			
			var items = CreateBtnItemsData (currentContainer);
			
			layout.Setup (items,SelectedIndex);
		}
		
		currentCampaign = camp;
		
		Player.Instance.CurrentCampaignID = camp.id;
		
		Show ();
		
		layout.Show (LastMissionIndex ());
		
	}
	
	public void Show ()
	{
		currentContainer.SetAllActive(true);
		onShow.Invoke ();
	}
	
	public void Hide ()
	{
		currentContainer.SetAllActive(false);
		onHide.Invoke ();
		layout.Hide ();
	}
	
	MInfoContainer InstantiateMI (GameObject pref)
	{
		
		// Instantiate the new container
		GameObject containerInstance = Instantiate(pref);
		Transform cTransf = containerInstance.transform;
		// Parented under the earth's child object so the markers turn with the globe.
		cTransf.parent = earth.childObj.transform;
		cTransf.localPosition = Vector3.zero;
		cTransf.localRotation = Quaternion.identity;
		
		MInfoContainer container = containerInstance.GetComponent<MInfoContainer>();
		container.SetupMI(earth,lookAt,true);
		return container;
		
	}
	
	void ClearLastCampaign ()
	{
		if(currentContainer) {
			currentContainer.Clear ();
			Destroy(currentContainer.gameObject);
		}
		
		layout.Clear ();
	}
	
	System.Collections.Generic.List<MELVOLIO.ItemData> CreateBtnItemsData (MInfoContainer mc)
	{
		System.Collections.Generic.List<MELVOLIO.ItemData> btnItems = new System.Collections.Generic.List<MELVOLIO.ItemData>();
		
		MInfo[] mis = mc.missionInfos;
		
		foreach(MInfo mi in mis) {
			
			MELVOLIO.ItemData bdata = new MELVOLIO.ItemData();
			// Each item carries its MInfo; SelectedIndex uses the same index in the campaign's
			// mission list, so both orders must match.
			bdata.customData = mi;
			
			btnItems.Add (bdata);
		}
		
		return btnItems;
	}
	
	int LastMissionIndex ()
	{
		Vector3 center = Vector3.zero;
		center.x = Screen.width * .5f;
		center.y = Screen.height * .5f;
		int misId = Player.Instance.LastMissionIdByGameMode(StateKeeper.Instance.GameMode);
		// Stays 0 when no marker matches, including when no mission has been played yet (-1).
		int lastIndex = 0;
		
		MInfo[] infos = currentContainer.missionInfos;
		
		for(int i = 0; i < infos.Length; i++) {
			if(infos[i].mission.missionID == misId)
			{
				lastIndex = i;
				break;
			}
		}
		
		return lastIndex;
	}
	
	public void SelectedIndex (int index)
	{
		System.Collections.Generic.List<Mission> currMissionsList = currentCampaign.GetMissionsList ();
		
		// An out-of-range index only logs an error, and nothing is loaded.
		if(index < 0 || index >= currMissionsList.Count) {
			Debug.LogError ("Invalid Index");
			return;
		}
		
		ChooseLevel (currMissionsList[index]);
	}
	
	public void FocusedOnIndex (int index)
	{
		MissionInfo[] infos = currentContainer.GetInfos ();
		
		if(index < 0 || index >= infos.Length) {
			return;
		}

		// The stored index is checked against the current array, which may be shorter than the one
		// it came from.
		if(lastFocusedIndex >= 0 && lastFocusedIndex < infos.Length) {
			infos [lastFocusedIndex].OnFocus (false);
		}

		infos [index].OnFocus (true);

		lastFocusedIndex = index;
		
	}
	
	public void ChooseLevel (Mission mission)
	{
		// Setup mission to choose
		Player.Instance.SetNextMission(mission);
		
		layout.Hide ();
		
		onLoading.Invoke ();
		
		// Disabling stops Update, so Escape cannot trigger Back while the hangar is loading.
		enabled = false;
		
		
		GameEventsManager.Instance.ChoosedMission (mission.GetMissionNameInEnglish ());
		
		LoadingScreen.Instance.LoadSceneLockTime ("HangarScreen");
		
	}
	
	public void ShowLoading ()
	{
		layout.Hide ();
		
		onLoading.Invoke ();
	}
	
	public void Back ()
	{
		Hide ();
		
		onBack.Invoke ();
	}
	
	System.Collections.IEnumerator WaitToChoose ()
	{
		
		yield return new WaitForSeconds(0.5f);
	
		// Load mission
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("HangarScreen");
	}
	
	void Update ()
	{
		if(Input.GetKeyUp (KeyCode.Escape)) {
            Back();
		}
	}
	
}
