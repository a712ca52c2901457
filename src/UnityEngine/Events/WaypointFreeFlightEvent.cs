/*
 * Serializable UnityEvent passing a WaypointFreeFlight, so the Inspector can wire listeners.
 */
using UnityEngine.Events;

namespace UnityEngine.Events
{
	[System.Serializable]
	public class WaypointFreeFlightEvent : UnityEvent<global::WaypointFreeFlight>
	{
		
	}
}
