/*
 * Saves the player's status, then shows the win or lost texture full-screen, scaled and cropped.
 * Start defaults to the lost texture and sound and switches to the win pair when the current
 * mission succeeded. The clip plays only when music is on.
 */
using UnityEngine;

public class GameOverScreen : MonoBehaviour 
{
	public CGameOverObj win;
	public CGameOverObj lost;

	Texture2D texToShow;

	// Use this for initialization
	void Start () 
	{
		Player.Instance.PrintStatus();
		Player.Instance.SaveStatus();
		Player.Instance.PrintStatus();

		texToShow = lost.gameOverTex;
        GetComponent<AudioSource> ().clip = lost.gameOverSound;

		if (Player.Instance.currentMission.success)
		{
			texToShow = win.gameOverTex;
            GetComponent<AudioSource>().clip = win.gameOverSound;
		}
		if (StateKeeper.Instance.MusicOn) GetComponent<AudioSource>().Play();
	}

	void OnGUI()
	{
		GUI.depth = 1;
		GUI.DrawTexture(new Rect(0f , 0f , Screen.width , Screen.height) , texToShow , ScaleMode.ScaleAndCrop);
	}
}
