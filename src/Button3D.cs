/*
 * Makes a world-space quad act as a screen button. Each frame, UpdateRect projects two corner
 * transforms to screen pixels, and CheckTouch or CheckMouse compare the pointer position against
 * that rectangle. A press stores the finger, shows the highlight sprite and calls onEnter;
 * releasing or sliding off calls onExit. Unity's visibility callbacks keep IsVisible current and
 * forward to their delegates.
 */
using UnityEngine;

public class Button3D : MonoBehaviour
{
    public delegate void TouchEvent();
    public Transform c00, c01, c10, c11;               // Corners in local space
    public Texture pressedTex, normalTex;
    public GameObject model;
    public GameObject animModel;
    public bool hideOnOut;
    public SpriteRenderer selectedSptRend;
    public TouchEvent onEnter;
    public TouchEvent onExit;
    public TouchEvent onBecameVisible;
    public TouchEvent onBecameInvisible;

    private Touch touch;
    private bool pressed = false;
    private Rect rect;
    private float timetaken;
    private bool isVisible;
    /// <summary>
    /// Share of the screen width on each side where presses are ignored.
    /// </summary>
    private float cornersDeadAreaPercentage = 0.1f;

    public bool IsVisible { get { return isVisible; } }

    private void Start()
    {
        isVisible = false;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateRect();
    }

    public void UpdateRect()
    {
        // c00 gives the left x and c11 the bottom y, so the rectangle is positive only when c00
        // projects above and to the left of c11.
        rect = new Rect();

        Vector3 screenPos1 = Camera.main.WorldToScreenPoint(c00.position);
        Vector3 screenPos2 = Camera.main.WorldToScreenPoint(c11.position);

        rect.x = screenPos1.x;
        rect.y = screenPos2.y;
        rect.width = screenPos2.x - screenPos1.x;
        rect.height = screenPos1.y - screenPos2.y;

        if (hideOnOut)
        {
            // Hides the model once it lies fully left of the screen, or once its bottom edge is
            // above the top of the screen.
            if (rect.x < -rect.width || rect.y > Screen.height)
            {
                model.SetActive(false);
            }
            else
            {
                model.SetActive(true);
            }

        }


    }

    bool CheckDeadArea(Vector2 pos)
    {

        // Example: at 1920 pixels wide the margin is 192, so presses with x below 192 or above
        // 1728 are ignored; height is not checked.
        float dist = cornersDeadAreaPercentage * Screen.width;

        bool b = pos.x < dist;
        b = b || pos.x > Screen.width - dist;

        return b;
    }

    void CheckMouse(bool down)
    {
        if (!down)
        {
            if (pressed)
            {
                OnExit();
            }

            return;
        }

        // Presses are ignored while the button's world z is above zero.
        if (transform.position.z > 0)
            return;

        if (rect.width < 0)
            return;

        if (CheckDeadArea(new Vector2(Input.mousePosition.x, Input.mousePosition.y)))
            return;

        bool inside = rect.Contains(Input.mousePosition);
        if (down && inside)
        {
            OnEnter();
        }

    }

    public void CheckTouch(Touch tch)
    {
        if (pressed)
        {
            // While pressed, only the finger that pressed is followed; other touches return
            // without effect.
            if (touch.fingerId == tch.fingerId)
            {
                if (tch.phase == TouchPhase.Ended)
                {
                    OnExit();
                }
                else
                {
                    // Sliding out of the rectangle releases the button even if the finger stays
                    // down.
                    if (!rect.Contains(tch.position))
                        OnExit();
                }

            }
            return;
        }

        if (transform.position.z > 0)
            return;

        if (rect.width < 0)
            return;

        if (CheckDeadArea(tch.position))
            return;


        if (!pressed && tch.phase == TouchPhase.Began)
        {
            if (rect.Contains(tch.position))
            {
                // The touch is stored so later calls can match its fingerId.
                touch = tch;
                OnEnter();
            }

        }

    }

    void OnBecameVisible()
    {
        isVisible = true;

        if (onBecameVisible != null)
        {
            onBecameVisible();
        }
    }

    void OnBecameInvisible()
    {
        isVisible = false;

        if (onBecameInvisible != null)
        {
            onBecameInvisible();
        }

    }

    void OnEnter()
    {

        pressed = true;
        if (selectedSptRend)
        {
            selectedSptRend.enabled = true;
        }

        if (onEnter != null)
        {
            onEnter();
        }

    }

    void OnExit()
    {

        pressed = false;

        if (selectedSptRend)
        {
            selectedSptRend.enabled = false;
        }

        if (onExit != null)
        {
            onExit();
        }

    }

    void OnDrawGizmos()
    {
        Gizmos.DrawLine(c00.position, c01.position);
        Gizmos.DrawLine(c00.position, c10.position);
        Gizmos.DrawLine(c11.position, c01.position);
        Gizmos.DrawLine(c11.position, c10.position);
    }

}
