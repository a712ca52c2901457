// Stand-in for the 2D UI kit (UIToolkit): its objects, sprites, buttons, progress bar, texts and their enums.
// Objects keep their state (position, size, scale, colour, text, hidden, user data) and draw nothing.
// Positions are screen pixels from the top left, y going negative downwards, as the kit has them; a child's
// position is relative to its parentUIObject. The origin of a sprite is its top left until centerize().
using System;
using System.Collections;
using UnityEngine;

public class UIObject
{
    internal UIToolkit manager;
    // Where the origin sits in the object's box: (0, 0) top left, (0.5, 0.5) centre.
    internal Vector2 origin;

    public Vector3 position;
    public Vector3 scale = Vector3.one;
    public Vector3 eulerAngles;
    public UIObject parentUIObject;
    public object userData;
    public bool autoRefreshPositionOnScaling = true;

    public virtual Color color { get; set; } = Color.white;
    public virtual bool hidden { get; set; }
    public virtual float width { get { return 0f; } }
    public virtual float height { get { return 0f; } }

    public Vector3 localScale
    {
        get { return scale; }
        set { scale = value; }
    }

    public float zIndex
    {
        get { return position.z; }
        set { position.z = value; }
    }

    internal virtual float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    internal Vector3 worldPosition
    {
        get { return parentUIObject == null ? position : parentUIObject.worldPosition + position; }
    }

    // The box on screen, from the top left.
    public Rect frame
    {
        get
        {
            Vector3 p = worldPosition;
            return new Rect(p.x - origin.x * width, -p.y - origin.y * height, width, height);
        }
    }

    internal float parentWidth { get { return parentUIObject == null ? Screen.width : parentUIObject.width; } }
    internal float parentHeight { get { return parentUIObject == null ? Screen.height : parentUIObject.height; } }

    // Puts the box's top left at (left, top) pixels from the parent's (or the screen's) top left.
    internal void place(float left, float top)
    {
        float parentLeft = 0f, parentTop = 0f;
        if (parentUIObject != null)
        {
            parentLeft = -parentUIObject.origin.x * parentUIObject.width;
            parentTop = parentUIObject.origin.y * parentUIObject.height;
        }
        position = new Vector3(parentLeft + left + origin.x * width, parentTop - top - origin.y * height, position.z);
    }

    // Runs a tween on the toolkit over Time.deltaTime; with no running toolkit it ends at once.
    internal void animate(float duration, Func<float, float> ease, Action<float> apply)
    {
        if (manager != null && manager.gameObject.activeInHierarchy)
            manager.StartCoroutine(animating(duration, ease, apply));
        else
            apply(1f);
    }

    static IEnumerator animating(float duration, Func<float, float> ease, Action<float> apply)
    {
        for (float elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
        {
            apply(ease(elapsed / duration));
            yield return null;
        }
        apply(1f);
    }
}

public class UISprite : UIObject
{
    protected float baseWidth, baseHeight;

    public UIUVRect uvFrame;

    public UISprite(UIToolkit manager, string filename, int xPos, int yPos, int depth)
    {
        this.manager = manager;
        uvFrame = new UIUVRect(filename);
        position = new Vector3(xPos, -yPos, depth);
    }

    public override float width { get { return baseWidth * scale.x; } }
    public override float height { get { return baseHeight * scale.y; } }

    public void setSize(float width, float height)
    {
        baseWidth = width;
        baseHeight = height;
    }

    // Moves the origin to the centre, the sprite staying where it is.
    public void centerize()
    {
        position = new Vector3(position.x + (0.5f - origin.x) * width, position.y - (0.5f - origin.y) * height, position.z);
        origin = new Vector2(0.5f, 0.5f);
    }

    public void beginUpdates() { }

    public void endUpdates() { }

    internal virtual void destroy() { }
}

public class UISpacer : UISprite
{
    public UISpacer(int width, int height) : base(null, null, 0, 0, 1)
    {
        setSize(width, height);
    }
}

public class UIButton : UISprite
{
    public UIUVRect highlightedUVframe;
    public AudioClip touchDownSound;

