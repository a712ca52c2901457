/*
 * Draws a filter texture stretched over this camera's screen area on every GUI pass, and can
 * destroy its own object after a two-second delay.
 */
using UnityEngine;
using System.Collections;

public class BombCameraController : MonoBehaviour
{
	public Texture2D filterTex;
	
	void OnGUI()
	{
		Rect oldRct = GetComponent<Camera>().pixelRect;
		// GUI space has y pointing down, unlike pixelRect, so the y value is flipped.
		GUI.DrawTexture(new Rect(oldRct.x, Screen.height - oldRct.y - oldRct.height, oldRct.width, oldRct.height), filterTex, ScaleMode.StretchToFill);
	}

    public void SelfDestruct()
    {
        StartCoroutine(DelayedDestruct());
    }

    IEnumerator DelayedDestruct()
    {
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }
}
