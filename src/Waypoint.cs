/*
 * Links to the next waypoint and draws a line to it while gizmos are drawn.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {
    public Transform nextWpt;

    void OnDrawGizmos()
    {
        if (nextWpt != null)
        {
            Debug.DrawLine(transform.position, nextWpt.position);
        }
    }
}
