/*
 * Describes one campaign: its missions, the campaigns that must be completed first, store and
 * achievement identifiers, names and tips text. Availability comes from the store check for IAP
 * campaigns and from the player's completed campaigns otherwise. Progress is counted by asking the
 * player about each mission ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Campaign : MonoBehaviour{
	public string id;
	public List<Mission> missions;
	public List<string> requisites;
	public TextAsset tipsText;

	public bool isNew;
	public bool isIAP;
	public bool isPartOfPack;
	public string IAP_StoreID;
	public string IAP_PackID;
	public string IAP_PackNameTag;

	public string achievementID;
	public string achievementIDiOS;
	public string allGeneralAchievementID;
	public string allGeneralAchievementIDiOS;

	public Sprite thumb;
	public string campaign_name;
	public string english_name;
	public string l8n_name_tag;

	public bool showWarningMessage;
	public string l8n_warning_msg_tag;

	public StateKeeper.gameMode gameMode;

	public GameObject infoContainerPrefab;

	public void Setup(){
		if (!string.IsNullOrEmpty (l8n_name_tag)) {
			campaign_name = Localization.GlobalStr(l8n_name_tag);
		}
	}

	public bool HasRequisites(){
		// No requisites, whether the list is null or empty, means the campaign is open.
		if(requisites == null || requisites.Count == 0){
			return true;
		}

		// Every listed campaign must be completed, and the first incomplete one ends the check
		// with false.
		for(int i = 0; i < requisites.Count; i++){
			if(!Player.Instance.IsCampaignCompleted(requisites[i])){
				return false;
			}
		}

		return true;
	}

	public bool IsAvailable(){
		// For IAP campaigns the store check alone decides, and requisites are not looked at.
		if (isIAP) {
			return WeldaNoIAP.HasCampaign(this);
		}

		return HasRequisites ();
	}

	public string[] GetTips(){
		if (tipsText == null) {
			Debug.LogError ("Tips Text not Found");
			return null;
		}
		List<string> rows = Localization.Instance.GetAllFromCurrLang(tipsText);
		// The first localized row is dropped. With no rows at all, RemoveAt throws
		// ArgumentOutOfRangeException.
		rows.RemoveAt (0);
		return rows.ToArray();
	}

	public string MissionsCompletedProportionStr(){
		// For example, 3 of 10 missions completed gives "3/10".
		return string.Format ("{0}/{1}", MissionsCompleted (), missions.Count);
	}

	public int MissionsCompleted () {
		int counter = 0;
		for(int i = 0; i < missions.Count; i++) {
			if (Player.Instance.IsMissionCompleted (missions[i].missionID)) {
				counter++;
			}
		}
		return counter;
	}

	public Mission[] GetMissionsArray(){
		return missions.ToArray ();
	}

	public List<Mission> GetMissionsList(){
		// Returns the campaign's own list, so changes made by a caller alter this campaign's
		// missions.
		return missions;
	}
}
