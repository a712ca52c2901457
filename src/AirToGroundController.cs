/*
 * A missile subclass with its own follow camera, and only one such camera is live at a time. Each
 * launch turns off the camera of the last started air-to-ground missile and of the last started
 * bomb, then resets this camera to its remembered local position and shows it. When disabled, the
 * missile model hides at once; one second later the camera is turned off and the controller goes
 * back to the missile pool.
 */
using UnityEngine;
using System.Collections;

public class AirToGroundController : MissileController
{
    public static AirToGroundController lastActive;
    public float explosionRadius = 150f;

    public GameObject camObj;
    Vector3 startCamPos;
    
    protected override void Awake()
    {
        base.Awake();
        // Captured once so that every launch can undo the 80-unit pull-back applied on a hit.
        startCamPos = camObj.transform.localPosition;
    }
    
    public override void Starter(Transform target, MissileTrail trail, float speed)
    {
        base.Starter(target, trail, speed);
        
        if (lastActive != null)
        {
            lastActive.DisableCamera();
        }
        if (Bomb.lastActive != null)
        {
            Bomb.lastActive.DisableCamera();
        }
        
        lastActive = this;
        camObj.transform.localPosition = startCamPos;
        camObj.SetActive(true);
    }

    protected override void TargetHit(Vector3 pos, Quaternion rot, GameObject hitObj)
    {
        base.TargetHit(pos, rot, hitObj);
        
        if (camObj)
        {
            camObj.transform.localPosition -= Vector3.forward*80;
        }
    }
    
    protected override void Disable()
    {
        missile.SetActive(false);
        
        StartCoroutine(WaitAndDisable());
    }
    
    IEnumerator WaitAndDisable()
    {
        // The delay keeps the camera on the explosion for a second before the pooled object is
        // reused.
        yield return new WaitForSeconds(1.0f);
        
        DisableCamera();
        MissilePool.Instance.BackToBuffer(this);
    }
    
    public void DisableCamera()
    {
        camObj.SetActive(false);
    }
}