    public event Action<UIButton> onTouchDown, onTouchUp, onTouchUpInside;

    UIButton(UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos) : base(manager, filename, xPos, yPos, 1)
    {
        highlightedUVframe = new UIUVRect(highlightedFilename);
        manager.addButton(this);
    }

    public static UIButton create(UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos)
    {
        return new UIButton(manager, filename, highlightedFilename, xPos, yPos);
    }

    internal void touchDown()
    {
        if (onTouchDown != null) onTouchDown(this);
    }

    internal void touchUp(bool inside)
    {
        if (onTouchUp != null) onTouchUp(this);
        if (inside && onTouchUpInside != null) onTouchUpInside(this);
    }

    internal override void destroy() { manager.removeButton(this); }
}

// A bar whose shown width is value (0..1) of the width it had at UpdateWidth().
public class UIProgressBar : UISprite
{
    float fullWidth;
    float _value = 1f;

    UIProgressBar(UIToolkit manager, string filename, int xPos, int yPos) : base(manager, filename, xPos, yPos, 1) { }

    public static UIProgressBar create(UIToolkit manager, string barFilename, int xPos, int yPos)
    {
        return new UIProgressBar(manager, barFilename, xPos, yPos);
    }

    public void UpdateWidth() { fullWidth = baseWidth; }

    public float value
    {
        get { return _value; }
        set { _value = Mathf.Clamp01(value); baseWidth = fullWidth * _value; }
    }
}

public enum UITextAlignMode { Left, Center }

public enum UITextVerticalAlignMode { Top, Middle }

public enum UITextLineWrapMode { None, MinimumLength, WordWrap, CharacterWrap, JustBoundaries, WrapWordsLetters }

// A font on a toolkit; its instances are the texts shown. Text size is measured with a nominal font of
// lineHeight pixels, each character half as wide, lines wrapped at lineWrapWidth.
public class UIText
{
    const float lineHeight = 32f;

    internal readonly UIToolkit manager;

    public UITextAlignMode alignMode;
    public UITextLineWrapMode wrapMode;
    public float lineWrapWidth;

    public UIText(UIToolkit manager, string fontFilename, string textureFilename)
    {
        this.manager = manager;
    }

    public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale = 1f, int depth = 1, Color? color = null,
        UITextAlignMode? alignMode = null, UITextVerticalAlignMode verticalAlignMode = UITextVerticalAlignMode.Top)
    {
        return new UITextInstance(this, text, xPos, yPos, scale, depth, color ?? Color.white, alignMode ?? this.alignMode, verticalAlignMode);
    }

    internal Vector2 sizeOf(string text, float scale)
    {
        float charWidth = lineHeight * 0.5f * scale, width = 0f;
        int lines = 0;
        foreach (string line in (text ?? string.Empty).Split('\n'))
        {
            float lineWidth = line.Length * charWidth;
            int count = 1;
            if (wrapMode != UITextLineWrapMode.None && lineWrapWidth > 0f && lineWidth > lineWrapWidth)
            {
                count = (int)Math.Ceiling(lineWidth / lineWrapWidth);
                lineWidth = lineWrapWidth;
            }
            lines += count;
            width = Math.Max(width, lineWidth);
        }
        return new Vector2(width, lines * lineHeight * scale);
    }
}

public class UITextInstance : UIObject
{
    readonly UIText font;

    public string text;
    public float textScale;

    internal UITextInstance(UIText font, string text, float xPos, float yPos, float scale, int depth, Color color,
        UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode)
    {
        this.font = font;
        manager = font.manager;
        this.text = text;
        textScale = scale;
        this.color = color;
        origin = new Vector2(alignMode == UITextAlignMode.Center ? 0.5f : 0f, verticalAlignMode == UITextVerticalAlignMode.Middle ? 0.5f : 0f);
        position = new Vector3(xPos, -yPos, depth);
    }

    public override float width { get { return font.sizeOf(text, textScale).x * scale.x; } }
    public override float height { get { return font.sizeOf(text, textScale).y * scale.y; } }
}
