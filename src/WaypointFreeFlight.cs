/*
 * Turns a trigger into a gate that reports itself when a collider with the chosen tag enters, and
 * that can reveal the gate linked in next. Activating or deactivating a gate just toggles its
 * GameObject.
 */
using UnityEngine;
using UnityEngine.Events;

public class WaypointFreeFlight : MonoBehaviour {

    public string tagColliderName;
    public UnityEvent onTriggerEnter;
    public WaypointFreeFlightEvent reachedWaypoint;
    public WaypointFreeFlight next;


    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag(tagColliderName))
            return;

        if(reachedWaypoint != null)
        {
            reachedWaypoint.Invoke(this);
        }

        if (onTriggerEnter != null)
        {
            onTriggerEnter.Invoke();
        }


    }

    public void Activate()
    {
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public void ActivateNext()
    {
        if (next == null)
            return;

        next.Activate();
    }

}
