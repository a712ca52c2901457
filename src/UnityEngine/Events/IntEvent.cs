/*
 * Serializable UnityEvent passing an int, so the Inspector can wire listeners.
 */
using UnityEngine.Events;

namespace UnityEngine.Events
{
	[System.Serializable]
	public class IntEvent : UnityEvent<int>
	{
		
	}
}
