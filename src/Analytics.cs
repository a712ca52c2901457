/*
 * Reports a mission's result for analytics by writing its JSON to the log.
 */
using UnityEngine;

public class Analytics
{
	private static Analytics instance;

	public static Analytics Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Analytics();
			}
			return instance;
		}
	}

	public void SendMissionResult(MissionResult result)
	{
		Debug.Log("Analytics: mission result " + result.ToJSON());
	}
}
