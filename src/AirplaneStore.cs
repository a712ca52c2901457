using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

/** Enables the showcase of new airplanes for sell. */
public class AirplaneStore : MonoBehaviour {
	
	//-----------------------------------------------
	#region "~ Variables ~"
	
	private enum StoreState{
		CLOSED,
		SELLING,
		ALERTING
	}
	
	//-----------------------------------------------	
	private static AirplaneStore instance;
	public static AirplaneStore Instance{
		get{
			return instance;
		}
	}

	//-----------------------------------------------	
	private StoreState state;

	public Rect planeIcnProp;
	private Rect planeIcnRct;
	public int numButtns = 4;
	public float btnSpacing = 0.2f;

	public Rect prevBtnProp;
	private Rect prevBtnRct;
	public Rect nextBtnProp;
	private Rect nextBtnRct;
	public Rect buyBtnProp;
	private Rect buyBtnRect;

	private Rect alreadyHaveRct;
	
	public Rect backProp;
	private Rect backRct;
	
	public Rect moneyProp;
	private Rect moneyRct;
	public Rect moneyTxtRct;
	
	public GUIStyle descriptStl;
	public GUIStyle infoStl;


	public GUIStyle priceStl;
	
	public Rect centerMsgProp;
	public Rect centerArrowProp;

	/////Description:
	
	
	public Rect descriptProp;
	private Rect descriptRct;
	public Rect descriptTextProp;
	
	/////Info:
	
	public Rect infoProp;
	private Rect infoRct;
	public Rect infoTextProp;
	
	/////Price:
	
	public Rect priceProp;
	public Rect priceTxtRct;
	private Rect priceRct;
	
	//-----------------------------------------------
	private float spacing;
	private Rect btnSize;
	private Airplane[] airplanes;
	private int index;
	private int selectedIndx;
	private Airplane selected;
	private GameObject instantiated;
	private TouchButton[] displayingBtns;
	private TouchButton backBtn;
	
	private bool showStatus;
	private bool lockStatus;
	
	public GameObject 	hangarObj;
	public Transform 	planeSpot;
	public UIToolkit 	toolkitText;
	public UIToolkit 	airplaneIcons;
	public UIToolkit 	hangarIcons;
	
	//-----------------------------------------------	
	public GameObject canvas;
	public Button select;
	public Button buy;
	public Button rent;
	private Button currentCenterBtn;
	private UIText uiText;
	private UITextInstance infoValueTxt;
	private UITextInstance priceText;
	
	/////Info:
	private UISprite infoSpt;
	
	/////Price:
	private UISprite priceSpt;
	
	public AudioClip snd_error;
	
	public NewContentWindow planeLockedWindow;
	
	public Material planeMaterial;

	public RectTransform priceTransf;
	public Text priceUiText;
	public Text packMsgUiText;
	public float animXMovement = 140.0f;
	public Text descriptionText;
	private Vector3 descriptionPos;
	public Text infoText;
	public Text infoValueText;
	private Vector3 infoPos;
	private Vector3 pricePos;
	public Image coinImg;
	public Sprite coinSpt;
	public Sprite premiumSpt;

	public GameObject btnStarterPack;

	public GameContentController 		contentController;
	public UnityEvent onShowStats;
	public UnityEvent onHideStats;
	public UnityEvent onNotEnoughCoins;
	public GameObject 	lockedWaitingPanel;
	public GameObject 	moneyObj;
	public Text moneyText;
	protected bool 	lockedWaiting = false;
	#endregion

	//-----------------------------------------------

	#region "~ Properties ~"

	void Awake ( ){
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		this.state = StoreState.CLOSED;
	}
	#endregion

	//-----------------------------------------------
	#region "~ Initialization ~"
	
	private void Start(){
		this.airplanes = PlaneManager.Instance.GetAirplanesComp();
		this.CreateButtons();		
		this.CreateText();
		
		Player p = Player.Instance;		
		this.selectedIndx = p.SlotIndex;
		
		this.canvas.SetActive(false);
		
		this.coinImg.enabled = false;
	}
	
