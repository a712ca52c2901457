/*
 * Defines a single mission: its settings, its localized texts, its enemy accounting and the rules
 * that end it. MissionManager calls LocalizeStrings on load and StartMission to begin. Setup then
 * collects Enemy-tagged scene objects marked as mission targets, and a coroutine spawns more
 * enemies from the EnemyContainers, adding each one to totalEnemies. Kill reports and
 * target-destroyed reports both raise enemiesKilled. Unless waitForEventToEnd is set, the mission
 * completes through GameController when kills reach the total or when the target list empties.
 * BriefingMessage carries one localized briefing line plus the texture region used for its slide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class BriefingMessage
{
    public string l8nTag;
    public string msg;
    public Vector2 textureOffset;
    public Vector2 textureTiling;

    public BriefingMessage()
    {
        // Tiling defaults to half the texture in each axis, which is one quarter of the slide
        // texture.
        textureTiling = new Vector2(0.5f, 0.5f);
    }
}


public class Mission : MonoBehaviour {
    public List<int> PreRequisite
    {
        get
        {
            // When requisitIsLastID is set and no prerequisites are listed, the first read stores
            // the previous ID as the only prerequisite. For example, mission 7 then requires
            // mission 6. The stored list is returned on later reads.
            if (requisitIsLastID && prerequisite.Count == 0)
            {
                prerequisite = new List<int>();
                prerequisite.Add(missionID - 1);
            }
            return prerequisite;
        }
    }

    public string AchievementID { get { return this.achievementID; } }
    public string TypeText
    {
        get
        {
            switch (type)
            {
                case MissionType.DEFEND:
                    return Localization.GlobalStr("MAP_DEFENSE");
                case MissionType.DESTROY:
                    return Localization.GlobalStr("MAP_ATTACK");
                case MissionType.FREEFLIGHT:
                    return Localization.GlobalStr("MAP_FREEFLIGHT");
                case MissionType.SURVIVAL:
                    return Localization.GlobalStr("MAP_SURVIVAL");
                default:
                    return string.Empty;
            }

        }
    }
    public string CampaignName
    {
        get
        {
            if (string.IsNullOrEmpty(l8nTagCampaignName))
            {
                // Returns a single space rather than an empty string when no campaign tag is set.
                return " ";
            }
            else
            {
                return Localization.GlobalStr(l8nTagCampaignName);
            }
        }
    }
    public string KillsBalance
    {
        get { return enemiesKilled + "/" + totalEnemies; }
    }
    public float KillsProp {
        get {
            // Guards against dividing by zero. Both fields are floats, so 3 kills out of 4 gives
            // 0.75.
            if (enemiesKilled == 0 || totalEnemies == 0)
                return 0;
            return enemiesKilled/totalEnemies;
        }
    }
    // stage vars
    public MissionType type;
    public Difficult difficult;
    public List<Objective> objectives;
    public List<DamageReceiver> targets;
    
    public List<EnemyContainer> enemies;

    public bool requisitIsLastID;
    public List<int> prerequisite;

    public float topTime;
    public float spawnInterval;

    // mission setup
    public int missionID;
    public TextAsset localizedStrings;
    public L8nTextAsset textAsset;

    public bool isNumeredName;
    public int numeredName;
    public string l8ntag_name;
    public string missionName;
    public string achievementID;
    public string achievementIDiOS;

    protected string missionNameInEnglish;
    public string description;
    public string scene;
    public string typeText;
    public string l8nTagCampaignName;
    public int reward;
    public float timeToStart;
    public int timeLimitSec;
    public int restoreCost = 2;
    public int skipCost = 4;

    public bool waitForEventToEnd;
    public bool msgOnEnd;
    public bool msgOnFailed;

    public bool ignoreCompass;
    public bool extraMission;
    public bool newMission;

    public AvtMessage successMessage;
    public AvtMessage failedMessage;

    public BriefingMessage[] briefingMessages;
    public Texture briefingSlides;
    public Material thumbnail;
    /// <summary>
    /// This value grows at runtime: Setup adds the scene enemies, each spawn adds one, and each
    /// EnemyInstatiated call adds one more.
    /// </summary>
    public float totalEnemies;

    /// <summary>
    /// Raised by both EnemyKilled and TargetDestroyed.
    /// </summary>
    protected float enemiesKilled;

    /// <summary>
    /// Keyed first by text tag and then by language code. It stays null until LocalizeStrings runs,
    /// so GetLocalizedMsg and GetMissionNameInEnglish trigger loading on their first call.
    /// </summary>
    Dictionary<string, Dictionary<string, string>> texts;

    // Use this for initialization
    void Start () {
        // The success and failure messages are registered only when their flags are set.
        // SuccessMessage and FailedMessage check the same flags.
        if (msgOnEnd)
        {
            AvatarPlayback.Instance.CreateMessage(successMessage);
        }
        if (msgOnFailed)
        {
            AvatarPlayback.Instance.CreateMessage(failedMessage);
        }
    }

    public void LocalizeStrings()
    {
        // Parsed L8nTextAsset texts take priority, and the CSV asset is read only when they are
        // null. With neither source available, texts stays null and nothing is localized.
        texts = textAsset.GetParsedTexts();
        if (texts == null)
        {
            if (localizedStrings == null)
            {
                Debug.Log("Localized Strings file not found.");
                return;
            }
            texts = CSVReader.ReadAndParse(localizedStrings);
        }
        string lang = StateKeeper.Instance.lang;
        if (isNumeredName)
        {
            string mName = string.IsNullOrEmpty(l8ntag_name) ? "M_NAMEN" : l8ntag_name;
            string msgStr = "[!] Mission: ";
            string msgStrEn = msgStr;
            // Falls back to the global localization table when the mission's own texts lack the
            // tag. The format placeholder in the chosen string receives numeredName.
            if (texts.ContainsKey(mName))
            {
                msgStr = texts[mName][lang];
                msgStrEn = texts[mName]["en-US"];
                
            }
            else
            {
                msgStr = Localization.GlobalStr(mName);
                msgStrEn = Localization.GlobalStr(mName, "en-US");
            }
            missionName = string.Format(msgStr, numeredName);
            missionNameInEnglish = string.Format(msgStrEn, numeredName);
        }
        else
        {
            string mName = string.IsNullOrEmpty(l8ntag_name) ? "M_NAME" : l8ntag_name;
            // There is no fallback in this branch, so the name tag must exist in the mission texts
            // for both the current language and en-US.
            missionName = texts[mName][lang];
            missionNameInEnglish = texts[mName]["en-US"];
        }

        for (int i = 0; i < briefingMessages.Length; i++)
        {
            // Untagged briefing entries use M_BF1, M_BF2 and so on, by position. A missing key or
            // language leaves msg unchanged and is only logged.
            string key = string.IsNullOrEmpty(briefingMessages[i].l8nTag) ? "M_BF" + (i + 1) : briefingMessages[i].l8nTag;
            if (texts.ContainsKey(key) && texts[key].ContainsKey(lang))
            {
                briefingMessages[i].msg = texts[key][lang];
            }
            else
            {
                Debug.Log("Dont Contains Key: " + key + " or dont contains Lang: " + lang);
            }
        }

        if (msgOnEnd)
        {
            // The success and failure tags must exist in the mission texts for the current
            // language.
            successMessage.msg = texts[successMessage.tag][lang];
        }
        if (msgOnFailed)
        {
            failedMessage.msg = texts[failedMessage.tag][lang];
        }
    }

    public string GetLocalizedMsg(string key)
    {
        if (texts == null)
        {
            LocalizeStrings();
        }
        string lang = StateKeeper.Instance.lang;

        if (texts.ContainsKey(key) && texts[key].ContainsKey(lang))
        {
            return texts[key][lang];
        }
        else
        {
            // A missing key or language returns a visible placeholder string instead of throwing.
            return "[String not found]";
        }
    }

    public string GetMissionNameInEnglish()
    {
        if (texts == null)
        {
            LocalizeStrings();
        }
        return this.missionNameInEnglish;
    }

    public void StartMission()
    {
        // A positive timeToStart delays Setup by that many seconds through WaitToStart.
        if (timeToStart > 0)
        {
            StartCoroutine("WaitToStart");
        }
        else
        {
            Setup();
        }
    }

    protected virtual void Setup()
    {
        // Only active objects tagged Enemy at this moment are found. Every one of them adds to
        // totalEnemies, whether or not it is a target.
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Enemy");
        totalEnemies += gameObjects.Length;
        for (int i = 0; i < gameObjects.Length; i++)
        {
            DamageReceiver dr;
            MissionTarget mt;
            dr = gameObjects[i].GetComponent<DamageReceiver>();

            // DamageReceiver is checked first, and MissionTarget is tried only when that check
            // fails. Contains keeps each target in the list once.
            if (dr != null && dr.isMissionTarget && !targets.Contains(dr))
            {
                targets.Add(dr);
            }
            else
            {
                mt = gameObjects[i].GetComponent<MissionTarget>();
                if (mt != null && mt.isMissionTarget && !targets.Contains(mt))
                {
                    targets.Add(mt);
                }
            }            
        }
        StartCoroutine("InstantiateEnemies");
    }

    IEnumerator WaitToStart()
    {
        yield return new WaitForSeconds(timeToStart);

        Setup();

    }

    IEnumerator InstantiateEnemies()
    {

        foreach (EnemyContainer enmCt in enemies)
        {
            if (enmCt.IsReady)
            {
                for (int i = 0; i < enmCt.prefabs.Length; i++)
                {
                    // Waits spawnInterval before every spawn, and containers are processed one
                    // after another. For example, a container with three prefabs takes three
                    // intervals. Each spawned object must carry a DamageReceiver.
                    yield return new WaitForSeconds(spawnInterval);
                    GameObject go = enmCt.Spawn();
                    DamageReceiver dr = go.GetComponent<DamageReceiver>();
                    if (dr.isMissionTarget)
                    {
                        targets.Add(dr);
                    }
                    totalEnemies ++;
                }
            }
        }
    }
    public void EnemyInstatiated()
    {
        totalEnemies++;
    }

    public void EnemyActivated(GameObject enemy)
    {
        // nothing for now
    }

    public void EnemyKilled()
    {
        enemiesKilled++;
        
        // With waitForEventToEnd set, kills are still counted, but this method never completes the
        // mission.
        if (waitForEventToEnd) { return; } 
        
        // For example, with totalEnemies at 5, the fifth reported kill completes the mission.
        if (enemiesKilled >= totalEnemies)
        {
            SuccessMessage();
            GameController.Instance.MissionCompleted();
        }
    }

    public virtual void TargetDestroyed(DamageReceiver tgt)
    {
        enemiesKilled++;
        
        // Completion here depends only on the target list emptying, not on the total kill count.
        targets.Remove(tgt);

        if (waitForEventToEnd) { return; }

        if (targets.Count == 0)
        {
            SuccessMessage();
            GameController.Instance.MissionCompleted();
        }
    }

    public void SuccessMessage()
    {
        if (msgOnEnd)
        {
            AvatarPlayback.Instance.Play(successMessage);
        }
    }

    public void FailedMessage()
    {
        if (msgOnFailed)
        {
            AvatarPlayback.Instance.Play(failedMessage);
        }
    }

    public void TimeOut()
    {
        // Running out of time fails the mission only if the player's current mission has not
        // already succeeded.
        if (!Player.Instance.currentMission.success)
        {
            GameController.Instance.MissionInstantFailed();
        }
    }

    /// <summary>
    /// Stops spawning enemies and destroys all remaining targets
    /// </summary>
    public void DestroyEnemies()
    {
        this.StopCoroutine("InstantiateEnemies");
        // Only objects in the targets list are destroyed. The null check skips entries that are
        // already destroyed.
        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i] != null)
            {
                Destroy(targets[i].gameObject);
            }
        }
    }

    public string GetDifficult()
    {
        switch (difficult)
        {
            case Difficult.EASY:
                return Localization.GlobalStr("MAP_DIFF_EASY");
            case Difficult.MEDIUM:
                return Localization.GlobalStr("MAP_DIFF_MED");
            case Difficult.HARD:
                return Localization.GlobalStr("MAP_DIFF_HARD");
            case Difficult.EXTREME:
                return Localization.GlobalStr("MAP_DIFF_EXTREME");
            default:
                return string.Empty;
        }
    }
}
