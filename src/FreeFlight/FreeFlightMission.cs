/*
 * Tracks a list of gate transforms. Setup fires onBeginMission, each reached gate is removed from
 * the list, and onCleared fires once the list is empty. Removing a gate that is not in the list
 * changes nothing, but the emptiness check still runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;

namespace FreeFlight
{
    public class FreeFlightMission : Mission
    {
        public UnityEvent onBeginMission;
        public UnityEvent onCleared;
        public List<Transform> waypoints;

        protected override void Setup()
        {
            if (onBeginMission != null)
            {
                onBeginMission.Invoke();
            }
        }

        public void WaypointReached(Transform wpt)
        {
            waypoints.Remove(wpt);
            CheckMissionEnd();
        }

        public void CheckMissionEnd()
        {
            if (waypoints.Count == 0)
            {
                onCleared.Invoke();
            }
        }

    }
}
