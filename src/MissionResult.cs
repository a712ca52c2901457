/*
 * Serializable record of one mission's outcome, encoded for reporting. SetControlType copies the
 * current control scheme and the advanced-controls flag from StateKeeper as numbers. ToJSON turns
 * a subset of the fields, plus the game version, into a JSON object of string values.
 */
using UnityEngine;
using System.Collections.Generic;
using LegacyRALVEVAN;

[System.Serializable]
public class MissionResult
{
	public int missionID;

	public bool success;
	public bool lostAirplane;
	public bool freeFlight;
	public bool failedToProtectedTarget;
	public int enemiesDestroyed;
	public int killstreak;
	public int remainingArmour;
	public int airplaneID;
	public int startingMoney;

	public int remMissiles;
	public int remMultis;
	public int remBombs;
	public int remAGM;
	public int remRockets;

	/// <summary>
	/// Defaults to -1 and is reported unchanged when not set.
	/// </summary>
	public int rank = -1;

	public int controlType;
	public int advancedControls;

	public string missionName;
	public string airplaneName;

	public string achievementID;

	public void SetControlType ()
	{
		// Accelerometer, TouchPad and GamePad map to 0, 1 and 2; any other value leaves
		// controlType unchanged.
		switch (StateKeeper.Instance.MMControl)
		{
			case MovementControl.Accelerometer:
				controlType = 0;
				break;
			case MovementControl.TouchPad:
				controlType = 1;
				break;
			case MovementControl.GamePad:
				controlType = 2;
				break;
		}

		advancedControls = StateKeeper.Instance.advancedControls?1:0;
	}

	public string GetcontrolTypeName  ()
	{
		switch (StateKeeper.Instance.MMControl)
		{
			case MovementControl.Accelerometer:
				return "Accelerometer";
			case MovementControl.TouchPad:
				return "Touch";
			case MovementControl.GamePad:
				return "Game Pad";
		}

		// Reached for any control value not listed above.
		return "undefined";
	}

	public string ToJSON ()
	{
		// Every value is stored as a string, with booleans as "1" or "0". freeFlight,
		// failedToProtectedTarget and the name and achievement fields are not included.
		Dictionary<string, string> values = new Dictionary<string, string>();

		values.Add("missionID", missionID.ToString());
		values.Add("success", success?1.ToString():0.ToString());
		values.Add("lostAirplane", lostAirplane?1.ToString():0.ToString());
		values.Add("enemiesDestroyed", enemiesDestroyed.ToString());
		values.Add("killstreak", killstreak.ToString());
		values.Add("remainingArmour", remainingArmour.ToString());
		values.Add("airplaneID", airplaneID.ToString());
		values.Add("startingMoney", startingMoney.ToString());
		values.Add("remMissiles", remMissiles.ToString());
		values.Add("remMultis", remMultis.ToString());
		values.Add("remBombs", remBombs.ToString());
		values.Add("remAGM", remAGM.ToString());
		values.Add("remRockets", remRockets.ToString());
		values.Add("rank", rank.ToString());

		// These two hold the current scheme only after SetControlType has run; otherwise they
		// report 0.
		values.Add("controlType", controlType.ToString());
		values.Add("advancedControls", advancedControls.ToString());

		values.Add("gameVersion", StateKeeper.Instance.Version);

		return MiniJSON.jsonEncode(values);
	}
}
