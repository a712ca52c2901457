/*
 * Full-screen IMGUI settings menu that reads and writes StateKeeper directly on every GUI pass.
 * Each row pairs a label with choice buttons. The choice that matches the stored value gets the
 * "OnButton" style and the others get "OffButton", so the highlight follows the setting. The rows
 * cover sound, music, clouds, control mode, vertical inversion, a profile reset and sensitivity.
 * The layout sits in a group that starts at 30% of the screen and spans half its size, and OK
 * loads the title scene.
 */
using UnityEngine;

public class InputMenu : MonoBehaviour {

	public Texture2D background;
	public Texture2D cursor;
	public GUISkin  customSkin;

	float minWidth  = 100f;
	float minHeight = 50f;
	

	void Start()
	{
		float scrHeight = Screen.height;
		float scrWidth  = Screen.width;
		
		// Minimum sizes are scaled against a 1024-by-768 layout; on a 2048-by-1536 screen,
		// minWidth becomes 200 and minHeight 100.
		float scrMulHei  = scrHeight / 768;
		float scrMulWid  = scrWidth  / 1024;

		minHeight *= scrMulHei;
		minWidth  *= scrMulWid;
	}

	void OnGUI()
	{

		// The custom skin is set only for this menu and reset to null at the end, so other GUI
		// code keeps the default skin.
		GUI.skin = customSkin;

		Rect rct = new Rect(0, 0, Screen.width , Screen.height );

		if (background != null)
		{
			GUI.DrawTexture(rct, background);
		}

		GUI.BeginGroup(new Rect( Screen.width * 0.3f , Screen.height * 0.3f , Screen.width * 0.5f , Screen.height * 0.5f ));

		GUILayout.BeginHorizontal();
		GUILayout.Label( "Sound:", GUILayout.MinWidth(minWidth) , GUILayout.MinHeight(minHeight));
		GUIStyle style = GUI.skin.GetStyle( StateKeeper.Instance.SoundOn ? "OnButton" : "OffButton" );
		if (GUILayout.Button("On",style , GUILayout.MinWidth(50), GUILayout.MinHeight(minHeight))) 
		{
			StateKeeper.Instance.SoundOn = true;
		}
		
		style = GUI.skin.GetStyle(  !StateKeeper.Instance.SoundOn ? "OnButton" : "OffButton" );
		
		if (GUILayout.Button("Off",style , GUILayout.MinWidth(50), GUILayout.MinHeight(minHeight))) 
		{
			StateKeeper.Instance.SoundOn = false;
		}
		GUILayout.EndHorizontal();


		//music
		GUILayout.BeginHorizontal();
		GUILayout.Label( "Music:", GUILayout.MinWidth(minWidth) , GUILayout.MinHeight(minHeight));
		
		style = GUI.skin.GetStyle( StateKeeper.Instance.MusicOn ? "OnButton" : "OffButton" );
		
		
		if (GUILayout.Button("On",style , GUILayout.MinWidth(50), GUILayout.MinHeight(minHeight))) 
		{
			StateKeeper.Instance.MusicOn = true;

			// The On and Off buttons send Play or Stop by SendMessage to whichever AudioSource
			// FindObjectOfType returns.
			AudioSource musicPlayer = FindObjectOfType(typeof(AudioSource)) as AudioSource;
			musicPlayer.gameObject.SendMessage("Play");
		}
		
		style = GUI.skin.GetStyle(   !StateKeeper.Instance.MusicOn ? "OnButton" : "OffButton" );
		
		if (GUILayout.Button("Off",style , GUILayout.MinWidth(50), GUILayout.MinHeight(minHeight))) 
		{
			StateKeeper.Instance.MusicOn = false;

			AudioSource musicPlayer = FindObjectOfType(typeof(AudioSource)) as AudioSource;
			musicPlayer.gameObject.SendMessage("Stop");
		}
		GUILayout.EndHorizontal();
		
		
		//clouds
		GUILayout.BeginHorizontal();
		GUILayout.Label( "Clouds Effect:", GUILayout.MinWidth(minWidth) , GUILayout.MinHeight(minHeight));
		
		style = GUI.skin.GetStyle( StateKeeper.Instance.UseClouds ? "OnButton" : "OffButton" );
		
		if (GUILayout.Button("On",style , GUILayout.MinWidth(50), GUILayout.MinHeight(minHeight))) 
		{
			StateKeeper.Instance.UseClouds = true;
		}
		
		style = GUI.skin.GetStyle(   !StateKeeper.Instance.UseClouds ? "OnButton" : "OffButton" );
		
		if (GUILayout.Button("Off",style , GUILayout.MinWidth(50), GUILayout.MinHeight(minHeight))) 
		{
			StateKeeper.Instance.UseClouds = false;
		}
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label( "Controls:", GUILayout.MinWidth(minWidth) , GUILayout.MinHeight(minHeight));
		
		style = GUI.skin.GetStyle(   StateKeeper.Instance.MMControl == MovementControl.TouchPad ? "OnButton" : "OffButton" );
		
		if (GUILayout.Button("Touch",style , GUILayout.MinWidth(minWidth), GUILayout.MinHeight(minHeight))) 
		{
			StateKeeper.Instance.MMControl = MovementControl.TouchPad;
		}
		
		style = GUI.skin.GetStyle(   StateKeeper.Instance.MMControl == MovementControl.Accelerometer ? "OnButton" : "OffButton" );
		
		if (GUILayout.Button("Accelerometer",style , GUILayout.MinWidth(minWidth), GUILayout.MinHeight(minHeight))) 
		{
			StateKeeper.Instance.MMControl = MovementControl.Accelerometer;
		}
		GUILayout.EndHorizontal();

		
		GUILayout.BeginHorizontal();
		style = GUI.skin.GetStyle( StateKeeper.Instance.invertY ? "OnButton" : "OffButton" );
		if (GUILayout.Button("Invert Vertical Control",style , GUILayout.MinWidth(50), GUILayout.MinHeight(minHeight))) 
		{
			// This button flips the stored value instead of setting a fixed one.
			StateKeeper.Instance.invertY = !StateKeeper.Instance.invertY;
		}
		
		if (GUILayout.Button("Reset Player Status")) 
		{
			// Clears the player profiles at once, with no confirmation step.
			Player.Instance.ClearProfiles();
		}
		
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label( "Sensitivity:", GUILayout.MinWidth(minWidth) , GUILayout.MinHeight(minHeight));
		// The slider's result is written back on every pass, so dragging updates StateKeeper live
		// within the range 0.01 to 1.
		StateKeeper.Instance.Sensitivity = GUILayout.HorizontalSlider( StateKeeper.Instance.Sensitivity , 0.01f , 1f ,  GUILayout.MinWidth(150), GUILayout.MinHeight(minHeight));
		GUILayout.EndHorizontal();

		
		GUILayout.BeginHorizontal();
		
		if (GUILayout.Button("OK" 	   , GUILayout.MinWidth(minWidth), GUILayout.MinHeight(minHeight))) 
		{
			Application.LoadLevel(StateKeeper.Instance.TitleScreenName);
		}
		GUILayout.EndHorizontal();


		GUI.EndGroup();
		GUI.skin = null;
	}
}