	/** Opens the store. */
	public void ShowStore(){
		instance.state = StoreState.SELLING;		
		AirplaneMenuSelection.Instance.Show ();

		this.canvas.SetActive ( true );
		UpdatePlayerMoney ();
		
		select.enabled = true;
		buy.enabled = true;
		
		if(this.selectedIndx != -1 ){
			AirplaneMenuSelection.Instance.Selected(this.selectedIndx);
			AirplaneMenuSelection.Instance.CenterLayoutOnSelectd();
		}else{
			HideStatus();
		}
	}

	/** Back button event created to be called throught the backstack.
	 * @see backevent() */
	public void Back(){	
		this.canvas.SetActive(false);
		this.state = StoreState.CLOSED;
		this.showStatus = false;
		HideStatus();
		HidePlayerMoney();
		AirplaneMenuSelection.Instance.Hide();
		Hangar.Instance.BackFromPlaneStore();
	}
	
	/** Select button event. Select the plane being shown in the carousel. */
	public void Selected(){
		if(this.state == StoreState.CLOSED){
			return;
		}
		DisableCenterButtonsTemp ();
		this.state = StoreState.CLOSED;
		HideStatus();
		StartCoroutine("Selecting");
		AirplaneMenuSelection.Instance.Hide ();
		AudioHolder.Instance.Confirm();
	}

	/**Disable Selcet and Buy buttons for half a second. */
	private void DisableCenterButtonsTemp(){
		StartCoroutine ("DisableTemp");
	}

	/**Disable for half a second the Select, Buy and Rent buttons. */
	private IEnumerator DisableTemp(){
		buy.enabled = false;
		select.enabled = false;
		rent.enabled = false;
		
		yield return new WaitForSeconds ( 0.5f );
		buy.enabled = true;
		select.enabled = true;
		rent.enabled = true;

	}
	
	/**Selecting Routine; waits 0.5 seconds and activates an actual one (changing the state). */
	private IEnumerator Selecting(){
		yield return new WaitForSeconds(0.5f);
		
		this.state = StoreState.CLOSED;
		
		if(((this.selectedIndx != Hangar.Instance.SlotIndex) || (this.selectedIndx == 0)) && !Hangar.Instance.AlreadyHave(this.selectedIndx)){
			SelectedPlane(Hangar.Instance.SlotIndex);
		}else{
			Hangar.Instance.SetSlot(this.selectedIndx);
		}
		this.showStatus = false;
		Hangar.Instance.SelectAirplane();
		canvas.SetActive(false);
		Airplane airplane = PlaneManager.Instance.GetAirplaneCompByIndex(this.selectedIndx);
		GameEventsManager.Instance.SelectedAirplane( airplane.pName );
	}
	
	#endregion

	//-----------------------------------------------
	#region "~ Updating ~"
	
	private void Update(){
		if(this.state != StoreState.SELLING){
			return;
		}
		
		/* Back when pressing the back button...*/
		if(Input.GetKeyUp(KeyCode.Escape) && !lockedWaiting){
			Back();
		}
	}
	
	#endregion
	//-----------------------------------------------
	#region "~ Buttons ~"
	
	/** Setup all buttons pre-configured position and size. */
	private void SetButtonsSize(){
		this.planeIcnRct = RectUtility.PropToRect(this.planeIcnProp);		
		
		this.spacing = this.btnSpacing * this.planeIcnRct.width;
		
		float divWidth = this.planeIcnRct.width - (this.numButtns * this.spacing);
		
		btnSize.width = divWidth / this.numButtns;
		this.btnSize.height = this.btnSize.width;
		
		this.planeIcnRct.height = this.btnSize.height;
	}
	
