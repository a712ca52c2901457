/*
 * Spins the object about its local up axis with inertia from horizontal drags. While rotate is
 * set, each frame's drag delta, clamped to ±10, feeds touchSpd. touchSpd then decays toward zero
 * by deaceleration, is capped at ±maxSpeed and is applied as a rotation. A mouse press or release,
 * or a touch beginning, toggles rotate, and Reset restores the start angle.
 */
using UnityEngine;

public class RotateOnTouch : MonoBehaviour
{
    public Vector3 direction;
    public float startRotation;
    public float speed;
    public float deaceleration;

    public float maxSpeed;

    public Rect touchAreaProp;
    Rect touchAreaRct;

    // Use this for initialization
    void Start()
    {
        touchAreaRct = RectUtility.PropToRect(touchAreaProp);
        // Flips the rect vertically into the bottom-origin coordinates used for touch positions;
        // for example, screen height 1080, y 100 and height 200 give y 780.
        touchAreaRct.y = Screen.height - touchAreaRct.y - touchAreaRct.height;
        rotate = false;
        transform.Rotate(Vector3.up * startRotation);
    }

    bool rotate;
    float touchSpd = 0;
    float Xpos = 0;
    float delta = 0;
    // Update is called once per frame
    void Update()
    {
        //Touch
        if (rotate)
        {
            if (Application.isEditor)
            {
                // delta is not cleared each frame, so its last value keeps adding speed until new
                // input or a new touch resets it.
                delta = Input.GetAxis("Mouse X");
            }

            if (Input.touchCount > 0)
            {
                if (touchAreaRct.Contains(Input.GetTouch(0).position))
                    delta = Input.GetTouch(0).deltaPosition.x;
                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    rotate = false;
            }

            if (Mathf.Abs(delta) > 10)
            {
                if (delta > 0)
                    delta = 10;
                if (delta < 0)
                    delta = -10;
            }
            // Dragging right gives negative speed; each frame adds at most 10 × speed × deltaTime.
            touchSpd += -delta * speed * Time.deltaTime;
        }
        //-------

        //Deaceleration
        if (touchSpd > 0.001f)
        {
            touchSpd -= deaceleration * Time.deltaTime;
            // The clamp makes deceleration stop at zero instead of reversing the spin.
            touchSpd = touchSpd < 0 ? 0 : touchSpd;
        }
        else if (touchSpd < -0.001f)
        {
            touchSpd += deaceleration * Time.deltaTime;
            touchSpd = touchSpd > 0 ? 0 : touchSpd;
        }
        else touchSpd = 0;
        //-------


        //touch
        if (Input.GetMouseButtonDown(0))
        {
            StartRotation();
        }
        if (Input.GetMouseButtonUp(0))
        {
            StopRotation();
        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                rotate = true;
                delta = 0;
            }
        }

        //-------



        //Cap speed
        if (touchSpd > 0.001f)
        {
            touchSpd = touchSpd > maxSpeed ? maxSpeed : touchSpd;
        }
        else if (touchSpd < -0.001f)
        {
            touchSpd = touchSpd < -maxSpeed ? -maxSpeed : touchSpd;
        }
        //----

        transform.Rotate(Vector3.up * touchSpd);
    }

    private void StartRotation()
    {
        rotate = true;
    }

    private void StopRotation()
    {
        rotate = false;
    }

    public void Reset()
    {
        rotate = false;
        touchSpd = 0;
        delta = 0;
        transform.rotation = Quaternion.Euler(Vector3.up * startRotation);
    }
}
