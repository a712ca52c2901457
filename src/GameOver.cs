/*
 * After waitTime seconds, plays this object's audio if sound is on. After another 1.5 seconds it
 * starts waiting for Start, Fire2 or any touch, and any of these loads MissionScreen. Start moves
 * StateKeeper's music index on by one and launches that timing coroutine. While it waits for
 * input, OnGUI draws a 250-by-20 prompt texture centred 100 pixels above the bottom, except when
 * the loaded scene index is 0.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour 
{
	public Texture2D carimbo;
	public Texture2D pressButton;
	public Texture2D tapScreen;
	
	public float waitTime=5.0f;
	
	
	bool showGameOver;
	bool waitForExit;
	
	
	
	// Use this for initialization
	void Start () 
	{
		waitForExit = false;
		
		StateKeeper.Instance.currentMusic++;
		
		StartCoroutine(WaitForEnd ());
	}
	
	void Update()
	{
		
		if (waitForExit)
		{
			
			if ( Input.GetButtonDown("Start") || Input.GetButtonDown ("Fire2") || Input.touchCount > 0)
			{
				Application.LoadLevel("MissionScreen");
			}
		}
	}
	
	
	void OnGUI()
	{
		GUI.depth = 0;

		if (Application.loadedLevel != 0 && waitForExit )
		{
			Rect rct  = new Rect(Screen.width / 2 - 125 , Screen.height - 100  , 250, 20 );
			GUI.DrawTexture( rct , tapScreen );
		}
	}
	
	IEnumerator WaitForEnd()
	{
		yield return new WaitForSeconds(waitTime);
		
		if (StateKeeper.Instance.SoundOn == true)
		{
			GetComponent<AudioSource>().Play();
		}
		
		showGameOver = !Player.Instance.currentMission.success;
		
		//wait some time, so the player can read the carimbo :)
		yield return new WaitForSeconds(1.5f);
		waitForExit =true;
	}
}
