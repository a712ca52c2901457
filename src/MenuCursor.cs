/*
 * Draws an immediate-mode menu whose selection moves with up and down buttons or by clicking, and
 * runs the action bound to the selected index.
 */
using UnityEngine;

[System.Serializable]
public class CMenuItem {
	public string name;
	public enum Type { Button, CheckBox, List }
	public Type type;
}

public class MenuCursor : MonoBehaviour {

	public Texture2D background;
	public Texture2D highlight;
	public Texture2D cursor;
	public GUISkin titleSkin;
	public CMenuItem[] menuItems;
	[HideInInspector]
	public bool showButtons = true;
	
	private int height = 50;
	/// <summary>
	/// Kept between 0 and menuItems.Length - 1 by Update; OnGUI focuses the button at this index.
	/// </summary>
	private int selectedIdx;

	public ProfileScreen profileScr;

	void Update () {

		if (Input.GetButtonDown("downMenu")) {
			if (selectedIdx < menuItems.Length - 1) {
				selectedIdx ++;
			}
		}
		if (Input.GetButtonDown ("upMenu")) {
			if (selectedIdx > 0) {
				selectedIdx --;
			}
		}
		if ((Input.GetButtonDown("Start")) || (Input.GetButtonDown ("Fire2")) ) {
			MenuAction ();
		}
	}

	void OnGUI () {
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), background, ScaleMode.StretchToFill);
		GUI.skin = titleSkin;
		if (showButtons) {
			for (int i = 0; i < menuItems.Length; i ++) {
				GUI.SetNextControlName ("button" + i);
				int x = Screen.width / 2 - 150;
				int y = Screen.height / 3;
				// Buttons are 300 wide, centered, starting a third of the way down and spaced
				// height + 5 apart, so item 2 sits 110 pixels below item 0.
				if (GUI.Button (new Rect (x, y + i * (height + 5), 300, height), menuItems [i].name)) {
					selectedIdx = i;
					MenuAction ();
					showButtons = false;
				}
				if (GUI.GetNameOfFocusedControl () == ("button" + i)) {
					GUI.Label (new Rect (x - cursor.width, y + i * (height + 5), cursor.width, height), cursor);
				}
			}
			GUI.skin = null;
			// Refocusing every frame keeps the focus, and so the cursor, on the keyboard
			// selection.
			GUI.FocusControl ("button" + selectedIdx);
		} else {
			GUI.Label (new Rect (Screen.width / 2 - 50, Screen.height / 2, 300, height), "Loading...");
		}
	}
	
	private void MenuAction () {
		// Indices match the order of menuItems as drawn; any index above 3 does nothing.
		switch (selectedIdx) {
		case 0 :
            profileScr.Show(ProfileScreen.screenStatus.LOAD);
            
			enabled = false;
			break;
		case 1 :
			//Options
			Application.LoadLevel ("InputScreen");
			break;
		case 2 :
			Application.LoadLevel ("CreditsScreen");
			break;
		case 3 :
			Application.Quit ();
			break;
		default:
			break;
		}
	}
}
