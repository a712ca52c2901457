/*
 * Receives the game's events in a lazily created singleton that survives scene loads. Every event
 * is written to the log, and those the game services know (missions, five stars, airplanes bought,
 * campaigns, kills) are handed on to them. Failed missions in a row are counted until a mission is
 * completed.
 */
using UnityEngine;

/// <summary>
/// Every method writes one log line. Only missions, five stars, airplanes bought, campaigns and
/// kills reach the game services.
/// </summary>
public class GameEventsManager : MonoBehaviour
{
	private static GameEventsManager instance;

	public static GameEventsManager Instance
	{
		get
		{
			// The first access creates the object. AddComponent runs Awake at once, and Awake sets
			// instance, keeps the object across scene loads and sets up the game services.
			if (instance == null)
			{
				GameObject go = new GameObject("GameEventsManager");
				instance = go.AddComponent<GameEventsManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// This is kept only in memory. For example, fail, fail, complete leaves it at 2 and then at 0.
	/// </summary>
	private int consecutiveMissionsFailed;

	public int ConsecutiveMissionsFailed
	{
		get { return consecutiveMissionsFailed; }
	}

	public IFOGameServices GameServices
	{
		// Each access goes through GPlay.Instance, which creates the GPlay object when it is first
		// needed.
		get { return GPlay.Instance; }
	}

	void Awake()
	{
		// A second manager, for example one placed in a scene, destroys its own GameObject. The
		// return keeps it from setting up the services a second time.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);
		GameServices.Setup();
	}

	void Log(string evt, params string[] values)
	{
		// Values are joined after the event name. For example, QuitMission with M1 and A2 logs
		// "Game event: QuitMission (M1, A2)". With no values, params gives an empty array, so only
		// the name is logged.
		Debug.Log("Game event: " + evt + (values.Length > 0 ? " (" + string.Join(", ", values) + ")" : string.Empty));
	}

	public void OpenedGame() { Log("OpenedGame"); }
	public void QuitGame() { Log("QuitGame"); }
	public void SelectedGameMode(string mode) { Log("SelectedGameMode", mode); }
	public void ChoosedCampaign(string campaign) { Log("ChoosedCampaign", campaign); }
	public void ChoosedMission(string mission) { Log("ChoosedMission", mission); }
	public void ChoosedControlType(string control) { Log("ChoosedControlType", control); }
	public void OpenedAboutScreen() { Log("OpenedAboutScreen"); }
	public void OpenedLink(string url) { Log("OpenedLink", url); }
	public void OpenedInternalAdMessage(string msg) { Log("OpenedInternalAdMessage", msg); }
	public void LoggedInGooglePlay() { Log("LoggedInGooglePlay"); }

	public void OpenedIAPStore() { Log("OpenedIAPStore"); }
	public void ClosedIAPStore() { Log("ClosedIAPStore"); }
	public void BeginIapPurchese(string item) { Log("BeginIapPurchese", item); }
	public void ConfirmedIapPurchase(string item) { Log("ConfirmedIapPurchase", item); }

	public void SelectedAirplane(string airplane) { Log("SelectedAirplane", airplane); }
	public void TriedToBuyLockedAirplane(string airplane) { Log("TriedToBuyLockedAirplane", airplane); }
	public void NotEnoughtMoneyToBuy(string airplane) { Log("NotEnoughtMoneyToBuy", airplane); }

	public void BoughtAirplane(string airplane)
	{
		Log("BoughtAirplane", airplane);
		GameServices.AirplaneBought(airplane);
	}

	public void SkippedBreafing() { Log("SkippedBreafing"); }
	public void WentToMissionWithoutAmmo() { Log("WentToMissionWithoutAmmo"); }
	public void BeganMission(string mission) { Log("BeganMission", mission); }
	public void QuitMission(string mission, string airplane) { Log("QuitMission", mission, airplane); }
	public void Died(string mission, string airplane) { Log("Died", mission, airplane); }
	public void DivedDown(string mission, string airplane, string control) { Log("DivedDown", mission, airplane, control); }
	public void RetriedMissionFailed(string mission, string airplane) { Log("RetriedMissionFailed", mission, airplane); }
	public void DidNotRetriedMissionFailed(string mission, string airplane) { Log("DidNotRetriedMissionFailed", mission, airplane); }
	public void SkippedMission(string mission, string airplane) { Log("SkippedMission", mission, airplane); }

	public void MissionFailed(MissionResult result)
	{
		// Failures count up with no limit until a completed mission resets the count.
		consecutiveMissionsFailed++;
		Log("MissionFailed", result.missionName, result.airplaneName);
	}

	public void MissionCompleted(MissionResult result)
	{
		consecutiveMissionsFailed = 0;
		Log("MissionCompleted", result.missionName, result.airplaneName, result.rank.ToString());
		GameServices.MissionCompleted(result.missionID);

		// The mission's own achievement is unlocked only when the result names one.
		if (!string.IsNullOrEmpty(result.achievementID))
		{
			GameServices.UnlockAchievement(result.achievementID);
		}
	}

	public void GotFiveStar()
	{
		Log("GotFiveStar");
		GameServices.GotFiveStar();
	}

	public void FinishedCampaign(string campaign)
	{
		Log("FinishedCampaign", campaign);
		GameServices.CampaignCompleted(campaign);
	}

	public void EnemyKilled(EnemyKilledEvent evt)
	{
		Log("EnemyKilled");
		// The generic kill is reported before the check, so it counts even when the event is null
		// or not valid.
		GameServices.GenericEnemyKilled();

		if (evt == null || !evt.IsValid())
			return;

		foreach (AchievementsInfo info in evt.achievements)
		{
			if (info == null || info.AchievementIDs == null)
				continue;

			if (info.isMultipleSteps)
			{
				// The whole ID array and the step totals go over in one call. GPlay pairs them by
				// index and raises a stored counter per ID. For example, a total of 10 on the
				// third kill reports 30%.
				GameServices.EnemyKilledStep(info.AchievementIDs, info.steps);
			}
			else
			{
				foreach (string id in info.AchievementIDs)
				{
					// A single-step achievement is unlocked at 100% on every kill of this enemy,
					// not only the first.
					GameServices.KeyEnemyKilled(id);
				}
			}
		}
	}

	/// <summary>
	/// The tutorial events are only logged.
	/// </summary>
	public void TutorialBegin() { Log("TutorialBegin"); }
	public void TutorialComplete() { Log("TutorialComplete"); }
	public void TutorialAbandoned(string state) { Log("TutorialAbandoned", state); }
	public void SkippedTutorialState(string state) { Log("SkippedTutorialState", state); }
}
