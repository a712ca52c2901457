/*
 * Turns rects given in percent into pixel rects for GUI drawing. PropToRect scales x and width by
 * the screen width and y and height by the screen height; with a parent rect it scales by the
 * parent's size instead and leaves adding the parent's position to the caller. The HSqr forms make
 * a square whose side is the height percent of the screen height, the RightHSqr one with x counted
 * from the right edge. RectToScreen turns a GUI rect (origin top-left) into screen coordinates
 * (origin bottom-left).
 */
using UnityEngine;

public static class RectUtility
{
	public static Rect PropToRect(Rect prop)
	{
		return PropToRect(prop, new Rect(0f, 0f, Screen.width, Screen.height));
	}

	public static Rect PropToRect(Rect prop, Rect parent)
	{
		return new Rect(prop.x * 0.01f * parent.width, prop.y * 0.01f * parent.height,
			prop.width * 0.01f * parent.width, prop.height * 0.01f * parent.height);
	}

	public static Rect PropToRectHSqr(Rect prop)
	{
		float side = prop.height * 0.01f * Screen.height;
		return new Rect(prop.x * 0.01f * Screen.width, prop.y * 0.01f * Screen.height, side, side);
	}

	public static Rect PropToRect_RightHSqr(Rect prop)
	{
		Rect rct = PropToRectHSqr(prop);
		rct.x = Screen.width - rct.x - rct.width;
		return rct;
	}

	public static Rect RectToScreen(Rect rect)
	{
		return new Rect(rect.x, Screen.height - rect.y - rect.height, rect.width, rect.height);
	}
}