	/** Setup buttons and create them. */
	private void CreateButtons(){
		this.SetButtonsSize();
		
		this.displayingBtns = new TouchButton[ this.numButtns ];
		
		this.btnSize.x = this.planeIcnRct.x;
		this.btnSize.y = this.planeIcnRct.y;
		
		for( var i = 0; i < this.numButtns; i++){
			this.displayingBtns[i] = new TouchButton(this.btnSize, null, null );
			this.btnSize.x += this.btnSize.width + this.spacing;
		}

		this.alreadyHaveRct.y = 0f;
		this.alreadyHaveRct.x = 0f;
		this.alreadyHaveRct.width = this.btnSize.width * 0.5f;
		this.alreadyHaveRct.height = this.btnSize.height * 0.5f;
		
		this.nextBtnRct = RectUtility.PropToRect(this.nextBtnProp );
		this.prevBtnRct = RectUtility.PropToRect(this.prevBtnProp);
		
		this.backRct = RectUtility.PropToRect( this.backProp );
		this.backRct.width = this.backRct.height;
		
		this.buyBtnRect = RectUtility.PropToRect(this.buyBtnProp );
		this.buyBtnRect.x = (Screen.width * 0.5f) - (this.buyBtnRect.width * 0.5f);

		select.gameObject.SetActive ( false );
		rent.gameObject.SetActive ( false );
		currentCenterBtn = buy;
		currentCenterBtn.gameObject.SetActive ( false );
		
		this.infoRct = RectUtility.PropToRect(this.infoProp);
		this.descriptRct = RectUtility.PropToRect(this.descriptProp);
		
		this.moneyRct = RectUtility.PropToRect(this.moneyProp);
		this.priceRct = RectUtility.PropToRect(this.priceProp);
		this.priceTxtRct = RectUtility.PropToRect(this.priceTxtRct);
		
		
		this.centerMsgProp = RectUtility.PropToRect( this.centerMsgProp );
		this.centerArrowProp = RectUtility.PropToRect( this.centerArrowProp );
	}
	#endregion
	//-----------------------------------------------

	#region "~ Text ~"
	private void CreateText(){
		this.descriptTextProp = RectUtility.PropToRect( this.descriptTextProp );
		this.infoTextProp = RectUtility.PropToRect( this.infoTextProp );
		this.uiText = new UIText( this.toolkitText, "Arimo", "Arimo_0.png" );
		this.uiText.wrapMode = UITextLineWrapMode.JustBoundaries;
		this.uiText.lineWrapWidth = this.descriptTextProp.width;
	}
	#endregion

	//-----------------------------------------------	
	#region "~ Plane Selection - Instatiation ~"
	
	/** Select the plane by its index in the list. */
	public void SelectedPlane( int idx ){
		if((idx == this.selectedIndx) && this.showStatus ){
			return;
		}
		
		Airplane newSelected = PlaneManager.Instance.GetAirplaneCompByIndex(idx);
		int oldSelected = this.selectedIndx;
		this.selectedIndx = idx;
		this.selected = newSelected;
		
		
		
	if(oldSelected == this.selectedIndx){
			StopCoroutine("Hiding");
			ShowStatus();
		}else{
			HideStatus();
			StopCoroutine("ShowPlane");
			StartCoroutine("ShowPlane");
		}
	}

	/**	Unavailable Plane. */
	public void PlaneUnavailable( int idx ){
		Airplane p = PlaneManager.Instance.GetAirplaneCompByIndex( idx );
		PlaneUnavailable ( p );		
	}

	/** Called if the plane is locked or not the app IAP(?) airplane is elegible to be bought. */
	public void PlaneUnavailable( Airplane airp ){
		this.state = AirplaneStore.StoreState.ALERTING;
		AirplaneMenuSelection.Instance.Hide ();
		HideStatus();
		string planeMesg = string.Empty;
		if( airp.isAvailable ){
//			Show the is locked message
			this.planeLockedWindow.msgTitle = Localization.GlobalStr ( "HANG_AIRP_LKD" );
			planeMesg = " " + airp.pName + " " + Localization.GlobalStr ( "HANG_AIRP_LKD_MSG" ) + "\n\n";
			
//			Get the airplane id and check how many missions are required to be complete.
			int[] missions = airp.MissionPreRequisite;
			bool campaignSet = false;
			for(int i = 0; i < missions.Length; i++) {
				Mission m = MissionManager.Instance.GetMissionByID(missions[i] );
				m.LocalizeStrings();
				if(!campaignSet){
					planeMesg += "\n\n" + Localization.GlobalStr( "HANG_CAMPAIGN" ) + ":\n"+ m.CampaignName + "\n\n" + Localization.GlobalStr( "HANG_MISSION" ) + ":";
					campaignSet = true;
					
				}
				planeMesg += "\n" + m.missionName;
			}
			this.planeLockedWindow.msgText = planeMesg;
			this.planeLockedWindow.Show(this.BackFromPlaneLockedWindow);
		} else {
			AdMessage.Instance.Show( BackFromPlaneLockedWindow, airp.pName );
		}

		GameEventsManager.Instance.TriedToBuyLockedAirplane (airp.pName);
	}
	
//	Show again the Plane Store canvas when leaving the locked window
	public void BackFromPlaneLockedWindow() {
		AirplaneMenuSelection.Instance.Show ();
		ShowStatus();
		this.state = AirplaneStore.StoreState.SELLING;
		this.canvas.SetActive(true);
	}


