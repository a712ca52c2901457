/*
 * Serializable UnityEvent passing a float, so the Inspector can wire listeners.
 */
using UnityEngine.Events;

namespace UnityEngine.Events
{
	[System.Serializable]
	public class FloatEvent : UnityEvent<float>
	{
		
	}
}
