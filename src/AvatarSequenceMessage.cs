/*
 * Plays a fixed sequence of avatar messages one after another. Start fills each message's text
 * from the current mission's localized strings by tag. Show restarts at index 0 after clearing the
 * playback queue, and each step waits its message's duration before advancing. Skip cuts the
 * current wait short, and onFinished fires after the last message.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class AvatarSequenceMessage : MonoBehaviour
{
	public AvtMessage[] messages;
	public UnityEvent onShow;
	public UnityEvent onFinished;
	
	protected int currIndex;
	
	void Start()
	{
		for (int i=0; i<messages.Length; i++)
		{
			string msg = MissionManager.Instance.currentMission.GetLocalizedMsg(messages[i].tag);
			messages[i].msg = msg;
		}
	}
	
	public void Show()
	{
		currIndex = 0;
		AvatarPlayback.Instance.StopAll();
		StartCoroutine("Showing");
	}
	
	public void Skip()
	{
		StopCoroutine("Showing");
		AvatarPlayback.Instance.StopAll();
		ShowNext();
	}
	
	IEnumerator Showing()
	{
		onShow.Invoke();
		AvatarPlayback.Instance.Play(messages[currIndex]);
		
		yield return new WaitForSeconds(messages[currIndex].duration);
		ShowNext();
	}
	
	void ShowNext()
	{
		currIndex++;
		if (currIndex >= messages.Length)
		{
			Finished();
			return;
		}
		
		StartCoroutine("Showing");
	}
	
	void Finished()
	{
		onFinished.Invoke();
	}
}
