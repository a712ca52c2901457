// Stand-in for the 2D UI kit (UIToolkit): the UI camera holder and the toolkit, the manager component that makes
// sprites and buttons. Nothing is drawn: each frame the toolkit hit-tests its buttons against the touches (or the
// mouse) that the host sets, and raises their events.
using System.Collections.Generic;
using UnityEngine;

public class UI : MonoBehaviour
{
    public Camera uiCamera;
}

// A frame of the toolkit's texture atlas, named by its file; no atlas is loaded.
public struct UIUVRect
{
    public readonly string filename;

    public UIUVRect(string filename) { this.filename = filename; }
}

public class UIToolkit : MonoBehaviour
{
    const int mouseId = -1;

    readonly List<UIButton> buttons = new List<UIButton>();
    readonly Dictionary<int, UIButton> pressed = new Dictionary<int, UIButton>();

    public UISprite addSprite(string filename, int xPos, int yPos, int depth = 1)
    {
        return new UISprite(this, filename, xPos, yPos, depth);
    }

    public UIUVRect uvRectForFilename(string filename)
    {
        return new UIUVRect(filename);
    }

    internal void addButton(UIButton button) { buttons.Add(button); }

    internal void removeButton(UIButton button) { buttons.Remove(button); }

    void Update()
    {
        Touch[] touches = Input.touches;
        foreach (Touch touch in touches)
            handleTouch(touch.fingerId, touch.phase, touch.position);
        if (touches.Length > 0)
            return;
        Vector2 mouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        if (Input.GetMouseButtonDown(0))
            handleTouch(mouseId, TouchPhase.Began, mouse);
        else if (Input.GetMouseButtonUp(0))
            handleTouch(mouseId, TouchPhase.Ended, mouse);
    }

    // Touches count from the bottom left, the kit's frames from the top left.
    void handleTouch(int id, TouchPhase phase, Vector2 position)
    {
        Vector2 point = new Vector2(position.x, Screen.height - position.y);
        UIButton button;
        if (phase == TouchPhase.Began)
        {
            if (pressed.ContainsKey(id) || (button = buttonAt(point)) == null)
                return;
            pressed[id] = button;
            button.touchDown();
        }
        else if ((phase == TouchPhase.Ended || phase == TouchPhase.Canceled) && pressed.TryGetValue(id, out button))
        {
            pressed.Remove(id);
            button.touchUp(phase == TouchPhase.Ended && !button.hidden && button.frame.Contains(point));
        }
    }

    // The front-most shown button under the point: the lowest z, and the last made among equals.
    UIButton buttonAt(Vector2 point)
    {
        UIButton found = null;
        foreach (UIButton button in buttons)
            if (!button.hidden && button.frame.Contains(point) && (found == null || button.worldPosition.z <= found.worldPosition.z))
                found = button;
        return found;
    }
}
