/*
 * Raises onHide when the renderer leaves all cameras' view, only in play mode.
 */
using UnityEngine;

public class HideWhenInvisible : MonoBehaviour {

	public delegate void HideEvent();
	public HideEvent onHide;

	void OnBecameInvisible()
	{
		if(onHide!=null && Application.isPlaying)
		{
			onHide();
		}
	}
}
