/*
 * Warns a player who flies out of the mission area's trigger, and fails the mission if they stay
 * out. Leaving the area starts the HUD warning, the audio and StartAlert. StartAlert plays each
 * alert timeToAlert seconds apart, then plays the abort message and calls MissionFailed.
 * Re-entering the area stops all of it. isOut stops repeated trigger events from starting or
 * stopping the sequence twice.
 */
using UnityEngine;
using System.Collections;

public class MissionArea : MonoBehaviour {

    public AvtMessage[] alerts;
    public AvtMessage missionAborted;
    public int timeToAlert;

    private bool isOut;

	// Use this for initialization
	void Start () {
        AvatarPlayback avpl = AvatarPlayback.Instance;

        // A message without a tag keeps its inspector text. Every message is registered with
        // AvatarPlayback either way.
        if (!string.IsNullOrEmpty(missionAborted.tag))
        {
            missionAborted.msg = Localization.GlobalStr(missionAborted.tag);
        }
        avpl.CreateMessage(missionAborted);

        for (int i = 0; i < alerts.Length; i++)
        {
            if (!string.IsNullOrEmpty(alerts[i].tag))
            {
                alerts[i].msg = Localization.GlobalStr(alerts[i].tag);
            }
            avpl.CreateMessage(alerts[i]);
        }
	}
	
	void OnTriggerEnter (Collider other) {
	    if (!other.CompareTag("Player")) { return; }
        
        if (isOut)
        {
            isOut = false;
            GetComponent<AudioSource>().Stop();
            HUD.Instance.StopConstantWarning();
            StopCoroutine("StartAlert");
        }
	}

    void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player")) { return; }

        if (!isOut)
        {
            isOut = true;
            HUD.Instance.ConstantWarning();
            GetComponent<AudioSource>().Play();
            StartCoroutine("StartAlert");
        }
        
    }

    IEnumerator StartAlert()
    {
        Debug.Log("Started alert");
        // The grace period is alerts.Length × timeToAlert. For example, three alerts at 5 seconds
        // fail the mission 15 seconds after the player leaves.
        for (int i = 0; i < alerts.Length; i++)
        {
            AvatarPlayback.Instance.Play(alerts[i]);
            yield return new WaitForSeconds(timeToAlert);
        }
        // The abort message uses PriorityPlay, while the alerts use Play.
        AvatarPlayback.Instance.PriorityPlay(missionAborted);
        GetComponent<AudioSource>().Stop();
        GameController.Instance.MissionFailed();
    }
}
