/*
 * Draws a square button in the top-right corner, as wide as 16% of the screen height, that cycles
 * between two languages. Each press stores the choice in StateKeeper, reloads localization and
 * reloads the current scene.
 */
using UnityEngine;

public class ChangeLangTest : MonoBehaviour {

	private Rect botPos;
	private string[] langs = {"pt-BR" , "en-US"};
	private int idx;
	
	// Use this for initialization
	void Start () {
		float botSize =(Screen.height*.16f);
		botPos = new Rect(Screen.width - botSize , 0, botSize, botSize);

		idx =StateKeeper.Instance.langIdx;
	}
	
	void ChangeLang()
	{
		idx++;
		if(idx>=langs.Length){
			idx=0;
		}
		
		StateKeeper.Instance.langIdx = idx;
		StateKeeper.Instance.lang = langs[idx];
		
		Localization.Instance.Reload();
		
		Application.LoadLevel( Application.loadedLevel );
	}
	
	void OnGUI()
	{
		
		if(GUI.Button(botPos, langs[idx])){
			ChangeLang();
		}
		
	}
}