	/** Instantiate and place the plane at the center of the store, in the given idx. */
	public void InstantiatePlane( int idx ){	
		this.selectedIndx = idx;
		Destroy(this.instantiated);
		this.instantiated = PlaneManager.Instance.InstantiateByIndex( this.selectedIndx );
		
		Transform tr = this.instantiated.transform;
		tr.parent = this.planeSpot.transform;
		tr.localPosition = Vector3.zero;
		tr.localRotation = Quaternion.identity;
		tr.Translate(0.0f, PlaneManager.Instance.GetAirplaneObjByIndex(this.selectedIndx ).transform.position.y, 0.0f, Space.World );
		
		selected = this.instantiated.GetComponent<Airplane>();
		selected.ShowLangindGears();
	}
	#endregion

	#region "Plane Animation"
	/** A simple Up-and-down animation. */
	private IEnumerator ShowPlane(){
		AnimationState animDown = this.hangarObj.GetComponent<Animation>()["down"];
		AnimationState animUp = this.hangarObj.GetComponent<Animation>()["up"];

		animDown.speed = 2f;
		animUp.speed = 2f;

		float downLenght = animDown.length * 0.5f;
		float upLenght = animUp.length * 0.5f;

		
		if(this.hangarObj.GetComponent<Animation>().IsPlaying("down") ){
			yield return new WaitForSeconds( downLenght - this.hangarObj.GetComponent<Animation>()["down"].time );
		}else if(this.hangarObj.GetComponent<Animation>().IsPlaying("up") ){
			yield return new WaitForSeconds( upLenght - this.hangarObj.GetComponent<Animation>()["up"].time );
			this.hangarObj.GetComponent<Animation>().Play("down");
			yield return new WaitForSeconds( downLenght );
		}else{
			this.hangarObj.GetComponent<Animation>().Play("down");
			yield return new WaitForSeconds( downLenght );
		}
		
		Destroy(this.instantiated);
		
		InstantiatePlane(this.selectedIndx);
		
		this.hangarObj.GetComponent<Animation>().Play("up");
		
		if(!this.showStatus && this.state == AirplaneStore.StoreState.SELLING){
			ShowStatus();
		}
		
		yield return new WaitForSeconds( upLenght * 0.6f);
	}
	#endregion

	#region "~ Status ~"
	/** Show a description, info, and price for the plane on the carousel. */
	public void ShowStatus(){
		this.showStatus = true;
		StopCoroutine("Hiding");
		
		this.descriptionText.text = this.selected.Description;
		Vector3 descriptInitialPosition = new Vector3( descriptionPos.x,descriptionPos.y,descriptionPos.z);
		descriptInitialPosition.x -= animXMovement;
		
		string[] info = this.selected.ToPairString();
		infoText.text = info[0];
		infoValueText.text = info[1];

		Vector3 infoInitialPosition = new Vector3( infoPos.x,infoPos.y,infoPos.z);
		infoInitialPosition.x += animXMovement;
		this.currentCenterBtn.gameObject.SetActive (false);
		if ( this.selected.costCoins ) {
			if (AirplaneRental.Instance.IsAirplaneRented ( this.selected ))
				currentCenterBtn = select;
			else
				currentCenterBtn = rent;
		} else {
			if (Hangar.Instance.AlreadyHave (this.selectedIndx))
				currentCenterBtn = select;
			else
				currentCenterBtn = buy;
		}
		this.currentCenterBtn.gameObject.SetActive ( true );
		onShowStats.Invoke ();
		ShowPrice ( );
	}

