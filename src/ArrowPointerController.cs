/*
 * Turns the on-screen compass sprite toward the nearest mission target as seen from the player's
 * mover. Unless the mission ignores the compass, Start schedules UpdateTarget once a second to
 * pick the closest non-null target, and PointTotarget every 0.05 s to aim this transform at it and
 * copy its yaw to the sprite. PointToTarget fixes a target from outside and stops automatic
 * retargeting.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Controls the navigation rotation and the pointer
/// to a target of others
/// </summary>
public class ArrowPointerController : MonoBehaviour
{
    static ArrowPointerController instance;
    UISprite compass;
    Mission currentMission;
    List<GameObject> objectives;
    Transform target;
    Transform origim;
    bool pointToInformedTarget;
    public static ArrowPointerController Instance { get { return instance; } }

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    void Start ()
    {
        currentMission = MissionManager.Instance.CurrentMission;
        compass = ScreenInput.Instance.CompassSpt;
        if (currentMission.ignoreCompass)
        {
            compass.eulerAngles = Vector3.zero;
            return;
        }
        origim = MoverController.Instance.gameObject.transform;
        InvokeRepeating("UpdateTarget", 0.5f, 1f);
        InvokeRepeating("PointTotarget", 0.5f, 0.05f);        
    }

    private void UpdateTarget()
    {
        
        // Nothing here clears pointToInformedTarget, so once PointToTarget is called, that target
        // stays.
        if (!this.enabled || pointToInformedTarget) return;
        DamageReceiver closest;
        var targs = currentMission.targets;
        if (targs != null && targs.Count > 0)
        {
            // Starts from the first entry; the loop takes the first non-null entry if that one is
            // null, then any nearer one. Example: entries null, 50 m and 30 m choose the 30 m
            // target.
            closest = targs[0];
            if (closest != null)
            {
                target = closest.gameObject.transform;
            }
            for (int i = 0; i < targs.Count; i++)
            {
                if (closest == null && targs[i] != null)
                {
                    closest = targs[i];
                    target = closest.gameObject.transform;
                }else if(targs[i] != null && Vector3.Distance(origim.position, targs[i].transform.position) < 
                        Vector3.Distance(origim.position, closest.transform.position))
                {
                    closest = targs[i];
                    target = closest.gameObject.transform;
                }
            }
        }
        else
        {
            // With no targets the target becomes null, and PointTotarget then zeroes the compass.
            target = null;
        }
    }

    /// <summary>
    /// a more drastic way of pointing to a target, i dont recommend
    /// </summary>
    /// <param name="target"></param>
    public void PointToTarget(Transform target)
    {
        this.target = target;
        pointToInformedTarget = true;
    }

    private void PointTotarget()
    {
        if (target == null)
        {
            compass.eulerAngles = Vector3.zero;
            return;
        }
        transform.LookAt(target);
        // The local yaw is negated onto the sprite's z axis, e.g. a target at 90 degrees turns the
        // compass to -90.
        compass.eulerAngles = Vector3.forward * -transform.localEulerAngles.y;
    }
}
