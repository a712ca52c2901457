/*
 * Collects airplanes and missions that are newly unlocked but not yet announced, then shows them
 * one window at a time. Airplanes come first, then missions, then the caller's callback. Instance
 * loads the controller prefab from Resources on first use. ContentUnlocked or the Check methods
 * must fill the queues before ShowNewContent runs. Unlock state comes from Player and airplane
 * data from PlaneManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewContentController : MonoBehaviour {
	public GameContentController contentController;
	
	private List<Mission> missions;
	private List<Mission> missionsUnlocked;
	private List<int> airplanesUnlocked;
	
	public NewMission missionWindow;
	public NewAirplane airplaneWindow;
	
	private NewContentWindow.WindowAction callback;
	
	
	private PlaneManager planeManager;
	
	private static NewContentController instance;
	
	public static NewContentController Instance{
		get{
			if(instance == null){
				GameObject obj = Instantiate(Resources.Load("NewContentController", typeof(GameObject))) as GameObject;
				instance = obj.GetComponent<NewContentController>();
				// OnStart runs once here, so each window creates its UI and the mission list is
				// cached only on first access.
				instance.OnStart();
			}
			return instance;
		}
	}
	
	private void OnStart(){
		missionWindow.OnStart();
		airplaneWindow.OnStart();
		
		planeManager = PlaneManager.Instance;
		
		missions = contentController.GetAllMissions();
	}
	
	/// <summary>
	/// Rebuilds both queues, then reports whether either has entries.
	/// </summary>
	public bool ContentUnlocked(){
		CheckMissionsUnlocked();
		CheckAirplaneUnlocked();
		
		bool anyMission = missionsUnlocked != null && missionsUnlocked.Count > 0;
		bool anyAirplane = airplanesUnlocked != null && airplanesUnlocked.Count > 0;
				
		return anyAirplane || anyMission;
		
	}
	
	//Shows New Content if any
	public void ShowNewContent(NewContentWindow.WindowAction call){
		callback = call;
		ShowNextAirplane();
	}
	
	public void ShowAirplane(Airplane airp, NewContentWindow.WindowAction call){
		airplaneWindow.Show(call, airp);	
	}
	
	private void FinishedShowingMission(){
		if(callback != null){
			callback();
		}
	}
	
	/// <summary>
	/// When missions are queued the chain passes to them; otherwise it ends with the stored
	/// callback.
	/// </summary>
	private void FinishedShowingAirplane(){
		if(missionsUnlocked != null && missionsUnlocked.Count > 0){
			ShowNextMission();
		}else if(callback != null){
			callback();
		}	
	}
	
	/// <summary>
	/// Needs at least one queued mission. While more remain, the window's close callback is this
	/// method, so each close opens the next one. With [A,B,C], A shows and the queue becomes [B,C];
	/// then B shows, leaving [C]; C shows with FinishedShowingMission and the queue is cleared.
	/// </summary>
	public void ShowNextMission(){
		if(missionsUnlocked.Count > 1){
			missionWindow.Show(ShowNextMission, missionsUnlocked[0]);
			missionsUnlocked.RemoveAt(0);
		}else{
			missionWindow.Show(FinishedShowingMission, missionsUnlocked[0]);
			missionsUnlocked.Clear();
		}	
	}
	
	public void ShowNextAirplane(){
		Debug.Log(" unlocked: "+ (airplanesUnlocked != null ? airplanesUnlocked.Count : 0));
		if(airplanesUnlocked == null || airplanesUnlocked.Count == 0){
			FinishedShowingAirplane();
			return;
		}
		
		// Queue entries are PlaneManager indexes, not airplane IDs.
		Airplane airp = planeManager.InstantiateCompByIndex(airplanesUnlocked[0]);
		
		if(airplanesUnlocked.Count > 1){
			airplaneWindow.Show(ShowNextAirplane, airp);
			airplanesUnlocked.RemoveAt(0);
		}else{
			airplaneWindow.Show(FinishedShowingAirplane, airp);
			airplanesUnlocked.Clear();
		}
	}
	
	//If there is at least one airplane unlocked
	public List<int> CheckAirplaneUnlocked(){
		
		airplanesUnlocked = new List<int>();
		
		// The loop starts at index 1, so the airplane at index 0 is never queued.
		for(int i = 1; i < PlaneManager.Instance.Airplanes.Count; i++){
			if(!PlaneManager.Instance.CheckRequisitesNoNull(i)){
				continue;	
			}
			int id = PlaneManager.Instance.GetID(i);
			if(!Player.Instance.NewAirplaneMsgPlayer(id)){
				airplanesUnlocked.Add(i);
			}			
		}
		return airplanesUnlocked;	
	}
	
	//If there is at least one mission unlocked
	public List<Mission> CheckMissionsUnlocked(){
		
		// With no missions this returns null and leaves missionsUnlocked as it was.
		if(missions == null || missions.Count == 0){
			Debug.Log("Empty missions");
			return null;
		}
		
		missionsUnlocked = new List<Mission>();
		
		for(int i = 0; i < missions.Count; i++){
			bool unlock;
			if(missions[i].extraMission){
				unlock = CheckExtraMission(missions[i]);
			}else{
				unlock = CheckMissionPass(missions[i]);
			}
			if(unlock){
				if(!Player.Instance.NewMissionMsgPlayed(missions[i].missionID)){
					missionsUnlocked.Add(missions[i]);
				}
			}
		}
		return missionsUnlocked;	
	}
	
	private bool CheckMissionPass(Mission mission){
		// A mission with no prerequisites never counts as newly unlocked.
		if(mission.PreRequisite == null || mission.PreRequisite.Count == 0){
			return false;
		}
		
		bool unlock = true;
		
		for(int j = 0; j < mission.PreRequisite.Count; j++){
			unlock = unlock && Player.Instance.IsMissionCompleted(mission.PreRequisite[j]);
		}
			
		return unlock;
	}
	
	/// <summary>
	/// Besides passing the prerequisites, the average MissionRank over them must equal exactly 4.
	/// Ranks 4,4,4 pass; 4,4,3 average 3.67 and fail.
	/// </summary>
	private bool CheckExtraMission(Mission mission){
		float score = 0f;
				
		Player player = Player.Instance;
		
		if(!CheckMissionPass(mission)){
			return false;
		}
		
		for(int i = 0; i < mission.PreRequisite.Count; i++){
			score += player.MissionRank(mission.PreRequisite[i]);
		}
		float scoreRatio = score/mission.PreRequisite.Count;		
		Debug.Log("Score ratio: "+ scoreRatio);
		
		if(scoreRatio != 4){
			return false;
		}
		
		return true;
		
	}
	
}
