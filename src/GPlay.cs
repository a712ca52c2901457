/*
 * Google Play sign-in and achievements over Unity's Social API, in a lazily created singleton that
 * survives scene loads; it is the game services behind GameEventsManager. LogOut only marks the
 * player as signed out until the next sign-in. Achievements are reported only while signed in;
 * a multi-step achievement counts its steps in PlayerPrefs and reports the share done.
 */
using System;
using UnityEngine;

public class GPlay : MonoBehaviour, IFOGameServices
{
	private static GPlay instance;

	public static GPlay Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("GPlay");
				instance = go.AddComponent<GPlay>();
				DontDestroyOnLoad(go);
			}
			return instance;
		}
	}

	private bool loggedOut;

	public bool IsLogged
	{
		get { return !loggedOut && Social.localUser.authenticated; }
	}

	public void LogOut()
	{
		loggedOut = true;
		Debug.Log("Google Play: signed out");
	}

	public void Setup()
	{
		Debug.Log("Google Play: services ready");
	}

	public void LogIfNotLogged(Action logged_callback, Action not_logged_callback)
	{
		if (IsLogged)
		{
			logged_callback();
			return;
		}

		Social.localUser.Authenticate(success =>
		{
			Debug.Log("Google Play: sign-in " + (success ? "succeeded" : "failed"));
			loggedOut = !success;
			if (success)
				logged_callback();
			else
				not_logged_callback();
		});
	}

	public void MissionCompleted(int missionID)
	{
		Debug.Log("Google Play: mission completed " + missionID);
	}

	public void GotFiveStar()
	{
		Debug.Log("Google Play: five stars");
	}

	public void AirplaneBought(string airplaneID)
	{
		Debug.Log("Google Play: airplane bought " + airplaneID);
	}

	public void CampaignCompleted(string campaign)
	{
		Debug.Log("Google Play: campaign completed " + campaign);
	}

	public void GenericEnemyKilled()
	{
		Debug.Log("Google Play: enemy killed");
	}

	public void KeyEnemyKilled(string aID)
	{
		UnlockAchievement(aID);
	}

	public void EnemyKilledStep(string[] aID, int[] totalStep)
	{
		if (totalStep == null)
			return;

		for (int i = 0; i < aID.Length && i < totalStep.Length; i++)
		{
			string key = "gpsteps" + aID[i];
			int steps = PlayerPrefs.GetInt(key, 0) + 1;
			PlayerPrefs.SetInt(key, steps);

			ReportProgress(aID[i], Math.Min(100.0, steps * 100.0 / totalStep[i]));
		}
	}

	public void UnlockAchievement(string aID)
	{
		ReportProgress(aID, 100.0);
	}

	void ReportProgress(string aID, double progress)
	{
		Debug.Log("Google Play: achievement " + aID + " at " + progress + "%");

		if (!IsLogged || string.IsNullOrEmpty(aID))
			return;

		Social.ReportProgress(aID, progress, success => Debug.Log("Google Play: reported " + aID + ": " + success));
	}
}
