/*
 * Mirrors an async operation's progress in an image's fill amount each frame, once Begin has been
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
	public Image imgBar;
	protected AsyncOperation asyncop;
	protected bool began;
	
	void Update ()
	{
		if (asyncop == null || !began)
			return;

		imgBar.fillAmount = asyncop.progress;
	}
	
	public void Begin (AsyncOperation asyncop)
	{
		this.asyncop = asyncop;
		began = true;
	}
}
