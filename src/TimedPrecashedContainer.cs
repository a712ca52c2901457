/*
 * Keeps a group of enemies inactive from Awake and counts each one with MissionManager. When
 * timeToSpwan has passed, or when Activate is called directly if waitForTimer is off, it turns
 * them all on and restarts their AI. It then reports each enemy as activated, plays the avatar
 * message and, if chanceMusic is set, fades to the given music.
 */
using UnityEngine;
using System.Collections;

public class TimedPrecashedContainer : MonoBehaviour {
	
	public float timeToSpwan;
	public GameObject[] objects;
	

	public AvtMessage	msg;
	
	// Music
	public bool 	chanceMusic;
	public AudioClip music;
    public int musicIndex;

    public bool waitForTimer = true;
	
	void Awake ()
	{
		for(int i = 0; i < objects.Length; i++) {
			objects[i].SetActive(false);
			
			// Counted as instantiated even while inactive, so the mission knows about the enemies
			// before they appear.
			MissionManager.Instance.EnemyInstatiated ();
		}

        if(waitForTimer) {
            StartCoroutine("WaitAndActivate");
        }

	}
	
	void Start ()
	{
		// The message is localised and created in Start so it is ready when Activate plays it; an
		// empty tag means no message.
		if(string.IsNullOrEmpty(msg.tag))
			return;
		
		msg.msg = MissionManager.Instance.currentMission.GetLocalizedMsg(msg.tag);
		AvatarPlayback.Instance.CreateMessage (msg);
	}
	
	IEnumerator WaitAndActivate ()
	{
	
		yield return new WaitForSeconds(timeToSpwan);
	
		Activate ();
	}

	public void Activate()
	{
		for(int i = 0; i < objects.Length; i++) {
			objects[i].SetActive(true);
			
			// Every object in the list needs an EnemyAI component.
			objects[i].GetComponent<EnemyAI>().Reactivate();
			
			MissionManager.Instance.ActivatedEnemy(objects[i]);
		}

		// Send avatarMessage
		
		if(!string.IsNullOrEmpty(msg.tag))
			AvatarPlayback.Instance.Play (msg);

		if(chanceMusic && music != null) {
			MusicController.Instance.FadeTo (music);
		}
	}
	
}
