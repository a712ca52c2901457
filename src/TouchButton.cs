/*
 * A screen-rectangle button for IMGUI that reacts to a touch or the mouse, calling onEnter when
 * pressed and onExit when released. rect is in GUI coordinates with the origin at top-left. area
 * is the same rectangle flipped into touch and mouse coordinates with the origin at bottom-left.
 * area must be refreshed through SetArea whenever rect or the screen size changes.
 */
using UnityEngine;
using Boomlagoon.JSON;

[System.Serializable]
public class TouchButton
{
    public Object data;
    public bool pressed;
    public Rect rect;
    protected Rect area;
    public Texture onNormal;
    public Texture onPressed;
    public Texture onActive;
    public Texture texture;
    public Touch touch;
    public delegate void TouchEvent();
    public TouchEvent onEnter;
    public TouchEvent onExit;

    public TouchButton(Rect area, Texture normal, Texture pressed)
    {
        // Flips y, e.g. y 100 and height 50 on a 1080-pixel screen give 1080 − 100 − 50 = 930.
        this.area = new Rect(area.x, Screen.height - area.y - area.height, area.width, area.height);

        this.onNormal = normal;
        this.onPressed = pressed;
        this.texture = this.onNormal;
    }

    public Rect Area
    {
        get { return this.area; }
    }

    public void ReceivedTouch(Touch touch)
    {
        this.touch = touch;
        return;
    }

    /// <summary>
    /// A press starts only on a Began inside area and remembers that finger. That finger lifting or
    /// sliding out then fires onExit, so leaving the button also counts as release. Other fingers
    /// are ignored while pressed.
    /// </summary>
    public void CheckTouch(Touch tch)
    {
        if (pressed)
        {
            if (touch.fingerId == tch.fingerId)
            {
                if (tch.phase == TouchPhase.Ended)
                {
                    OnExit();
                }
                else if (!area.Contains(tch.position))
                {
                    OnExit();
                }
            }
        }
        else
        {
            if (tch.phase == TouchPhase.Began)
            {
                if (area.Contains(tch.position))
                {
                    touch = tch;
                    OnEnter();
                }
            }
        }
    }

    /// <summary>
    /// Mouse button down inside presses and button up inside releases. Moving outside clears
    /// pressed without calling onExit.
    /// </summary>
    public void CheckClick()
    {
        if (Input.GetMouseButtonDown(0) && area.Contains(Input.mousePosition))
        {
            OnEnter();
        }
        else if (area.Contains(Input.mousePosition))
        {
            if (Input.GetMouseButtonUp(0))
            {
                OnExit();
            }
        }
        else
        {
            pressed = false;
        }
    }

    public bool HaveClick()
    {
        return area.Contains(Input.mousePosition);
    }

    private void OnEnter()
    {
        pressed = true;
        if (onEnter != null)
            onEnter();
    }

    private void OnExit()
    {
        pressed = false;
        if (onExit != null)
            onExit();
    }

	public void Reset()
	{
		texture = onNormal;
	}

    public void SetArea(Rect area)
    {
        this.area = new Rect(area.x, Screen.height - area.y - area.height, area.width, area.height);
    }

    public void SetArea()
    {
        this.area = new Rect(rect.x, Screen.height - rect.y - rect.height, rect.width, rect.height);
    }

    public void SetRectAndArea(Rect rct)
    {
        rect = rct;
        SetArea();
    }

    public void UpdateArea()
    {
        area = RectUtility.RectToScreen(rect);
    }

    /// <summary>
    /// Uses GUI.DrawTexture, so it must be called from OnGUI; the onActive texture is drawn over
    /// the normal one while pressed.
    /// </summary>
    public void CheckAndDrawOnGUI()
    {
        if (Input.touchCount > 0)
            CheckTouch(Input.GetTouch(0));

        GUI.DrawTexture(rect, texture);

        if (pressed)
            GUI.DrawTexture(rect, onActive);
    }

    /// <summary>
    /// Fires a press and a release in a row, running both callbacks.
    /// </summary>
    public void Test()
    {
        OnEnter();
        OnExit();
    }
}
