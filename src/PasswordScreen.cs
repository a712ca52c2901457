/*
 * Asks for a password in a masked immediate-mode field, loads level when the text equals blah, and
 * quits the application once misses reach maxErrors.
 */
using UnityEngine;

public class PasswordScreen : MonoBehaviour {

    public string level;
    public string blah;
    public int maxErrors;

    private string informed;
    private int timesMissed;

    public Rect rctField;
    public Rect rctLbl;
    public Rect rctBtn;
    
    void Awake () {
	}
	
	void Start () {
	    timesMissed = 0;
	    informed = string.Empty;

	    // The inspector rects are replaced once by RectUtility.PropToRect's result, so OnGUI draws
	    // with the converted values.
	    rctField = RectUtility.PropToRect(rctField);
	    rctLbl = RectUtility.PropToRect(rctLbl);
	    rctBtn = RectUtility.PropToRect(rctBtn);
	}
	
	void Update () {
	    // With maxErrors at zero or below, this already quits on the first frame.
	    if (timesMissed >= maxErrors)
        {
            Application.Quit();
	    }
	}

    void OnGUI () { 
	    GUI.Label (rctLbl, "Password");
        informed = GUI.PasswordField (rctField, informed, '*');
        if (GUI.Button (rctBtn, "OK")) 
        {
            if (informed.Equals(blah))
            {
                Application.LoadLevel(level);
            }
            else
            {
                informed = string.Empty;
                timesMissed ++;
            }
            
        }
    }
}
