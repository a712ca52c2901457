/*
 * Shows a one-time unlocked-mission message once the prerequisite mission is completed, unless the
 * player has already had the extra mission's message. A static flag limits the message to once per
 * app session, even across scene loads.
 */
using UnityEngine;
using EvvaRex.Shared;

public class AlertExtraContent : MonoBehaviour {
	static bool showedThisTime = false;
	
	public int checkAfterThisMission;
	
	public int extraMissionID;
	
	void Start()
	{
		if (showedThisTime)
		{
			Debug.Log("Showed this time");
			return;
		}
		
		if(Player.Instance.CheckNewMissionMsgPlayer(extraMissionID))
		{
			Debug.Log("Already unlocked.");
			return;
		}
		
		if (Player.Instance.IsMissionCompleted(checkAfterThisMission))
		{	
			Debug.Log("Unlocking"); 
			string msg = Localization.GlobalStr("FREE_EXTRAMSG");
			
			string title = Localization.GlobalStr("FREE_ULK_MIS");
			
			WindowMessage.Instance.Show(title, msg, null);
			showedThisTime = true;
		}
	}
}
