/*
 * Serializable UnityEvent passing a Campaign, so the Inspector can wire listeners.
 */
using UnityEngine.Events;

namespace UnityEngine.Events
{
	[System.Serializable]
	public class CampaignEvent : UnityEvent<global::Campaign>
	{
		
	}
}
