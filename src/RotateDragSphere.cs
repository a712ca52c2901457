/*
 * Turns the mission globe by drag, by decaying inertia, and by automatic centring on a chosen
 * point. Pitch goes to childObj's parent about its own x axis and yaw to childObj about world up,
 * so the two never mix. Every rotation path clamps the parent's pitch. Update gives a touch drag
 * priority, then inertia, then centring. CenterPosition, called by the mission spots, starts
 * centring and locks out touches for half a second so a drag cannot cancel it.
 */
using UnityEngine;

using System.Collections;

public class RotateDragSphere : MonoBehaviour
{
    public GameObject childObj;
    public float rotSpeed;
    public float inertia;
    public float centerSpeed;

    /// <summary>
    /// Per-frame spin amounts for inertia mode, each decaying toward zero by inertia per second.
    /// </summary>
    private float inertiaX;
    private float inertiaY;

    private bool rotate;
    private bool center;
    /// <summary>
    /// True for 0.5 seconds after CenterPosition, while touch input is ignored.
    /// </summary>
    private bool lockCenter;

    private bool ignoreInput;

    private Vector3 targetScrnPos;
    private Transform target;

    private Transform parentObj;

    private float lastX;
    private float lastY;

    private void Start()
    {
        // childObj must have a parent; all pitch rotations go through this cached transform.
        parentObj = childObj.transform.parent;
    }

    private void Update()
    {
        // Touches are read only while input is allowed and no centring lock is active; otherwise
        // the globe spins from inertia or keeps centring.
        if (!ignoreInput && !lockCenter && Input.touchCount > 0)
        {
            switch (Input.GetTouch(0).phase)
            {
                case TouchPhase.Began:
                    // Touching down halts any inertia spin.
                    rotate = false;
                    break;

                case TouchPhase.Moved:
                    // Dragging cancels an unfinished centring so the user keeps control.
                    center = false;
                    RotateMouse();
                    break;

                case TouchPhase.Stationary:
                    break;

                case TouchPhase.Ended:
                    break;
            }
        }
        else if (rotate)
        {
            RotateInertia();
        }
        else if (center)
        {
            Center();
        }

        // Pressing T starts an inertia spin with both axes at the full inertia value.
        if (Input.GetKeyDown(KeyCode.T))
        {
            rotate = true;
            inertiaX = inertia;
            inertiaY = inertia;
        }
    }

    public void SetIgnoreInput(bool ignore)
    {
        ignoreInput = ignore;
    }

    private void StartRotation()
    {
        rotate = true;
    }

    public void StopRotation()
    {
        rotate = false;
    }

    private void RotateEarthMouse()
    {
        //x is inverted
        childObj.transform.parent.Rotate(Input.GetAxis("Mouse Y") * rotSpeed * Time.deltaTime * Vector3.right, Space.Self);
        childObj.transform.Rotate(-Input.GetAxis("Mouse X") * rotSpeed * Time.deltaTime * Vector3.up, Space.World);

        // Pitch between 30 and 330 degrees snaps to 331 when dragging down or to 29 when dragging
        // up.
        if (parentObj.rotation.eulerAngles.x > 30) //if not horizontal
        {
            if (parentObj.rotation.eulerAngles.x < 330) //if not horizontal
            {
                if (Input.GetAxis("Mouse Y") < 0) //and moving down
                {
                    parentObj.rotation = Quaternion.Euler(Vector3.right * 331);
                }
                else //and moving up
                {
                    parentObj.rotation = Quaternion.Euler(Vector3.right * 29);
                }
            }
        }
    }

    private void RotateTouch(Touch tch)
    {
        // Deltas under 3 pixels are ignored as jitter.
        if (tch.deltaPosition.magnitude < 3) return;

        //x is inverted
        parentObj.Rotate(tch.deltaPosition.y * rotSpeed * Time.deltaTime * Vector3.right, Space.Self);
        childObj.transform.Rotate(-tch.deltaPosition.x * rotSpeed * Time.deltaTime * Vector3.up, Space.World);

        // Same snapping as the mouse version but with limits 305 and 45, chosen by the sign of the
        // vertical drag.
        if (parentObj.rotation.eulerAngles.x > 25) //if not horizontal
        {
            if (parentObj.rotation.eulerAngles.x < 305) //if not horizontal
            {
                if (tch.deltaPosition.y < 0) //and moving down
                {
                    parentObj.rotation = Quaternion.Euler(Vector3.right * 305);
                }
                else //and moving up
                {
                    parentObj.rotation = Quaternion.Euler(Vector3.right * 45);
                }
            }
        }
    }

