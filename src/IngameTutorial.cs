/*
 * Drives the start and end of the tutorial scene and stores tutorial progress in PlayerPrefs.
 * Start marks the game as in tutorial, waits waitBeforeStart seconds, fires onSetup and optionally
 * calls Begin. Finished records completion, clears the flag and reports to GameEventsManager.
 * Static helpers read the finished and skipped flags, and a skip report uses the last awakened
 * instance to name the current step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class IngameTutorial : MonoBehaviour {

    public UnityEvent onSetup;
    public UnityEvent onStart;
    public UnityEvent onFinished;
    public Tutorial.WaitForActionEvents actionEvents;

    public bool beginOnStart;
    public float waitBeforeStart;

    protected string currentTutorialStateName = "none";

    /// <summary>
    /// Set in every Awake, so the last awakened tutorial wins; it is never cleared, and
    /// PlayerSkipedTutorial relies on Unity's destroyed-object test before using it.
    /// </summary>
    protected static IngameTutorial instance;

	void Awake () {
        instance = this;
	}

    IEnumerator Start(){
        StateKeeper.Instance.isOnTutorial = true;
        yield return new WaitForSeconds(waitBeforeStart);
        onSetup.Invoke();
        if (beginOnStart)
        {
            Begin();
        }
    }

    public void Begin()
    {
        onStart.Invoke();
        GameEventsManager.Instance.TutorialBegin();
    }

    public void Finished()
    {
        PlayerPrefs.SetInt("playerFinishedTutorial", 1);
        StateKeeper.Instance.isOnTutorial = false;
        onFinished.Invoke();
        GameEventsManager.Instance.TutorialComplete();
    }

    

    public static bool HavePlayerFinishedTutorial()
    {
        return PlayerPrefs.GetInt("playerFinishedTutorial", 0) == 1;
    }

    public static bool HavePlayerSkipedTutorial()
    {
        return PlayerPrefs.GetInt("playerSkipedTutorial", 0) == 1;
    }

    /// <summary>
    /// First time means neither flag is set and none of the keys "0mcomp0", "1mcomp0" and "2mcomp0"
    /// holds 1; for example, key "1mcomp0" set to 1 makes this return false.
    /// </summary>
    public static bool IsPlayerFirstTime()
    {
        if (HavePlayerFinishedTutorial() || HavePlayerSkipedTutorial()){
            return false;
        }
        bool anyCompleted=false;
        for (int i = 0; i < 3; i++)
        {
            anyCompleted = anyCompleted || PlayerPrefs.GetInt(i + "mcomp" + 0, 0)==1;
        }
        return !anyCompleted;
    }

    public static void PlayerSkipedTutorial()
    {
        PlayerPrefs.SetInt("playerSkipedTutorial", 1);
        if (instance)
        {
            GameEventsManager.Instance.TutorialAbandoned(instance.actionEvents.GetCurrentStateName());
        }
    }
    
}
