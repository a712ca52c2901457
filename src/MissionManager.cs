/*
 * Scene singleton that holds the mission list and the active mission, and forwards game events to
 * them. Awake picks where missions come from: either the current campaign's missions or all
 * missions from the GameContentController. When no currentMission is assigned, Awake falls back to
 * a Mission component on this object or its children and localizes it immediately. Other scripts
 * report kills, spawns, target loss and follower arrival here. The manager relays those reports to
 * currentMission or to GameController.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour
{
    private static MissionManager instance;
    public GameContentController contentController;
    public bool loadCampaignOnly;

    [HideInInspector]
    public List<Mission> missions;
    [HideInInspector]
    public int missionIndex;
    public Mission currentMission;
    protected float startTime;

    public static MissionManager Instance
    {
        get { return instance; }
    }

    public Mission CurrentMission
    {
        get { return currentMission; }
    }

    public float StartTime
    {
        get { return startTime; }
    }

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        /// Load missions from the content controller, use loadCampaignOnly = true for the current campaign only;
        if (contentController != null)
        {
            if (loadCampaignOnly)
            {
                LoadCampaign();
            }
            else
            {
                LoadAllMissions();
            }
        }
        /// Load a single game with or without a Game Controller on it
        if (currentMission == null)
        {
            currentMission = GetComponentInChildren<Mission>();
        }
        if (currentMission != null)
        {
            // Localizing in Awake means the mission texts are loaded before any Start method runs,
            // such as DeffendTarget's Start, which reads them.
            currentMission.LocalizeStrings();
        }
    }

    void LoadCampaign()
    {
        string id = Player.Instance.CurrentCampaignID;
        missions = contentController.GetMissionsFromCampaign(id);
    }

    void LoadAllMissions()
    {
        missions = contentController.GetAllMissions();
    }

    public void StartMission()
    {
        // StartTime exposes when the mission began, in Time.time seconds.
        startTime = Time.time;
        currentMission.StartMission();
    }

    public void EnemyKilled()
    {
        currentMission.EnemyKilled();
    }

    public void DeffTargetDestr()
    {
        // Losing the defended target fails the whole mission, both in the player record and
        // through GameController.
        Player.Instance.FailedToDefendTarget();
        GameController.Instance.MissionFailed();
    }

    public Mission GetNextMission()
    {
        return GetMissionByID(Player.Instance.NextMissionID);
    }

    /// <summary>
    /// Linear search by missionID. Returns null when no loaded mission has that ID.
    /// </summary>
    public Mission GetMissionByID(int id)
    {
        for (int i = 0; i < missions.Count; i++)
        {
            if (missions[i].missionID == id)
            {
                return missions[i];
            }
        }
        return null;
    }

    public string[] GetTips()
    {
        Campaign camp = this.contentController.GetCampaign( Player.Instance.CurrentCampaignID);
        return camp.GetTips();
    }

    public void FollowerArrived()
    {
        // Follower arrival counts only in FOLLOWALN missions and is ignored for every other type.
        if (this.currentMission.type == MissionType.FOLLOWALN)
        {
            this.SuccessMessage();
            GameController.Instance.MissionCompleted();
        }
    }

    public void ActivatedEnemy(GameObject enm)
    {
        currentMission.EnemyActivated(enm);
    }

    public void EnemyInstatiated()
    {
        currentMission.EnemyInstatiated();
    }

    public void SuccessMessage()
    {
        currentMission.SuccessMessage();
    }
}
