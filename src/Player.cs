/*
 * Keeps one profile's progress and combat statistics in a lazily created singleton and persists
 * them through PlayerPrefs. The keys are built by joining the profile id with a field name or with
 * a mission, plane or campaign id. A mission run goes through SetNextMission, then NewMission,
 * which opens a MissionResult for nextMissionID, then one of the chained AddMissionResult
 * overloads, which record the best time, best rank, completion and skip flags and raise
 * GameEventsManager events. Counters stay in memory until SaveStatus writes them and LoadStatus
 * reads them back. ResetStatus, NewPlayer and DeletePlayer remove a profile's keys, and
 * ResetStatus also replaces the singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player
{
    /// <summary>
    /// Created on first access to Instance and replaced by ResetStatus, so references held
    /// elsewhere can go stale.
    /// </summary>
    private static Player instance;

    #region Player
    private int id;
    private int planeIndex;

    public MissionResult currentMission;
    public MissionResult lastMission;

    public List<CAmmoContainer> ammo;
    /// <summary>
    /// Per-slot ammo amounts copied by LoadAmmo; its length matches the array last passed in.
    /// </summary>
    private int[] ammoAmnt;

    private int missionsCompleted;
    private int deaths;

    private int bulletsShot;
    private int bulletsHit;
    private int missilesShot;
    private int missilesHit;
    private int shipsKilled;
    private int vehiclesKilled;
    private int planesKilled;
    private int score;
    private int money;
    private int slotIndex;
    private int lastHintIndex;

    private bool finishedTheGame;

    private bool landTakeoff;

    private int nextMissionID;


    //Campaign

    private string currentCampaign  ;
    private string currentCampaignName;

    /// <summary>
    /// Starts both plane and slot at StateKeeper.freeAirplane and writes the hangar flag for that
    /// plane. Every construction touches PlayerPrefs, including the lazy one in Instance and the
    /// one in ResetStatus.
    /// </summary>
    public Player(int id = 0)
    {
        this.id = id;
        slotIndex = StateKeeper.Instance.freeAirplane;
        planeIndex = StateKeeper.Instance.freeAirplane;
        PlayerPrefs.SetInt("pID_hangar" + planeIndex + "player" + id, 1);
    }

    public bool LandTakeOff
    {
        get { return landTakeoff; }
        set { landTakeoff = value; }
    }

    public string CurrentCampaignID
    {
        get { return currentCampaign; }
        set { currentCampaign = value; }
    }

    public string CurrentCampaignName
    {
        get { return currentCampaignName; }
        set { currentCampaignName = value; }
    }

    public int NextMissionID
    {
        get { return nextMissionID; }
    }

    public void SetNextMission(Mission mission)
    {
        nextMissionID = mission.missionID;
        // The key joins player id, campaign id and numeric game mode; for example id 0, campaign
        // SMFree and mode 1 give 0campaignSMFreelastMissionGameMode1. DeletePlayer removes keys of
        // the same pattern.
        PlayerPrefs.SetInt(string.Format("{0}campaign{1}lastMissionGameMode{2}", Id, currentCampaign, (int)StateKeeper.Instance.GameMode), nextMissionID);
    }

    public int LastMissionIdByGameMode(StateKeeper.gameMode mode)
    {
        // Returns -1 when no mission was stored for that mode in the current campaign.
        return PlayerPrefs.GetInt(string.Format("{0}campaign{1}lastMissionGameMode{2}", Id, currentCampaign, (int)mode), -1);
    }


    public void ChoosedCampaign(Campaign camp)
    {
        currentCampaign = camp.id;
        currentCampaignName = camp.english_name;
    }

    public void SetCampaignCompleted()
    {
        // Completion flag per profile and campaign. The same key format is read by
        // IsCampaignCompleted and IsCurrentCampaignCompleted and removed by
        // RemoveCampaignCompleted.
        PlayerPrefs.SetInt(string.Format("pid{0}campaign{1}Comp", id, currentCampaign), 1);
        GameEventsManager.Instance.FinishedCampaign(currentCampaignName);
    }

    public bool IsCampaignCompleted(string campID)
    {
        // A missing key reads as -1, so only a stored 1 counts as completed.
        return PlayerPrefs.GetInt(string.Format("pid{0}campaign{1}Comp", id, campID), -1) == 1;
    }

    public void RemoveCampaignCompleted(string campID)
    {
        PlayerPrefs.DeleteKey(string.Format("pid{0}campaign{1}Comp", id, campID));
    }

    public bool IsCurrentCampaignCompleted
    {
        get { return PlayerPrefs.GetInt(string.Format("pid{0}campaign{1}Comp", id, currentCampaign), -1) == 1; }
    }

    //Campaign End

    public int AirplaneID
    {
        set { planeIndex = value; }
        get { return planeIndex; }
    }

    public int BulletsHit
    {
        get { return bulletsHit; }
    }

    public int BulletsShot
    {
        get { return bulletsShot; }
    }

    public int Deaths
    {
        get { return deaths; }
    }

    public static Player Instance
    {
        get
        {
            if (instance == null)
            {
                // First access builds a profile with id 0 through the constructor, which also
                // writes a hangar flag.
                instance = new Player();
            }
            return instance;
        }
    }

    public int Id
    {
        set { id = value; }
        get { return id; }
    }

    public int MissilesHit
    {
        get { return missilesHit; }
    }

    public int MissilesShot
    {
        get { return missilesShot; }
    }

    public int MissionsCompleted
    {
        get { return missionsCompleted; }
    }

    public int Money
    {
        set { money = value; }
        get { return money; }
    }

    public int PlanesKilled
    {
        get { return planesKilled; }
    }

    public int ShipsKilled
    {
        get { return shipsKilled; }
    }

    public int VehiclesKilled
    {
        get { return vehiclesKilled; }
    }

    public int Score
    {
        set { score = value; }
        get { return score; }
    }

    public Airplane PlayerPlane
    {
        get
        {
            return PlaneManager.Instance.Airplane;
        }
    }

    public int SlotIndex
    {
        set { slotIndex = value; }
        get { return slotIndex; }
    }

    public MissionResult CurrentMission
    {
        set { currentMission = value; }
        get { return currentMission; }
    }

    public bool LostAirplane
    {
        get
        {
            // With no mission opened yet, the airplane counts as not lost.
            if (currentMission == null)
            {
                return false;
            }
            return currentMission.lostAirplane;
        }
    }

    public int LastHintIndex
    {
        set { lastHintIndex = value; }
        get { return lastHintIndex; }
    }

    public bool FinishedTheGame
    {
        set { finishedTheGame = value; }
        get { return finishedTheGame; }
    }

    public void NewMission(string missionName, string airplaneName, string achievementID)
    {
        // Moves the previous result to lastMission before replacing it, so only one earlier result
        // is kept.
        lastMission = currentMission;
        currentMission = new MissionResult();
        // Uses nextMissionID, so SetNextMission must run before this for the right mission to be
        // opened.
        currentMission.missionID = nextMissionID;
        // Seeds rank with the stored best rank, or 0 if none; AddMissionResult(int) then only
        // raises it.
        currentMission.rank = PlayerPrefs.GetInt(id + "mrank" + nextMissionID, 0);
        currentMission.airplaneID = planeIndex;
        currentMission.airplaneName = airplaneName;
        currentMission.startingMoney = score;
        currentMission.SetControlType();
        currentMission.missionName = missionName;
        currentMission.achievementID = achievementID;
    }

    public void AddMissionResult(int rank, float time)
    {
        // Keeps the lowest time. A missing entry reads as float.MaxValue, so the first run is
        // always stored; with 95.2 stored, 80 replaces it and 120 leaves it. The time is written
        // before success is checked.
        float t = GetMissionTime(currentMission.missionID);
        t = t < time ? t : time;
        PlayerPrefs.SetFloat(id + "mtime" + currentMission.missionID, t);

        AddMissionResult(rank);
    }

    public void AddMissionResult(int rank)
    {
        // Rank only goes up; for example, a stored 3 and a new 2 keep 3.
        if (currentMission.rank < rank)
        {
            currentMission.rank = rank;
        }
        AddMissionResult(currentMission);
    }

    public void FailedToDefendTarget()
    {
        currentMission.failedToProtectedTarget = true;
    }

    public void RemainingMissiles()
    {
        var cammos = AirplaneCombat.Instance.missiles;
        // Reads AirplaneCombat missile slots 0 to 4 in a fixed order, so that array needs at least
        // five entries.
        currentMission.remMissiles = cammos[0].amount;
        currentMission.remMultis = cammos[1].amount;
        currentMission.remBombs = cammos[2].amount;
        currentMission.remAGM = cammos[3].amount;
        currentMission.remRockets = cammos[4].amount;
    }


    public void AddScore(int scr)
    {
        score += scr;
    }

    /// <summary>
    /// Keys use nextMissionID rather than mr.missionID, so nextMissionID must still name the
    /// mission being finished.
    /// </summary>
    public void AddMissionResult(MissionResult mr)
    {
        if (mr.success)
        {
            missionsCompleted++;
            PlayerPrefs.SetInt(id + "mcomp" + nextMissionID, 1);

            // Read before the rank is rewritten below, so the five-star event fires only the first
            // time rank 4 is stored.
            int oldRank = PlayerPrefs.GetInt(id + "mrank" + nextMissionID, -1);

            if (mr.rank == 4 && oldRank != 4)
            {
                GameEventsManager.Instance.GotFiveStar();
            }
            // A mission that was skipped earlier and is then won loses its skipped flag.
            if (IsMissionSkipped(nextMissionID))
            {
                PlayerPrefs.SetInt(id + "mskipped" + nextMissionID, 0);
            }

            GameEventsManager.Instance.MissionCompleted(mr);

            PlayerPrefs.SetInt(id + "mrank" + nextMissionID, mr.rank);
        }
        else
        {
            // A failed mission only raises the in-memory death count; nothing is written until
            // SaveStatus runs.
            deaths++;
        }
    }

    public bool IsMissionCompleted(int missionid)
    {
        var res = PlayerPrefs.GetInt(id + "mcomp" + missionid, 0);
        return res == 1;
    }

    public bool IsMissionSkipped(int missionid)
    {
        var res = PlayerPrefs.GetInt(id + "mskipped" + missionid, 0);
        return res == 1;
    }

    public void SkippedMission()
    {
        // Marks the current mission as skipped; AddMissionResult clears the flag on a later win.
        PlayerPrefs.SetInt(id + "mskipped" + currentMission.missionID, 1);
        GameEventsManager.Instance.SkippedMission(currentMission.missionName, currentMission.airplaneName);
    }

    public void Save()
    {
        SaveStatus();
    }

    public void SaveStatus()
    {
        // Each counter is stored under the id followed by the field name; for example, id 2 gives
        // 2deaths. LoadStatus, ResetStatus and DeletePlayer use the same keys.
        PlayerPrefs.SetInt(string.Empty + id + "planeIndex", planeIndex);
        PlayerPrefs.SetInt(string.Empty + id + "slotIndex", slotIndex);
        PlayerPrefs.SetInt(string.Empty + id + "missionsCompleted", missionsCompleted);
        PlayerPrefs.SetInt(string.Empty + id + "deaths", deaths);
        PlayerPrefs.SetInt(string.Empty + id + "bulletsShot", bulletsShot);
        PlayerPrefs.SetInt(string.Empty + id + "bulletsHit", bulletsHit);
        PlayerPrefs.SetInt(string.Empty + id + "missilesShot", missilesShot);
        PlayerPrefs.SetInt(string.Empty + id + "missilesHit", missilesHit);
        PlayerPrefs.SetInt(string.Empty + id + "shipsKilled", shipsKilled);
        PlayerPrefs.SetInt(string.Empty + id + "vehiclesKilled", vehiclesKilled);
        PlayerPrefs.SetInt(string.Empty + id + "planesKilled", planesKilled);
        PlayerPrefs.SetInt(string.Empty + id + "score", score);
        PlayerPrefs.SetInt(string.Empty + id + "finishedGame", finishedTheGame ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void LoadStatus()
    {
        // Missing keys fall back to the free airplane for plane and slot, and to 0 for the
        // counters.
        planeIndex = PlayerPrefs.GetInt(string.Empty + id + "planeIndex", StateKeeper.Instance.freeAirplane);
        slotIndex = PlayerPrefs.GetInt(string.Empty + id + "slotIndex", StateKeeper.Instance.freeAirplane);
        missionsCompleted = PlayerPrefs.GetInt(string.Empty + id + "missionsCompleted", 0);
        deaths = PlayerPrefs.GetInt(string.Empty + id + "deaths", 0);
        bulletsShot = PlayerPrefs.GetInt(string.Empty + id + "bulletsShot", 0);
        bulletsHit = PlayerPrefs.GetInt(string.Empty + id + "bulletsHit", 0);
        missilesShot = PlayerPrefs.GetInt(string.Empty + id + "missilesShot", 0);
        missilesHit = PlayerPrefs.GetInt(string.Empty + id + "missilesHit", 0);
        shipsKilled = PlayerPrefs.GetInt(string.Empty + id + "shipsKilled", 0);
        vehiclesKilled = PlayerPrefs.GetInt(string.Empty + id + "vehiclesKilled", 0);
        planesKilled = PlayerPrefs.GetInt(string.Empty + id + "planesKilled", 0);

        int defaultMoney = 40000;
        defaultMoney = WeldaNoIAP.Instance.StartingMoney();
        // When nothing is saved, score defaults to WeldaNoIAP's starting money, which replaces the
        // 40000 assigned above.
        score = PlayerPrefs.GetInt(string.Empty + id + "score", defaultMoney);
        finishedTheGame = PlayerPrefs.GetInt(string.Empty + id + "finishedGame", 0) == 0 ? false : true;

        if (StateKeeper.Instance.CheatMoney)
        {
            // The cheat overrides whatever was loaded but is not written back until SaveStatus
            // runs.
            score = 5000000;
        }
    }

    public void LoadAmmo(CAmmoContainer[] cammos)
    {
        // Copies only the amounts, into a fresh array the size of the input.
        ammoAmnt = new int[cammos.Length];
        for (int i = 0; i < cammos.Length; i++)
        {
            ammoAmnt[i] = cammos[i].amount;
        }
    }

    public void AddAmmoCheat()
    {
        foreach (CAmmoContainer a in ammo)
        {
            // Sets every amount to 20 regardless of maxAmount.
            a.amount = 20;
        }
    }

    public void ResetAmmoo()
    {
        foreach (CAmmoContainer a in ammo)
        {
            a.amount = 0;
        }
    }

    public void ResetStatus()
    {
        // Ammo keys are removed only when the ammo list exists, since each key is named by a
        // container's aName.
        if (ammo != null)
        {
            foreach (CAmmoContainer a in ammo)
            {
                PlayerPrefs.DeleteKey(string.Empty + id + a.aName + "amnt");
            }
        }
        PlayerPrefs.DeleteKey(string.Empty + id + "planeIndex");
        PlayerPrefs.DeleteKey(string.Empty + id + "slotIndex");
        PlayerPrefs.DeleteKey(string.Empty + id + "missionsCompleted");
        PlayerPrefs.DeleteKey(string.Empty + id + "deaths");
        PlayerPrefs.DeleteKey(string.Empty + id + "bulletsShot");
        PlayerPrefs.DeleteKey(string.Empty + id + "bulletsHit");
        PlayerPrefs.DeleteKey(string.Empty + id + "missilesShot");
        PlayerPrefs.DeleteKey(string.Empty + id + "missilesHit");
        PlayerPrefs.DeleteKey(string.Empty + id + "shipsKilled");
        PlayerPrefs.DeleteKey(string.Empty + id + "planesKilled");
        PlayerPrefs.DeleteKey(string.Empty + id + "score");
        PlayerPrefs.DeleteKey(string.Empty + id + "finishedGame");
        PlayerPrefs.DeleteKey("exist" + id);

        // Replaces the singleton with a fresh profile that keeps the same id. This object keeps
        // its old values, so callers should go through Instance afterwards.
        instance = new Player(this.id);
        instance.Id = this.id;
    }

    public void ClearProfiles()
    {
        // Removes every PlayerPrefs key, covering all profiles and any other settings stored
        // there.
        PlayerPrefs.DeleteAll();
    }

    public void NewPlayer()
    {
        ResetStatus();
        // Written after ResetStatus so the fresh profile is marked as existing for ExistID.
        PlayerPrefs.SetInt("exist" + id, 1);
    }

    public void DeletePlayer()
    {
        PlayerPrefs.DeleteKey(string.Empty + id + "planeIndex");
        PlayerPrefs.DeleteKey(string.Empty + id + "slotIndex");
        PlayerPrefs.DeleteKey(string.Empty + id + "missionsCompleted");
        PlayerPrefs.DeleteKey(string.Empty + id + "deaths");
        PlayerPrefs.DeleteKey(string.Empty + id + "bulletsShot");
        PlayerPrefs.DeleteKey(string.Empty + id + "bulletsHit");
        PlayerPrefs.DeleteKey(string.Empty + id + "missilesShot");
        PlayerPrefs.DeleteKey(string.Empty + id + "missilesHit");
        PlayerPrefs.DeleteKey(string.Empty + id + "shipsKilled");
        PlayerPrefs.DeleteKey(string.Empty + id + "planesKilled");
        PlayerPrefs.DeleteKey(string.Empty + id + "score");

        PlayerPrefs.DeleteKey("exist" + id);

        // Clears fixed ranges only: planes 0 to 99 with ammo slots 0 to 19 each, and missions 0 to
        // 149. Ids outside these ranges keep their keys.
        for (int i = 0; i < 100; i++)
        {
            PlayerPrefs.DeleteKey("pID_hangar" + i + "player" + id);
            PlayerPrefs.DeleteKey(id + "airpdisp" + i);
            for (int j = 0; j < 20; j++)
            {
                PlayerPrefs.DeleteKey("pid" + id + "hid" + i + "aid" + j + "amnt");
            }
        }

        for (int i = 0; i < 150; i++)
        {
            PlayerPrefs.DeleteKey(id + "mcomp" + i);
            PlayerPrefs.DeleteKey(id + "mrank" + i);
            PlayerPrefs.DeleteKey(id + "mdisp" + i);
            PlayerPrefs.DeleteKey(id + "mtime" + i);
            PlayerPrefs.DeleteKey(id + "mskipped" + i);
        }

        string[] campaigns = new string[] { "Camp_Advanced", "SMFree", "SMFF", "SMSurv" };
        // Covers game modes 0 to 3 for each of the four listed campaign ids.
        for (int i = 0; i < 4; ++i)
        {
            for (int j = 0; j < campaigns.Length; ++j)
            {
                PlayerPrefs.DeleteKey(string.Format("{0}campaign{1}lastMissionGameMode{2}", id, campaigns[j], i));
            }
        }

        for (int i = 0; i < campaigns.Length; ++i)
        {
            RemoveCampaignCompleted(campaigns[i]);
        }
    }

    /// <summary>
    /// Returns whether the new-mission message was already shown and marks it shown as a side
    /// effect. The first call gives false and later calls give true.
    /// </summary>
    public bool NewMissionMsgPlayed(int missionID)
    {
        if (PlayerPrefs.GetInt(id + "mdisp" + missionID, 0) == 1)
        {
            return true;
        }
        PlayerPrefs.SetInt(id + "mdisp" + missionID, 1);
        return false;
    }

    public bool CheckNewMissionMsgPlayer(int missionID)
    {
        // Read-only form of the check above; it never sets the flag.
        return PlayerPrefs.GetInt(id + "mdisp" + missionID, 0) == 1;
    }

    public bool NewAirplaneMsgPlayer(int airpID)
    {
        // Same check-then-mark pattern as NewMissionMsgPlayed, keyed by airplane id.
        if (PlayerPrefs.GetInt(id + "airpdisp" + airpID, 0) == 1)
        {
            return true;
        }
        PlayerPrefs.SetInt(id + "airpdisp" + airpID, 1);
        return false;
    }

    public bool ExistID(int ID)
    {
        // Checks only that the key exists, whatever value it holds.
        return PlayerPrefs.HasKey("exist" + ID);
    }

    public int MissionRank(int missionID)
    {
        // -1 means never ranked, unlike NewMission, which seeds 0.
        return PlayerPrefs.GetInt(id + "mrank" + missionID, -1);
    }

    public float GetMissionTime(int missionID)
    {
        return PlayerPrefs.GetFloat(id + "mtime" + missionID, float.MaxValue);
    }

    public void PrintStatus()
    {
        var text = string.Format("id:{0} bullets shot:{1} \nbullets hit: {2}\nmissiles shot: {3}\nmissiles hit: {4}\nships killed: {5}\n planes killed: {6}\n money {7}",
                                 id, bulletsShot, bulletsHit, missilesShot, missilesHit, shipsKilled, planesKilled, score);
        Debug.Log(text);
    }

    public string AmmoToString()
    {
        // Only a null list yields the placeholder. An empty list gives an empty string, and each
        // container adds a name: amount/max line.
        string res = " No Ammo ";
        if (ammo != null)
        {
            res = string.Empty;
            foreach (CAmmoContainer a in ammo)
            {
                res += a.aName + ": " + a.amount + "/" + a.maxAmount + "\n";;
            }
        }
        return res;
    }

    #endregion
}
