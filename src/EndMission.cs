/*
 * Runs the end-of-mission screen. When MissionEnded is called, it freezes gameplay systems and
 * turns the mission result into localized stat lines and a rank badge. It then reveals them step
 * by step on a canvas, or shows a failure message. Start must run first: CheckGameMode picks the
 * tag list for the game mode, and SetSizes sizes the name arrays from it. MissionEnded then
 * localizes names, computes scores (which append values onto those names), stages the scene and
 * takes the clear or fail path, possibly through the ending sequence. On a clear, score is
 * credited and saved, unlocked content may be shown, and Update waits for a tap to load the next
 * scene; a failure goes to the retry prompt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class EndMission : MonoBehaviour {
	/// <summary>
	/// Singleton backing field, assigned in Awake and read through Instance.
	/// </summary>
	static EndMission instance;
	/// <summary>
	/// When true, finishing the campaign for the first time plays EndingSequence before the results
	/// appear.
	/// </summary>
	public bool showEnding = true;
	
	public GameObject ejectedPilot;
	public GameObject badgesPref;
	
	public Rect backgroundRct;
	public Rect statsTextRct;
	
	/// <summary>
	/// Proportional rects; SetSizes converts them to pixel rects in leftColumnRect and
	/// rightColumnRect.
	/// </summary>
	public Rect leftColumnProp;
	public Rect rightColumnProp;
	Rect leftColumnRect;
	Rect rightColumnRect;
	
	public Color bgColor;
	public Color textColor;
	public Color pointsColor;
	public Color titleColor;
	public Color goldColor;
	public Color failingColor;
	public float textProp;
	float txtSize;
	float spacing;
	/// <summary>
	/// Seconds of pause between revealing successive stat elements.
	/// </summary>
	public float showStatsInterval;
	public float yOffset;
	
	public float badgeProp;
	
	/// <summary>
	/// Active tag list, replaced in CheckGameMode by one of the three per-mode arrays; its length
	/// sizes statsNames, yPos and the text instance arrays.
	/// </summary>
	public string[] statsTags;
	public string[] campaignTags;
	public string[] freeflightTags;
	public string[] survivalTags;
	
	public string[] badgeTags;
	public string[] badgesFileNames;
	public Image[] badgesImages;
	string[] badgesNames;
	
	/// <summary>
	/// statsNames and statsScores are parallel: entry i is the label and the value shown in the
	/// same row.
	/// </summary>
	string[] statsNames;
	string[] statsScores;
	
	UIText uiText;
	UIText uiTextCentered;
	
	UITextInstance[] statsNamesInstances;
	UITextInstance[] statsScoresInstances;
	
	List<UISprite> objectsToDeactivate;
	List<UITextInstance> textsToDeactivate;
	
	int[] yPos;
	
	/// <summary>
	/// Running sum of every bonus earned this mission, credited to Player.Score once the results
	/// finish showing.
	/// </summary>
	int totalScoreEarned;
	
	/// <summary>
	/// Index into badgesNames and badgesImages; the score methods clamp it to at least 0.
	/// </summary>
	int badgeIndex;
	public int enemiesKilledBonus;
	public int killstreakBonus;
	public int remainingArmorBonus;
	
	public OcclusionArea occlusion;
	
	public bool endGame;
	/// <summary>
	/// Set only after the results are fully shown, so Update ignores taps before that.
	/// </summary>
	bool waitingConfirm;
	
	public GameObject canvas;
	public GameObject rankPanel;
	public Text missionNameText;
	public Text missionClearText;
	public Text rankText;
	public Text[] statsNamesTexts;
	public Text[] statsScoresTexts;
	public Text[] ffStatsNamesTexts;
	public Text[] ffStatsScoresTexts;
	public IUIShowHide[] statsElements;
	public IUIShowHide[] freeFlightElements;
	public IUIShowHide rankPanelElements;
	public IUIShowHide missionCompletedElements;
	public IUIShowHide touchToProceedElements;
	public IUIShowHide missionFailed;
	/// <summary>
	/// Makes EndAd run its body once even if the ad callback fires more than once.
	/// </summary>
	bool backedFromAd;
	
	public static EndMission Instance {
		get { return instance; }
	}
	
	void Awake() {
		if (instance != null) {
			Destroy (gameObject);
		}
		
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		
		
		// The pilot model is shown only when the airplane was lost; see PrepareScreen.
		ejectedPilot.SetActive(false);
		
		// Must come before SetSizes, because the array sizes are taken from the statsTags chosen
		// here.
		CheckGameMode();
		SetSizes();
		
		// The component stays disabled, so Update does nothing until MissionEnded enables it.
		enabled = false;
		
		waitingConfirm = false;
	}
	
	/// <summary>
	/// Order matters: LocalizeText fills statsNames before CalcScores appends counts to them, and
	/// before FreeFlightScores reads badgesNames.Length.
	/// </summary>
	public void MissionEnded() {
		
		LocalizeText();
		
		EnemyManager.Instance.gameObject.SetActive(false);
		
		MissilePool.Instance.Disable();
		
		CalcScores();
		CreateUI();
		PrepareScreen();
		
		enabled = true;
		
		if (Player.Instance.currentMission.success) {
			// Only the first completion of the campaign marks it completed and may play the
			// ending; replaying the final mission goes straight to MissionClear.
			if (endGame && !Player.Instance.IsCurrentCampaignCompleted) {
				Player.Instance.SetCampaignCompleted();
				
				if (showEnding) {
					// MissionClear is passed as the callback, so the stats appear after the player
					// taps through the ending.
					EndingSequence.Instance.Begin(MissionClear);
				}
				else {
					MissionClear();
				}
			}
			else
				MissionClear();
		}
		else
			MissionFailed();
		
		Player.Instance.RemainingMissiles();
		
		Analytics.Instance.SendMissionResult(Player.Instance.currentMission);
	}
	
	void Update() {
		if (waitingConfirm) {
			// Disabling the component first means one tap triggers exactly one scene load.
			if (Input.GetMouseButtonDown(0)) {
				enabled = false;
				
				touchToProceedElements.Hide();
				
				GameController.Instance.Load(false);
			}
		}
	}
	
	/// <summary>
	/// Stops player control, the cameras, the HUD and scoring, then sets up the closing camera
	/// shot.
	/// </summary>
	void PrepareScreen() {
		MoverController.Instance.enabled = false;
		AirplaneMotion.Instance.enabled = false;
		AirplaneCombat.Instance.enabled = false;
		
		EnemyCameraControl.Instance.Disable();
		MinimapCamera.Instance.OnPause();
		AvatarPlayback.Instance.Disable();
		RadarCamera.Instance.gameObject.SetActive(false);
		
		
		ScreenInput.Instance.Deactivate();
		FollowAirplane.Instance.EndMission();
		
		
		
		ArrowPointerController.Instance.enabled = false;
		HUD.Instance.StopConstantWarning();
		HUD.Instance.Disable();
		LockTarget.Instance.Disable();
		ScoreManager.Instance.Disable();
		
		// A lost airplane hides the plane and plays the pilot camera animation; otherwise the
		// plane is reset to the origin at yOffset height, and the camera is moved 6 + yOffset up
		// and 20 back for a rotating shot.
		if (Player.Instance.CurrentMission.lostAirplane) {	
			
			FollowAirplane.Instance.cam1.GetComponent<Animation>().Play("cameraPilot");
			ejectedPilot.SetActive(true);
			AirplaneMotion.Instance.gameObject.SetActive(false);
		}
		else {
			
			AirplaneMotion.Instance.transform.position = new Vector3(0, yOffset, 0);
			AirplaneMotion.Instance.ResetPlanePosition();
			AirplaneMotion.Instance.transform.rotation = Quaternion.identity;
			FollowAirplane.Instance.transform.Translate(0, 6 + yOffset, -20);
			
			FollowAirplane.Instance.cam1.GetComponent<Animation>().Play("cameraRotating");
		}
		
		MusicController.Instance.MissionEnded(Player.Instance.currentMission.success);
	}
	
	/// <summary>
	/// For any other mode, statsTags keeps the value set in the inspector.
	/// </summary>
	void CheckGameMode() {		
		switch (StateKeeper.Instance.GameMode) {
			case StateKeeper.gameMode.CAMPAIGN:
				statsTags = campaignTags;
				break;
			case StateKeeper.gameMode.FREE_FLIGHT:
				statsTags = freeflightTags;
				break;
			case StateKeeper.gameMode.SURVIVAL:
				statsTags = survivalTags;
				break;
		}
	}
	
	/// <summary>
	/// Free flight has its own element layout; campaign and survival share statsElements.
	/// </summary>
	IUIShowHide[] GetElementsByGameMode() {
		StateKeeper.gameMode gameMode = StateKeeper.Instance.GameMode;
		if (gameMode == StateKeeper.gameMode.FREE_FLIGHT) {
			return freeFlightElements;
		}
		
		return statsElements;
	}
	
	/// <summary>
	/// Rewrites statsNames from the tags each call, which also drops any values appended to them
	/// earlier.
	/// </summary>
	void LocalizeText() {
		for (int i = 0; i < statsTags.Length; i++) {
			statsNames[i] = Localization.GlobalStr(statsTags[i]);
		}
		
		badgesNames = new string[badgeTags.Length];
		for (int i = 0; i < badgeTags.Length; i++) {
			badgesNames[i] = Localization.GlobalStr(badgeTags[i]);
		}
	}
	
	/// <summary>
	/// Example: a left column 300 px high with 6 stats gives a spacing of 50 px, and a textProp of
	/// 0.05 gives a txtSize of 15.
	/// </summary>
	void SetSizes() {
		statsTextRct = RectUtility.PropToRect(statsTextRct);
		
		leftColumnRect = RectUtility.PropToRect(leftColumnProp);
		rightColumnRect = RectUtility.PropToRect(rightColumnProp);
		
		statsNames = new string[statsTags.Length];
		int length = statsNames.Length;
		yPos = new int[length];
		
		statsNamesInstances = new UITextInstance[length];
		
		spacing = leftColumnRect.height / length;
		txtSize = textProp * leftColumnRect.height;
	}
	
	/// <summary>
	/// Converts backgroundRct in place and turns badgeProp into pixels; for example, 0.1 of an 800
	/// px background is 80 px. Both are used by MissionClearStatsOld.
	/// </summary>
	void CreateUI() {
		backgroundRct = RectUtility.PropToRect(backgroundRct);
		
		uiText = new UIText(UIManager.Instance.uiText, "Arimo", "Arimo_0.png");
		uiText.alignMode = UITextAlignMode.Left;
		
		uiTextCentered = new UIText(UIManager.Instance.uiText, "Arimo", "Arimo_0.png");
		uiTextCentered.alignMode = UITextAlignMode.Center;
		
		badgeProp = backgroundRct.width * badgeProp;
	}
	
	void MissionClear() {
		canvas.SetActive(true);
		// Started by name, so it can also be stopped by name with StopCoroutine.
		StartCoroutine("MissionClearStats");
	}

	/// <summary>
	/// Fills the texts, shows each element after a pause of showStatsInterval, then the rank panel
	/// and the completion banner, then calls FinishedDisplaying. The chosen text arrays need at
	/// least statsNames.Length entries.
	/// </summary>
	IEnumerator MissionClearStats() {
		missionNameText.text = MissionManager.Instance.CurrentMission.missionName;
		missionClearText.enabled = true;
		
		Text[] statsNamesTxt = statsNamesTexts;
		Text[] statsScoresTxt = statsScoresTexts;
		
		if (StateKeeper.Instance.GameMode == StateKeeper.gameMode.FREE_FLIGHT) {
			statsNamesTxt = ffStatsNamesTexts;
			statsScoresTxt = ffStatsScoresTexts;
		}
		
		for (int i = 0; i < statsNames.Length; i++) {
			statsNamesTxt[i].text = statsNames[i];
			statsScoresTxt[i].text = statsScores[i];
		}
		
		rankText.text = Localization.GlobalStr("ING_RANK") + ": " + badgesNames[badgeIndex];
		
		IUIShowHide[] elements = GetElementsByGameMode();
		for (int i = 0; i < elements.Length; i++) {
			elements[i].Show();
			yield return new WaitForSeconds(showStatsInterval);
		}
		
		// A white tint makes the earned badge fully visible.
		badgesImages[badgeIndex].color = Color.white;
		rankPanel.SetActive(true);
		
		rankPanelElements.Show();
		yield return new WaitForSeconds(showStatsInterval);
		
		missionCompletedElements.Show();
		yield return new WaitForSeconds(showStatsInterval);
		
		FinishedDisplaying();
	}
	
	
	/// <summary>
	/// Draws the same results with UIText instances instead of the canvas. Rows are stacked by
	/// spacing, and the last row is drawn in gold. Badges sit in a horizontal row, with the
	/// unearned ones faded to alpha 0.1. It then credits the score and shows an ad, with EndAd as
	/// the return callback.
	/// </summary>
	IEnumerator MissionClearStatsOld() {
		objectsToDeactivate = new List<UISprite>();
		textsToDeactivate = new List<UITextInstance>();
		
		UITextInstance misComp = uiText.addTextInstance(MissionManager.Instance.CurrentMission.missionName + "\n\n" + Localization.GlobalStr("ING_MISS_CLEAR"), 0, 0, txtSize);
		misComp.positionFromCenter(-0.4f, 0);
		misComp.color = titleColor;
		
		textsToDeactivate.Add(misComp);
		
		// Every row except the last pauses after its name and after its score; the last row is
		// built below in gold with a bounce.
		for (int i = 0; i < statsNames.Length-1; i++) {
			yPos[i] = (int)(leftColumnRect.y + spacing * i);
			
			statsNamesInstances[i] = uiText.addTextInstance(statsNames[i], (int)leftColumnRect.x, yPos[i], txtSize);
			statsNamesInstances[i].color = textColor;
			statsNamesInstances[i].zIndex = -10;
			yield return new WaitForSeconds(showStatsInterval);
			
			statsScoresInstances[i] = uiText.addTextInstance(statsScores[i], (int)rightColumnRect.x, yPos[i], txtSize);
			statsScoresInstances[i].color = pointsColor;
			statsScoresInstances[i].scaleFromTo(showStatsInterval*0.8f, new Vector3(1.5f, 1.5f, 1.5f), misComp.scale, Easing.Circular.easeOut);
			yield return new WaitForSeconds(showStatsInterval);
			
			textsToDeactivate.Add(statsNamesInstances[i]);
			textsToDeactivate.Add(statsScoresInstances[i]);
		}
		
		int index = statsNames.Length-1;
		yPos[index] = (int)(leftColumnRect.y + spacing * index);
		statsNamesInstances[index] = uiText.addTextInstance(statsNames[index], (int)leftColumnRect.x, yPos[index], txtSize);
		statsNamesInstances[index].color = goldColor;
		
		statsScoresInstances[index] = uiText.addTextInstance(statsScores[index], (int)rightColumnRect.x, yPos[index], txtSize);
		statsScoresInstances[index].color = goldColor;
		
		statsScoresInstances[index].autoRefreshPositionOnScaling = false;
		statsScoresInstances[index].scaleTo(0.5f, new Vector3(1.5f, 1.5f, 1.5f), Easing.Bounce.easeOut);
		
		textsToDeactivate.Add(statsNamesInstances[index]);
		textsToDeactivate.Add(statsScoresInstances[index]);
		
		float yRnk = yPos[index] + 0.2f*yPos[index];
		misComp = uiTextCentered.addTextInstance(Localization.GlobalStr("ING_RANK") + ": " + badgesNames[badgeIndex], 0, 0, txtSize);
		misComp.positionFromCenter(0.13f, 0);
		
		textsToDeactivate.Add(misComp);
		
		UIHorizontalLayout layout = new UIHorizontalLayout(0);
		layout.beginUpdates();
		for (int i = 0; i < badgesFileNames.Length; i++) {
			UISprite badge = UIManager.Instance.uiHangarEnd.addSprite(badgesFileNames[i], 0, 0);
			badge.setSize(badgeProp, badgeProp);
			if (i != badgeIndex) {
				Color temp = badge.color;
				temp.a = 0.1f;
				badge.color = temp;
			}
			layout.addChild(badge);
			objectsToDeactivate.Add(badge);
		}
		layout.zIndex = -10;
		layout.positionFromCenter(0.175f, -0.3f);
		layout.endUpdates();
		yield return new WaitForSeconds(0.5f);
		
		misComp = uiTextCentered.addTextInstance((endGame ? Localization.GlobalStr("ING_GAME_COMP") : Localization.GlobalStr("ING_MISS_COMP")), 0, 0, txtSize + txtSize*0.5f);
		misComp.positionFromCenter(0.35f, 0);
		
		misComp.autoRefreshPositionOnScaling = false;
		misComp.scaleFromTo(0.5f, new Vector3(1.5f, 1.5f, 1.5f), misComp.scale, Easing.Bounce.easeOut);
		
		textsToDeactivate.Add(misComp);
		yield return new WaitForSeconds(2);
		
		misComp = uiTextCentered.addTextInstance(Localization.GlobalStr("ING_TOUCH"), 0, 0, txtSize);
		misComp.scaleFromTo(0.5f, new Vector3(1.5f, 1.5f, 1.5f), misComp.scale, Easing.Circular.easeOut);
		misComp.positionFromCenter(0.4f, 0);	
		
		textsToDeactivate.Add(misComp);
		
		// The same crediting and saving as in FinishedDisplaying.
		Player.Instance.Score += totalScoreEarned;
		if (StateKeeper.Instance.GameMode == StateKeeper.gameMode.FREE_FLIGHT) {
			Player.Instance.AddMissionResult(badgeIndex, FreeFlightManager.Instance.GetTime());
		}
		else {
			Player.Instance.AddMissionResult(badgeIndex);
		}
		
		Player.Instance.SaveStatus();
		
		UIManager.Instance.uiGameplay.gameObject.SetActive(false);
		UIManager.Instance.uiText.gameObject.SetActive(false);
		UIManager.Instance.uiHangarEnd.gameObject.SetActive(false);
		
		// EndAd restores the UI roots hidden just above once the ad closes.
		GameController.Instance.ShowAd(EndAd, string.Empty);
	}
	
	
	/// <summary>
	/// Credits the score and records the badge (and, in free flight, the time), saves, then checks
	/// for unlocked content.
	/// </summary>
	void FinishedDisplaying() {
		Player.Instance.Score += totalScoreEarned;
		if (StateKeeper.Instance.GameMode == StateKeeper.gameMode.FREE_FLIGHT) {
			Player.Instance.AddMissionResult(badgeIndex, FreeFlightManager.Instance.GetTime());
		}
		else {
			Player.Instance.AddMissionResult(badgeIndex);
		}
		
		Player.Instance.SaveStatus();
		
		CheckUnlockContent();
	}
	
	void MissionFailed() {
		canvas.SetActive(true);
		StartCoroutine("MissionFailing");
	}
	
	/// <summary>
	/// Shows the failure elements for 2 seconds before the retry prompt.
	/// </summary>
	IEnumerator MissionFailing() {
		missionFailed.Show();
		yield return new WaitForSeconds(2);
		
		CheckRetry();
	}
	
	IEnumerator MissionFailingOld() {
		objectsToDeactivate = new List<UISprite>();
		
		UITextInstance misFail = uiTextCentered.addTextInstance(Localization.GlobalStr("ING_M_FAIL"), 0, 0, txtSize + txtSize*0.5f);
		misFail.color = failingColor;
		misFail.positionCenter();
		misFail.autoRefreshPositionOnScaling = false;
		misFail.scaleFromTo(1.5f, new Vector3(1.5f, 1.5f, 1.5f), misFail.scale, Easing.Circular.easeOut);
		
		yield return new WaitForSeconds(2);
		
		CheckRetry();
	}
	
	/// <summary>
	/// If content was unlocked, the canvas is hidden while it is shown, and BackFromNewContent
	/// restores it; either way the screen ends up waiting for a tap.
	/// </summary>
	void CheckUnlockContent() {
		if (NewContentController.Instance.ContentUnlocked()) {
			canvas.SetActive(false);
			NewContentController.Instance.ShowNewContent(BackFromNewContent);
		}
		else {
			touchToProceedElements.Show();
			waitingConfirm = true;
		}
	}
	
	void BackFromNewContent() {
		canvas.SetActive(true);
		touchToProceedElements.Show();
		waitingConfirm = true;
	}
	
	/// <summary>
	/// Re-enables the UI roots, then continues on the success or failure path depending on the
	/// mission result.
	/// </summary>
	void EndAd() {
		if (backedFromAd) {
			return;
		}
		
		backedFromAd = true;
		
		Debug.Log("END AD");
		
		UIManager.Instance.uiGameplay.gameObject.SetActive(true);
		UIManager.Instance.uiText.gameObject.SetActive(true);
		UIManager.Instance.uiHangarEnd.gameObject.SetActive(true);
		
		if (Player.Instance.currentMission.success) {
			CheckUnlockContent();
		}
		else {
			CheckRetry();
		}
	}
	
	/// <summary>
	/// Hides every UI root and the canvas before GameController shows the retry choice, whose
	/// answer goes to ConfirmRetry or DeniedRetry.
	/// </summary>
	void CheckRetry() {
		UIManager.Instance.uiGameplay.gameObject.SetActive(false);
		UIManager.Instance.uiText.gameObject.SetActive(false);
		UIManager.Instance.uiHangarEnd.gameObject.SetActive(false);

		canvas.SetActive(false);
		GameController.Instance.CheckRetry(ConfirmRetry, DeniedRetry);
	}
	
	/// <summary>
	/// Reloads the current scene to replay the mission.
	/// </summary>
	void ConfirmRetry() {
		WeaponManager.Instance.Retry();
		Application.LoadLevel(Application.loadedLevel);
	}
	
	/// <summary>
	/// Disabled so that Update cannot start a second load.
	/// </summary>
	void DeniedRetry() {
		enabled = false;
		GameController.Instance.Load(false);
	}
	
	/// <summary>
	/// Survival uses the campaign scoring.
	/// </summary>
	void CalcScores() {		
		switch (StateKeeper.Instance.GameMode) {
			case StateKeeper.gameMode.CAMPAIGN:
				CampaignScores();
				break;
			case StateKeeper.gameMode.FREE_FLIGHT:
				FreeFlightScores();
				break;
			case StateKeeper.gameMode.SURVIVAL:
				SurvivalScores();
				break;
		}
	}
	
	/// <summary>
	/// Fills three rows: mission score, this run's time and best time. The best time is the lower
	/// of the stored time and this run's; for example, 95.2 stored and 88.0 now gives 88.0.
	/// </summary>
	void FreeFlightScores() {
		Mission m = MissionManager.Instance.CurrentMission;
		ScoreManager manager = ScoreManager.Instance;
		MissionResult result = Player.Instance.currentMission;
		
		statsScores = new string[statsNames.Length];
		
		float missionTime = FreeFlightManager.Instance.GetTime();
		float bestTime = Player.Instance.GetMissionTime(m.missionID);
		bestTime = bestTime < missionTime ? bestTime : missionTime;
		
		totalScoreEarned += manager.TotalMissionScore;
		
		statsScores[0] = manager.TotalMissionScore.ToString("N2");
		statsScores[1] = Timer.FormatFloatTime(missionTime);
		statsScores[2] = Timer.FormatFloatTime(bestTime);
		
		// The CalcRank result is treated as 1-based, so it is shifted down by one and clamped at
		// 0.
		badgeIndex = FreeFlightManager.Instance.CalcRank(badgesNames.Length)-1;
		badgeIndex = badgeIndex < 0 ? 0 : badgeIndex;
	}
	
	void SurvivalScores() {
		CampaignScores();
	}
	
	/// <summary>
	/// Fills six rows in order: kills, mission score, killstreak, armor, reward and total, so
	/// statsNames needs at least six entries. It also records the kill percentage, killstreak and
	/// armor into the mission result.
	/// </summary>
	void CampaignScores() {
		Mission m = MissionManager.Instance.CurrentMission;
		ScoreManager manager = ScoreManager.Instance;
		MissionResult result = Player.Instance.currentMission;
		
		statsScores = new string[statsNames.Length];
		statsScoresInstances = new UITextInstance[statsNames.Length];
		
		float lifePercent;
		float lifeNormalized = 0;
		int rank = 0;
		int bonus;
		int killsBonus;
		
		// For example, a KillsProp of 0.75 with an enemiesKilledBonus of 1000 gives 750.
		killsBonus = (int)(m.KillsProp*enemiesKilledBonus);
		totalScoreEarned += killsBonus;
		statsNames[0] = statsNames[0] + "  " + m.KillsBalance;
		statsScores[0] = "$" + killsBonus.ToString("N2");
		
		result.enemiesDestroyed = (int)(m.KillsProp*100);
		
		totalScoreEarned += manager.TotalMissionScore;
		statsScores[1] = "$" + manager.TotalMissionScore.ToString("N2");
		
		bonus = manager.MaxMultiplier;
		statsNames[2] = statsNames[2] + "  " + bonus;
		statsScores[2] = "$" + (killstreakBonus*bonus).ToString("N2");
		totalScoreEarned += killstreakBonus*bonus;
		
		result.killstreak = manager.MaxMultiplier;
		
		lifePercent = AirplaneMotion.Instance.LifePercent;
		lifeNormalized = AirplaneMotion.Instance.LifeNormalized;
		// A full life doubles the armor bonus: with a remainingArmorBonus of 500, a life of 1.0
		// gives 1000 and 0.5 gives 250.
		bonus = (int)(lifeNormalized*remainingArmorBonus);
		if (lifeNormalized == 1)
			bonus += bonus;
		
		statsNames[3] = statsNames[3] + "  " + (int)lifePercent + "%";
		statsScores[3] = "$" + bonus.ToString("N2");
		totalScoreEarned += bonus;
		
		result.remainingArmour = (int)lifePercent;
		
		statsScores[4] = "$" + m.reward.ToString("N2");
		totalScoreEarned += m.reward;
		
		// The total row is written after every bonus, including the reward, has been added.
		statsScores[5] = "$" + totalScoreEarned.ToString("N2");
		
		// Kills add 0 to 3 and armor adds 0 to 2 (2 only at full life), minus 1. For example,
		// KillsProp 0.8 gives 2 and life 0.6 gives 1, for a rank of 2; all kills at full armor
		// gives 4. A negative rank becomes 0.
		rank = (int)(m.KillsProp*3) + (int)(lifeNormalized*2) - 1;
		badgeIndex = rank < 0 ? 0 : rank;
	}
}

/// <summary>
/// Test component that shows its elements one by one, 0.2 s apart, on start.
/// </summary>
public class EndMissionTest : MonoBehaviour {
	public IUIShowHide[] elements;
	
	IEnumerator Start () {
		for (int i = 0; i < elements.Length; i++) {
			yield return new WaitForSeconds(0.2f);
			elements[i].Show();
		}
	}
	
	void Update () {
		
	}
}
