/*
 * Answers campaign and mission lookups over the single Content set held in specialMissionFree,
 * which GetContent returns. It picks the campaign list that matches the current game mode.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game content controller.
/// 
/// This script handles all the game content, outputing the correct campaigns and misisons depending of current selection.
/// 
/// </summary>
public class GameContentController : MonoBehaviour {

	protected static GameContentController instance;

	public Content specialMissionFree;

	public Content GetContent(){
		return specialMissionFree;
	}

	public Campaign[] GetCampaignsByGameMode(){
		Content content = GetContent ();

		// An unrecognised mode returns an empty array rather than null, so callers' loops run zero
		// times.
		switch (StateKeeper.Instance.GameMode) {
			case StateKeeper.gameMode.CAMPAIGN:
				return content.campaigns;
			case StateKeeper.gameMode.SURVIVAL:
				return content.survivals;
			case StateKeeper.gameMode.FREE_FLIGHT:
				return content.freeFlights;
			default:
				return new Campaign[0];
		}
	}

	public List<Mission> GetMissionsFromCampaign(string campID){
		Content content = GetContent ();
		return content.GetMissionsFromCampaign (campID);
	}

	public List<Mission> GetAllMissions(){
		Content content = GetContent ();
		return content.GetAllMissions ();
	}

	public Campaign GetCampaign(string campID){
		return GetContent ().HasID (campID);
	}

	public Campaign GetFirstCampaign(){
		Campaign[] campArr = GetCampaignsByGameMode ();
		// Throws IndexOutOfRangeException if the current mode has no campaigns.
		return campArr [0];
	}

	public int GetCampaignIndex(string campID){

		// Empty IDs and IDs not found in the current mode's list both map to index 0, so the first
		// campaign gets focus.
		if (string.IsNullOrEmpty (campID))
			return 0;

		Campaign[] campArr = GetCampaignsByGameMode ();

		for (int i = 0; i < campArr.Length; i++) {
			if (campArr[i].id.Equals(campID)) {
				return i;
			}
		}

		return 0;
	}
}
