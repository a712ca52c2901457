/*
 * Draws a "Click Here" text area 200 pixels wide near the top centre of the screen, using the
 * assigned skin.
 */
using UnityEngine;

public class DemoScript : MonoBehaviour {

    public GUISkin guiSkin;
    
    void OnGUI()
    {
        GUI.TextArea(new Rect(Screen.width / 2 - 100, 50, 200, 30), "Click Here", guiSkin.textArea);
    }

}
