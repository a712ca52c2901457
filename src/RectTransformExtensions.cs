/*
 * Extension methods that size, anchor and pivot a RectTransform. SetAnchor puts both anchors at
 * the preset's point and the anchored position at the given offset; SetWidth changes the size
 * delta, which is the width while both anchors share a point.
 */
using UnityEngine;

public static class RectTransformExtensions
{
	public enum AnchorPresets
	{
		TopCenter
	}

	public enum PivotPresets
	{
		TopCenter
	}

	public static void SetAnchor(this RectTransform source, AnchorPresets preset, int offsetX, int offsetY)
	{
		source.anchoredPosition = new Vector2(offsetX, offsetY);

		switch (preset)
		{
			case AnchorPresets.TopCenter:
				source.anchorMin = new Vector2(0.5f, 1f);
				source.anchorMax = new Vector2(0.5f, 1f);
				break;
		}
	}

	public static void SetPivot(this RectTransform source, PivotPresets preset)
	{
		switch (preset)
		{
			case PivotPresets.TopCenter:
				source.pivot = new Vector2(0.5f, 1f);
				break;
		}
	}

	public static float GetWidth(this RectTransform source)
	{
		return source.rect.width;
	}

	public static float GetHeight(this RectTransform source)
	{
		return source.rect.height;
	}

	public static void SetWidth(this RectTransform source, float width)
	{
		source.sizeDelta = new Vector2(width, source.sizeDelta.y);
	}
}
