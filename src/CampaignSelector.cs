/*
 * Drives the campaign selection screen. Setup pulls the campaigns for the current game mode, wraps
 * each as item data for the horizontal layout and stores the created buttons in the same order, so
 * one index means the same campaign in available_campaigns, activeButtons and the layout. Start
 * either shows the list or, when the scene was not entered from the start menu, picks the player's
 * current campaign at once. Every pick ends in Choose, while a locked store campaign first goes
 * through a purchase that blocks the panel until the store answers.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using MELVOLIO;

[System.Serializable]
public class CampaignEvent : UnityEvent<Campaign>{}

public class CampaignSelector : MonoBehaviour {

	public bool debug;

	protected bool showing;

	public GameContentController contentController;

	public UIListHorizontalLayout layout;
	public GameObject canvas;
	public GameObject buttonsPanel;

	public UnityEvent onShow;
	public UnityEvent onHide;
	public UnityEvent onBack;
	public CampaignEvent onSelectd;

	public GameObject buttomPref;
	public NewContentWindow alertWindow;

	protected Campaign[] available_campaigns;
	protected List<CampButtom> activeButtons;

	public GameObject lockedWaitingPanel;

	public UIListHorizontalLayout layoutGroup;

	protected bool lockedWaiting;

	protected int lastFocusedIndex;

	// Use this for initialization
	void Start () {
		Setup ();

		if(StateKeeper.Instance.cameFromStartMenu){
			Show ();
		}else{
			ShowSelectedCampaign();
		}
	}

	private void Setup(){
		activeButtons = new List<CampButtom> ();
		available_campaigns = contentController.GetCampaignsByGameMode ();

		// Focus starts on the player's current campaign; GetCampaignIndex falls back to 0 for an
		// empty or unknown ID.
		lastFocusedIndex = contentController.GetCampaignIndex (Player.Instance.CurrentCampaignID);

		List<ItemData> btnItemsData = CreateBtnItemsData (available_campaigns);

		layout.Setup (btnItemsData, Selected);

		// Buttons are read back in campaign order; a layout item that is not a CampButtom is
		// stored as null.
		for (int i = 0; i < available_campaigns.Length; i++) {
			CampButtom btn = layout.GetItemAt(i) as CampButtom;
			activeButtons.Add (btn);
		}
	}

	private void Selected(){
	}

	private void ShowSelectedCampaign(){

		Campaign camp;
		string campID = Player.Instance.CurrentCampaignID;

		if (string.IsNullOrEmpty (campID)) {
			camp = contentController.GetFirstCampaign();
		} else {
			camp = contentController.GetCampaign(campID);
		}
		
		Choose (camp);
	}

	private void Show(){

		// With a single campaign the list is skipped and that campaign is chosen at once, so
		// showing stays false.
		if(available_campaigns.Length == 1){
			Choose(available_campaigns[0]);
			Debug.Log ("one campaign available");
			return;
		} 

		onShow.Invoke ();

		layout.Show(lastFocusedIndex);

		showing = true;
	}

	private void CreateButtom(Campaign campaign, int index){
		GameObject buttonObj = Instantiate (buttomPref);

		if (buttonObj == null) {
			return;
		}

		CampButtom unlockedBtn = buttonObj.GetComponent<CampButtom>();

		if (unlockedBtn == null) {
			return;
		}

		bool avaliable = campaign.IsAvailable();
		
		if (campaign.isNew) {
			unlockedBtn.ShowNewTag();
		}

		buttonObj.transform.parent = buttonsPanel.transform;
		buttonObj.transform.localScale = Vector3.one;

		activeButtons.Add (unlockedBtn);
	}

	private void ResetButtonAt(int index){
		activeButtons [index].Reset ();
	}

	private CampButtom GetButtom(int index){
		return activeButtons [index];
	}

	private void Bought(int index){
		CampButtom btn;
		btn = layout.GetItemAt (index) as CampButtom;

		// Reset comes first because ShowUnlocked does not hide the locked view. The button then
		// shows progress for the campaign at the same index.
		btn.Reset ();

		Campaign camp = available_campaigns [index];

		btn.ShowUnlocked (camp.thumb, camp.MissionsCompletedProportionStr());

		Debug.Log ("Bought");
	}

	private void Hide(){
		onHide.Invoke ();

		showing = false;
	}

	private void Selected(int index){
		Campaign camp = available_campaigns[index];

		// An available campaign is chosen directly or after its warning window, and the confirm
		// sound plays in both cases. A locked one goes to the purchase path with no sound.
		if(camp.IsAvailable()){
			if(camp.showWarningMessage){
				ShowAlertMessage(camp);
			}else{
				Choose(camp);
			}
			AudioHolder.Instance.Confirm();
		}else{
			SelectedLocked(index);
		}
	}

	private void ShowAlertMessage(Campaign camp){
		// Disabling the component stops Update, so Escape cannot go back while the warning is
		// open. The window's callback enables it again before choosing.
		this.enabled = false;

		string title = Localization.GlobalStr ("ING_WARNING");
		string message = "\n\n" + Localization.GlobalStr(camp.l8n_warning_msg_tag);

		WindowMessage.Instance.ShowWithIcon (title, Color.yellow, message, () => {
			this.enabled = true;
			Choose(camp);
		}, WindowMessage.Icon.NUKE);
	}

	private void SelectedLocked(int index){
		Campaign camp = available_campaigns [index];

		// A locked campaign that is not a store item depends on its requisites, and pressing it
		// does nothing.
		if (camp.isIAP) {
			// The waiting panel covers the list and lockedWaiting blocks Escape until the store
			// calls either the success or the failure callback.
			LockPanel (true);

			WeldaNoIAP.Instance.TryBuyItem (camp.IAP_StoreID, () => {
				LockPanel(false);
				Debug.Log("Bought Campaign");
				Bought(index);
			}, () => {
				LockPanel(false);
			});
		}
	}

	private void LockPanel(bool doLock){
		lockedWaiting = doLock;
		lockedWaitingPanel.SetActive (doLock);
	}

	private void Choose(Campaign camp){
		Player.Instance.ChoosedCampaign (camp);
		onSelectd.Invoke (camp);
		
		Hide ();

		// Clearing this flag makes the next Start pick the current campaign directly instead of
		// showing the list.
		StateKeeper.Instance.cameFromStartMenu = false;

		GameEventsManager.Instance.ChoosedCampaign (camp.english_name);
	}

	public void BackToCampaign(){
		// Escape on a hidden selector reopens the list when there is more than one campaign.
		// Otherwise it hides, disables this component and fires onBack.
		if (!showing && available_campaigns.Length > 1) {
			Show();
		} else {
			Hide ();
			this.enabled = false;
			onBack.Invoke ();
		}
	}

	public void FocusedOnIndex(int index){
		// Out-of-range indices are ignored, and the previous button is unfocused only when
		// lastFocusedIndex is still a valid index.
		if (index < 0 || index >= activeButtons.Count ) {
			return;
		}
		
		if (lastFocusedIndex >= 0 && lastFocusedIndex < activeButtons.Count ) {
			activeButtons [lastFocusedIndex].OnFocus (false);
		}

		activeButtons [index].OnFocus (true);
		lastFocusedIndex = index;
	}

	private List<ItemData> CreateBtnItemsData(Campaign[] campaigns){
		List<ItemData> lst = new List<ItemData> ();

		for (int i = 0; i < campaigns.Length; i++) {
			ItemData item = new ItemData();
			item.customData = campaigns[i];
			lst.Add(item);
		}
		return lst;
	}

	// Update is called once per frame
	void Update () {
		// GetKeyUp fires once per key release, and Escape is ignored while a purchase is pending.
		if (Input.GetKeyUp (KeyCode.Escape) && !lockedWaiting) {
			BackToCampaign();
		}
	}
}