	/** Shows the current selected plane's price. */
	private void ShowPrice(){
		int indx = StateKeeper.Instance.freeAirplane;
		this.priceUiText.enabled = true;
		this.packMsgUiText.enabled = false;
		if (selected.id == indx) {
			priceUiText.text = " - - - - - - ";
		} else if (selected.isIAP) {
			this.coinImg.sprite = premiumSpt;
			this.coinImg.enabled = true;
			if (WeldaNoIAP.HasAirplane (this.selected.IAP_StoreID)) {
				priceUiText.text = "<color=#fefe86> - - - - - - </color>";
			} else {
				int fontSize = priceUiText.cachedTextGenerator.fontSizeUsedForBestFit;
				int mainFntSize = fontSize + (int)(0.2f * fontSize);
				int packFntSize = (int)(0.6f * fontSize);
				priceUiText.text = "" + Localization.GlobalStr( "HANG_PRICE" ) + ": <color=#fefe86>" + this.selected.PriceStr +
					"</color>";
			}
		} else if (selected.costCoins) {
			this.coinImg.sprite = coinSpt;
			this.coinImg.enabled = true;
			if ( AirplaneRental.Instance.IsAirplaneRented ( this.selected ) )
				priceUiText.text = Localization.GlobalStr ( "RENTED" );
			else
				priceUiText.text = Localization.GlobalStr ( "RENT" ) + ":  " + selected.coinsPrice;
		} else {
			priceUiText.text = Localization.GlobalStr ( "HANG_PRICE" ) + ": $" +  selected.Price.ToString ("N2");
		}
		priceTransf.gameObject.SetActive ( true );
	}
	
	/** Hide the selected plane's info. */
	private void HideStatus(){
		this.showStatus = false;
		
		Vector3 descriptToPos = new Vector3( descriptionPos.x,descriptionPos.y,descriptionPos.z);
		descriptToPos.x -= animXMovement;

		Vector3 infoToPos = new Vector3( infoPos.x,infoPos.y,infoPos.z);
		infoToPos.x += animXMovement;

		Vector3 priceToPos = new Vector3( pricePos.x,pricePos.y,pricePos.z);
		priceToPos.x -= animXMovement;

		onHideStats.Invoke ();
		HidePrice ( );
		
		StartCoroutine("Hiding");
	}

	/** Hide the plane's price. */
	private void HidePrice(){
		this.coinImg.enabled = false;
		priceTransf.gameObject.SetActive ( false );
	}
	
	/** Sets the center button to be disabled after a short delay. */
	private IEnumerator Hiding(){
		yield return new WaitForSeconds(0.1f);
		
		this.currentCenterBtn.gameObject.SetActive ( false );
	}
	#endregion

	#region "~ Buy ~"
	/** Verifies both the money and the needed ranking. */
	public void CheckBuy(){
		DisableCenterButtonsTemp ();
		Airplane p = PlaneManager.Instance.GetAirplaneCompByIndex(this.selectedIndx);
		if (p.isIAP) {
			this.IAPBuy (p);
			return;
		}

		if(PlaneManager.Instance.CheckRequisites(this.selectedIndx) ){
			this.Buy();
			return;
		}
		this.PlaneUnavailable (p);
	}

	/**In App Purchase method to buy the specified airplane.
	 * @param {Airplane} airp The airplane to be bought */
	private void IAPBuy(Airplane airp){
		LockPanel ( true );
		WeldaNoIAP.Instance.TryBuyAirplane( airp.IAP_StoreID, ConfirmedPurchased, DeniedPurchased );
	}

	/**IAP callback if the purchase was confirmed. */
	private void ConfirmedPurchased (){
		LockPanel ( false );
		Hangar.Instance.PlaneBrought( this.selectedIndx );		
		AirplaneMenuSelection.Instance.AddCheckmark ( this.selectedIndx );
		Selected ();
		AudioHolder.Instance.Cash ();
		Airplane p = PlaneManager.Instance.GetAirplaneCompByIndex(this.selectedIndx);
		GameEventsManager.Instance.BoughtAirplane (p.pName);
	}

	/**IAP callback method if the purchase failed. */
	private void DeniedPurchased ( ){
		LockPanel ( false );
		Debug.Log ("Denied Purchased");
		AirplaneMenuSelection.Instance.Show ();
	}

	/**Toggle lock state of the plane store buttons.
	 * @param {boolean} doLock True if the buttons need to be disabled. */
	private void LockPanel( bool doLock ){
		lockedWaiting = doLock;
		lockedWaitingPanel.SetActive ( doLock );
		if ( doLock ) {
			AirplaneMenuSelection.Instance.Hide();
		} else {
			AirplaneMenuSelection.Instance.Show();
		}
	}