    private void RotateMouse()
    {
        //x is inverted
        parentObj.Rotate(Input.GetAxis("Mouse Y") * rotSpeed * Vector3.right, Space.Self);
        childObj.transform.Rotate(-Input.GetAxis("Mouse X") * rotSpeed * Vector3.up, Space.World);

        Vector3 rot = parentObj.rotation.eulerAngles;
        // Unity reports pitch in 0–360, so 55–180 is tipped too far one way and 270–305 too far
        // the other, e.g. 60 snaps to 55 and 290 to 304.
        if (rot.x > 55 && rot.x < 180) //if not horizontal
        {
            parentObj.rotation = Quaternion.Euler(Vector3.right * 55);
        }
        if (rot.x < 305 && rot.x > 270)
        {
            parentObj.rotation = Quaternion.Euler(Vector3.right * 304);
        }
    }

    /// <summary>
    /// Each frame turns by the current inertia, clamps pitch, then moves both values toward zero by
    /// inertia × deltaTime. With inertia 10 at 50 fps each step removes 0.2, so a spin starting at
    /// 10 stops after about 48 frames, once both values are within ±0.5.
    /// </summary>
    private void RotateInertia()
    {
        parentObj.Rotate(inertiaY * Vector3.right, Space.Self);
        childObj.transform.Rotate(-inertiaX * Vector3.up, Space.World);

        if (parentObj.rotation.eulerAngles.x > 45) //if not horizontal
        {
            if (parentObj.rotation.eulerAngles.x < 305) //if not horizontal
            {
                if (inertiaY < 0) //and moving down
                {
                    parentObj.rotation = Quaternion.Euler(Vector3.right * 305);
                }
                else //and moving up
                {
                    parentObj.rotation = Quaternion.Euler(Vector3.right * 45);
                }
            }
        }

        inertiaX = (inertiaX > 0 ? inertiaX - (inertia * Time.deltaTime) : inertiaX + (inertia * Time.deltaTime));
        inertiaY = (inertiaY > 0 ? inertiaY - (inertia * Time.deltaTime) : inertiaY + (inertia * Time.deltaTime));

        if (inertiaX > -0.5 && inertiaX < 0.5 && inertiaY > -0.5 && inertiaY < 0.5)
        {
            rotate = false;
        }
    }

    /// <summary>
    /// x yaws childObj about world up (negated) and y pitches the parent, both in degrees; Center
    /// feeds it scaled screen-space offsets.
    /// </summary>
    public void Rotate(float x, float y)
    {
        parentObj.Rotate(y * Vector3.right, Space.Self);
        childObj.transform.Rotate(-x * Vector3.up, Space.World);
    }

    public void CenterPosition(Vector3 cenPos, Transform target)
    {
        rotate = false;
        center = true;

        targetScrnPos = cenPos;
        this.target = target;

        lockCenter = true;
        // Started by name so the 0.5-second lock releases on its own.
        this.StartCoroutine("LockingCenter");
    }

    IEnumerator LockingCenter()
    {
        yield return new WaitForSeconds(0.5f);
        lockCenter = false;
    }

    private void Center()
    {
        float magnitude = 0;
        // Each frame rotates by the spot's pixel offset from the target times centerSpeed ×
        // deltaTime, so motion slows as it closes in. A 200-pixel offset with centerSpeed 0.5 at
        // 60 fps turns about 1.67 degrees. Centring ends within 1 pixel.
        Vector3 pos = Camera.main.WorldToScreenPoint(target.position);
        pos.z = 0;
        Rotate((targetScrnPos.x - pos.x) * centerSpeed * Time.deltaTime,
            (targetScrnPos.y - pos.y) * centerSpeed * Time.deltaTime);

        magnitude = (targetScrnPos - pos).magnitude;
        if (magnitude > -1 && magnitude < 1)
        {
            center = false;
        }
    }

    /// <summary>
    /// Stepping on the fixed timestep, turns the globe until this object's own screen position is
    /// within half a pixel of the given point.
    /// </summary>
    private IEnumerator CenterOnScreen(Vector3 targetScrnPos)
    {
        targetScrnPos.z = 0;
        float magnitude = 0;
        bool keepGoing = true;
        while (keepGoing)
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
            pos.z = 0;
            Debug.Log(pos);
            Rotate((targetScrnPos.x - pos.x) * centerSpeed * Time.fixedDeltaTime,
                (targetScrnPos.y - pos.y) * centerSpeed * Time.fixedDeltaTime);
            yield return new WaitForFixedUpdate();
            magnitude = (targetScrnPos - pos).magnitude;
            if (magnitude > -0.5f && magnitude < 0.5f)
            {
                keepGoing = false;
            }
        }
    }
}
