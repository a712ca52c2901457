// Stand-in for the 2D UI kit (UIToolkit): its positioning and tween extension methods. Positions place an
// object's box inside its parent's box (or the screen); tweens run over Time.deltaTime with the given easing.
using System;
using UnityEngine;

public static class IPositionablePositioningExtensions
{
    public static void pixelsFromTopLeft(this UIObject o, int top, int left)
    {
        o.place(left, top);
    }

    public static void pixelsFromBottomLeft(this UIObject o, int bottom, int left)
    {
        o.place(left, o.parentHeight - bottom - o.height);
    }

    public static void positionCenter(this UIObject o)
    {
        o.place((o.parentWidth - o.width) * 0.5f, (o.parentHeight - o.height) * 0.5f);
    }

    public static void positionFromCenter(this UIObject o, float percentFromTop, float percentFromLeft)
    {
        o.place((o.parentWidth - o.width) * 0.5f + percentFromLeft * o.parentWidth, (o.parentHeight - o.height) * 0.5f + percentFromTop * o.parentHeight);
    }

    // Centred across, moved by percentFromLeft.
    public static void positionFromTop(this UIObject o, float percentFromTop, float percentFromLeft)
    {
        o.place((o.parentWidth - o.width) * 0.5f + percentFromLeft * o.parentWidth, percentFromTop * o.parentHeight);
    }

    public static void positionFromBottomRight(this UIObject o, float percentFromBottom, float percentFromRight)
    {
        o.place(o.parentWidth * (1f - percentFromRight) - o.width, o.parentHeight * (1f - percentFromBottom) - o.height);
    }
}

/// <summary>
/// These tweens return nothing in this stub, unlike UIToolkit's, which return a UIAnimation that
/// the caller can keep, wait on or stop.
/// </summary>
public static class UIObjectAnimationExtensions
{
    public static void alphaFromTo(this UIObject o, float duration, float start, float target, Func<float, float> ease)
    {
        o.animate(duration, ease, t => o.alpha = start + (target - start) * t);
    }

    public static void colorTo(this UIObject o, float duration, Color target, Func<float, float> ease)
    {
        o.colorFromTo(duration, o.color, target, ease);
    }

    public static void colorFromTo(this UIObject o, float duration, Color start, Color target, Func<float, float> ease)
    {
        o.animate(duration, ease, t => o.color = new Color(start.r + (target.r - start.r) * t, start.g + (target.g - start.g) * t,
            start.b + (target.b - start.b) * t, start.a + (target.a - start.a) * t));
    }

    public static void scaleTo(this UIObject o, float duration, Vector3 target, Func<float, float> ease)
    {
        o.scaleFromTo(duration, o.scale, target, ease);
    }

    public static void scaleFromTo(this UIObject o, float duration, Vector3 start, Vector3 target, Func<float, float> ease)
    {
        o.animate(duration, ease, t => o.scale = start + (target - start) * t);
    }

    public static void positionFromTo(this UIObject o, float duration, Vector3 start, Vector3 target, Func<float, float> ease)
    {
        o.animate(duration, ease, t => o.position = start + (target - start) * t);
    }

    public static void eulerAnglesFromTo(this UIObject o, float duration, Vector3 start, Vector3 target, Func<float, float> ease)
    {
        o.animate(duration, ease, t => o.eulerAngles = start + (target - start) * t);
    }
}