	/**Show Starter Pack window. */
	public void ShowStarterPackStore(){
		AirplaneMenuSelection.Instance.Hide ( );
		StarterPackStore.Instance.Show( ConfirmStarterPackPurchaseNotSelected, DeniedPurchased);
	}

	/** Starter pack purchase callback; refreshes the selection menu and the player money. */
	private void ConfirmStarterPackPurchaseNotSelected ( ){
		AirplaneMenuSelection.Instance.Reset ();
		AirplaneMenuSelection.Instance.Show ();
		UpdatePlayerMoney ();
		btnStarterPack.SetActive ( false );
	}
	/** Verify the money, bought the plane, checked mark it and then call "Selected". */
	public void Buy(){
		if( Player.Instance.Score >= this.selected.price  ){
			Hangar.Instance.PlaneBrought( this.selectedIndx );
			Player.Instance.Score -= (int)this.selected.price;
			AirplaneMenuSelection.Instance.AddCheckmark ( this.selectedIndx );
			UpdatePlayerMoney();
			GameEventsManager.Instance.BoughtAirplane (this.selected.pName);
			Selected();
			AudioHolder.Instance.Cash();
		}else {			
			NotEnoughMoney();
			GameEventsManager.Instance.NotEnoughtMoneyToBuy ( this.selected.pName );
		}
	}
	#endregion

	#region "~Rent~"

	/** Checks if the player has enough coins, rents the airplane and selects it immediately from the store. */
	public void CheckRent(){
		DisableCenterButtonsTemp ();
		if (AirplaneRental.Instance.TryRentAirplane ( this.selected )) {
			Hangar.Instance.PlaneRented( this.selectedIndx );
			UpdatePlayerMoney();
			Selected();
			AudioHolder.Instance.Cash();
		} else {
			NotEnoughCoins ( );
		}
	}
	#endregion

	#region "~ Money ~"
	/** Hide the store along the player money. */
	public void Hide(){
		this.enabled = false;
		AirplaneMenuSelection.Instance.Hide ();
		this.HideStatus ();
		HidePlayerMoney ();
		canvas.SetActive ( false );
	}
	
	/** Go back from other app's store.
	 * Show the store again, along the plane. */
	public void BackFromStore(){
		this.enabled = true;
		canvas.SetActive ( true );
		AirplaneMenuSelection.Instance.Show ();
		ShowStatus ();
		ShowPlayerMoney ();
	}
	
	/** Make sure that if a new airplane pack has been bought, it will be updated immediately. */
	public void UpdateStatus(){
		AirplaneMenuSelection.Instance.Reset ();
		UpdatePlayerMoney ();
	}

	/**Select button callback method. */
	public void SelectBtnAct(){
		AudioHolder.Instance.Confirm ();
		Selected ();
	}
	/** update the player total game money. */
	public void UpdatePlayerMoney(){						
		moneyText.text = "$" + Player.Instance.Score.ToString ("N2");
	}

	/** Deactivate game object that account for the player total game money. */
	public void HidePlayerMoney(){
		moneyObj.SetActive ( false );
	}

	/** Activate game object that account for the player total game money. */
	public void ShowPlayerMoney(){
		moneyObj.SetActive ( true );
	}
	
	/*	SFX */
	/**	Play the error sound and blink the money text */
	public void NotEnoughMoney(){
		if(this.alertingNoMoney){
			return;
		}
		
		this.GetComponent<AudioSource>().clip = this.snd_error;
		this.GetComponent<AudioSource>().Play();
		StartCoroutine("BlinkMoney");
	}

	/**	Raises the not-enough-coins event. */
	public void NotEnoughCoins( ){
		onNotEnoughCoins.Invoke ();
	}

	private bool alertingNoMoney = false;
	/**	Blink colors between red and white for money text. */
	private IEnumerator BlinkMoney(){
		this.alertingNoMoney = true;
		for(int i = 0; i < 5; i++){
			this.moneyText.color = (i % 2 == 0)? Color.red: Color.white;
			yield return new WaitForSeconds(0.15f);
		}
		this.moneyText.color = Color.white;		
		this.alertingNoMoney = false;
	}
	#endregion
	
}
