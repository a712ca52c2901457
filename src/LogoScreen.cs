/*
 * Shows a full-screen logo once per application run, then hands over to the title screen, after a
 * fade when duration ends or at once on a mouse click.
 */
using UnityEngine;
using System.Collections;

public class LogoScreen : MonoBehaviour {
	/// <summary>
	/// Static, so it survives scene loads; later copies destroy themselves in Start.
	/// </summary>
	public static bool firstShow = true;

	public float hProp; //logo height proportiona to screen height
	public float duration;
	public Texture logo;
	public Texture bg;
	public FadeInOut fade;
	public TitleScreen title;
	
	private bool ending;
	private Rect logoRct;
	private Rect bgRct;

	public UnityEngine.Events.UnityEvent onDone;

	void Start () {
		if (!firstShow) {
			Destroy(this.gameObject);
			return;
		} else {
			firstShow = false;
		}
		fade.fadeIn ();
		StartCoroutine ("WaitToSkip");
		// Square logo whose side is hProp times screen height, centered; at 1920x1080 with hProp
		// 0.5 it is 540 pixels wide at 690, 270.
		logoRct.height = logoRct.width = hProp * Screen.height;
		logoRct.x = Screen.width * 0.5f - (logoRct.width * 0.5f);
		logoRct.y = Screen.height * 0.5f - (logoRct.height * 0.5f);
		bgRct = new Rect (0, 0, Screen.width, Screen.height);
	}
	
	void Update () {
		if (Input.GetMouseButtonUp (0)) {
            // Once the timed fade has begun, clicks are ignored and the fade's callback finishes
            // the handover.
            if (ending) {
                return;
            }
			StopCoroutine("WaitToSkip");
			ending = true;
			ToTitle ();
		} 
	}

	void OnGUI () {
		GUI.DrawTexture (bgRct, bg);
		GUI.DrawTexture (logoRct, logo);
	}

	IEnumerator WaitToSkip () {
		yield return new WaitForSeconds (duration);
		End();
	}

	void End () {
		ending = true;
		fade.fadeOut (ToTitle);
	}

	void ToTitle () {
		enabled = false;
		title.Show ();
		onDone.Invoke ();
	}
}
