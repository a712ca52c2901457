// Stand-in for the "Virtual Joystick Region" sample script: a screen region (proportions of the screen, from the
// bottom left as touches are) where a touch grabs a virtual stick; dragging it moves the stick, VJRnormals, each
// axis -1..1 (+y up), at full travel lengthProp of the screen height away. Lifting the finger recentres it.
using UnityEngine;

public class VirtualJoystickRegion : MonoBehaviour
{
    public static Vector2 VJRnormals;

    public Rect region = new Rect(0f, 0f, 0.5f, 1f);
    public float lengthProp = 0.15f;

    float length;
    int fingerId = -1;
    Vector2 grabbed;
    bool paused;

    void Awake()
    {
        Reset();
        CalcLength();
    }

    public static void Reset() { VJRnormals = Vector2.zero; }

    public void CalcLength() { length = lengthProp * Screen.height; }

    public void OnPause()
    {
        paused = true;
        fingerId = -1;
        Reset();
    }

    public void OnUnpause() { paused = false; }

    void Update()
    {
        if (paused) return;
        foreach (Touch touch in Input.touches)
        {
            Vector2 p = touch.position;
            if (touch.phase == TouchPhase.Began)
            {
                if (fingerId == -1 && new Rect(region.x * Screen.width, region.y * Screen.height, region.width * Screen.width, region.height * Screen.height).Contains(p))
                {
                    fingerId = touch.fingerId;
                    grabbed = p;
                }
            }
            else if (touch.fingerId == fingerId)
            {
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    fingerId = -1;
                    Reset();
                    continue;
                }
                Vector2 stick = new Vector2((p.x - grabbed.x) / length, (p.y - grabbed.y) / length);
                float magnitude = stick.magnitude;
                VJRnormals = magnitude > 1f ? stick * (1f / magnitude) : stick;
            }
        }
    }
}
