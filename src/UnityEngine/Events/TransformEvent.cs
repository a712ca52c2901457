/*
 * Serializable UnityEvent passing a Transform, so the Inspector can wire listeners.
 */
using UnityEngine.Events;

namespace UnityEngine.Events
{
	[System.Serializable]
	public class TransformEvent : UnityEvent<Transform>
	{
		
	}
}
