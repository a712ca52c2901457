/*
 * Scene-wide lookup of named waypoint arrays. The first instance to wake registers itself and
 * indexes each container's array under its name. Any later instance destroys its own game object.
 * GetWaypoints returns the array for a name, or logs an error and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaypointHolder : MonoBehaviour {

    protected static WaypointHolder instance;

    public WaypointContainter[] containers;

    protected Dictionary<string, Transform[]> waypoints;

    public static WaypointHolder Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        if( instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        if(containers != null)
        {
            waypoints = new Dictionary<string, Transform[]>();
            for (int i = 0; i < containers.Length; i++)
            {
                // Dictionary.Add throws on a repeated key, so container names must be unique.
                waypoints.Add(containers[i].name, containers[i].waypoints);
            }
        }
    }

    public Transform[] GetWaypoints( string wptName )
    {
        if (waypoints.ContainsKey(wptName))
        {
            return waypoints[ wptName ];
        }

        Debug.LogError(string.Format("Waypoint with key {0} is not in this dictionary", wptName));
        return null; 
    }

    [System.Serializable]
    public class WaypointContainter
    {
        public string name;
        public Transform[] waypoints;
    }
}
