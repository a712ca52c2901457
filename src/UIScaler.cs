/*
 * Show and Hide only raise their events, and SetFloatT sets the scale by interpolating from
 * startScale at 0 to endScale at 1, clamped.
 */
using UnityEngine;

public class UIScaler : IUIShowHide 
{
	public Vector3 startScale;
	public Vector3 endScale;
	public RectTransform transf;
	public UnityEngine.Events.UnityEvent onShow;
	public UnityEngine.Events.UnityEvent onHide;
	public NormProgressTime progress;

	public override void Show()
	{
		onShow.Invoke();
	}
	public override void Hide()
	{
		onHide.Invoke();
	}

	public void SetFloatT(float t)
	{
		transf.localScale = Vector3.Lerp(startScale, endScale, t);
	}
}
