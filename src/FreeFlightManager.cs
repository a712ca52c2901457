/*
 * Runs an ordered gate course. Start collects the gates, links each one to the next, leaves only
 * the first one active, and starts the timer and a label refresh every half second. Each gate
 * reports back through reachedWaypoint, which hides that gate, shows the following one, scores it,
 * advances the counter and points the arrow at the next gate. When no gates remain, the timer
 * pauses, the panels hide and the game controller completes the mission; a mission failure instead
 * disables this object. CalcRank turns the paused time into stars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FreeFlightManager : MonoBehaviour
{
    public Timer timer;
    public Text timerText;
    public Text wptCounterText;

    public GameObject timerPanel;
    public GameObject wptPanel;

    public bool getChildTransfs;
    public Transform parentWaypointTransf;
    public int waypointScore = 15000;
    public List<WaypointFreeFlight> waypoints;
    public UnityEvent onWaypointReached;
    public UnityEvent onBeginMission;
    public UnityEvent onCleared;

    public bool debug;
    public float debugTime;

    static FreeFlightManager instance;

    int totalWpts = 0;
    int currWpts = 0;

    public static FreeFlightManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    void Start()
    {
        #region Get WPts

        if (getChildTransfs && parentWaypointTransf)
        {
            foreach (Transform wptTransf in parentWaypointTransf)
            {
                var wpt = wptTransf.GetComponent<WaypointFreeFlight>();
                if (wpt)
                {
                    waypoints.Add(wpt);
                }

            }
        }


        #endregion

        // With fewer than two gates nothing is wired: there are no listeners, no running timer and
        // no counter text.
        if (waypoints == null || waypoints.Count <= 1)
            return;


        //Set next for each WPT
        for (int i = 0; i < waypoints.Count - 1; i++)
        {
            waypoints[i].next = waypoints[i + 1];
        }

        // Gates from index 1 onward start hidden, so only the first is reachable and the gates
        // must be flown in order.
        for (int i = 1; i < waypoints.Count; i++)
        {
            waypoints[i].Deactivate();
            waypoints[i].reachedWaypoint.AddListener(WaypointReached);
        }

        waypoints[0].reachedWaypoint.AddListener(WaypointReached);

        ArrowPointerController.Instance.PointToTarget(waypoints[0].transform);

        timer.Play();
        StartCoroutine("UpdateTimer");


        GameController.Instance.onMissionFailed.AddListener(Disable);

        totalWpts = waypoints.Count;
        // D2 pads to two digits, so 0 passed of 7 gates shows 00/07.
        wptCounterText.text = $"{currWpts.ToString("D2")}/{ totalWpts.ToString("D2")}";

    }


    IEnumerator UpdateTimer()
    {
        while (true)
        {
            timerText.text = GetFormatedTime();
            yield return new WaitForSeconds(.5f);
        }
    }


    void Disable()
    {
        // Stopping by name works only because the coroutine was started with the string overload
        // of StartCoroutine.
        StopCoroutine("UpdateTimer");
        gameObject.SetActive(false);
    }

    public void WaypointReached(WaypointFreeFlight wpt)
    {
        // The list doubles as the count of remaining gates, which CheckMissionEnd tests for zero.
        waypoints.Remove(wpt);
        wpt.ActivateNext();

        wpt.Deactivate();

        // This check runs before scoring, so on the last gate the mission-completed path fires
        // before that gate's points and counter update.
        CheckMissionEnd();

        onWaypointReached.Invoke();

        ScoreManager.Instance.Scored(waypointScore);
        UpdateWptsTxt();

        if (wpt.next != null)
        {
            ArrowPointerController.Instance.PointToTarget(wpt.next.transform);
        }

    }

    public void CheckMissionEnd()
    {
        if (waypoints.Count != 0)
            return;

        MissionCleared();
    }

    void MissionCleared()
    {
        onCleared.Invoke();

        StopCoroutine("UpdateTimer");
        timer.Pause();

        print(GetTime());
        timerPanel.SetActive(false);
        wptPanel.SetActive(false);


        GameController.Instance.MissionCompleted();

    }

    public string GetFormatedTime()
    {
        return timer.CurrentTime_MM_SS;
    }

    public float GetTime()
    {
        return timer.CurrentTime;
    }

    void UpdateWptsTxt()
    {
        currWpts++;
        wptCounterText.text = $"{currWpts.ToString("D2")}/{ totalWpts.ToString("D2")}";
    }

    /// <summary>
    /// Calcula un ranking de estrellas según el tiempo invertido en la misión y el máximo de rango se la misión
    /// </summary>
    /// <param name="totalRanks">Rango máximo de la misión</param>
    public int CalcRank(int totalRanks)
    {
        var mission = MissionManager.Instance.CurrentMission;
        var time = GetTime();
        // Finishing at or under topTime gives the full rank; otherwise the rank falls with the
        // cube of topTime divided by time.
        if (time <= mission.topTime)
        {
            return totalRanks;
        }

        var limit = mission.topTime;
        limit = limit <= 0 ? 85f : limit;

        // Example: topTime 60, time 80 and totalRanks 3 give p 0.75, which cubes to about 0.42;
        // times 3 is 1.27, cast down to 1 star.
        float p = limit / time;

        p *= p * p;

        int rank = (int)(p * totalRanks);
        Debug.Log("Prop: " + p + " Rank: " + rank);

        // This cap matters when topTime is zero or less: the 85 fallback can exceed the time, so
        // 85/40 cubed is about 9.6 and would overshoot.
        rank = rank <= totalRanks ? rank : totalRanks;
        return rank;
    }

}
