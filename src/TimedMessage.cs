/*
 * Localizes one avatar message by its tag, registers it with the playback, and plays it after time
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class TimedMessage : MonoBehaviour
{
	public AvtMessage message;
	public float time;
	
    void Start()
	{
		string msg = MissionManager.Instance.currentMission.GetLocalizedMsg(message.tag);
		message.msg = msg;
		
		AvatarPlayback.Instance.CreateMessage(message);
		
		StartCoroutine("WaitToPlay");
	}
	
	IEnumerator WaitToPlay()
	{
		yield return new WaitForSeconds(time);
		// This goes through Play, so a non-priority message is dropped if others are still queued.
		AvatarPlayback.Instance.Play(message);
	}
}
