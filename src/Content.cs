/*
 * Serializable holder for the three campaign lists, one per game mode. Its helpers flatten their
 * missions and find a campaign by ID across all three lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Content.
/// 
/// Holds all the game content, separed by types.
/// </summary>
[Serializable]
public class Content{
	public Campaign[] campaigns;
	public Campaign[] survivals;
	public Campaign[] freeFlights;

	public List<Mission> GetAllMissions(){
		List<Mission> temp = new List<Mission>();

		temp.AddRange (GetMissionsFromCampaign (campaigns));
		temp.AddRange (GetMissionsFromCampaign (survivals));
		temp.AddRange (GetMissionsFromCampaign (freeFlights));

		return temp;
	}

	public List<Mission> GetMissionsFromCampaign(Campaign[] camp){
		List<Mission> temp = new List<Mission> ();
		
		// Missions are appended in campaign order, and GetAllMissions adds campaigns, then
		// survivals, then free flights.
		for(int i = 0; i < camp.Length; i++){
			temp.AddRange(camp[i].missions);
		}

		return temp;
	}

	public List<Mission> GetMissionsFromCampaign(string campID){
		Campaign camp = HasID (campID);

		if (camp == null) {
			Debug.LogError("Campaign ID do not exist");
			return null;
		}

		return camp.missions;
	}

	public Campaign HasID(string campID){
		// An empty or null ID falls back to the first regular campaign, so campaigns must hold at
		// least one entry.
		if(String.IsNullOrEmpty(campID)){
			Debug.LogWarning("campID dont exist. Using the first Campaign.");
			return campaigns[0];
		}

		// The search runs through campaigns, then survivals, then free flights, so a duplicate ID
		// resolves to the earliest list. An unknown ID returns null.
		for(int i = 0; i < campaigns.Length; i++){
			if(campaigns[i].id.Equals(campID)){
				return campaigns[i];
			}
		}

		for(int i = 0; i < survivals.Length; i++){
			if(survivals[i].id.Equals(campID)){
				return survivals[i];
			}
		}

		for(int i = 0; i < freeFlights.Length; i++){
			if(freeFlights[i].id.Equals(campID)){
				return freeFlights[i];
			}
		}

		return null;
	}
}
