/*
 * Draws one GUI button for each name in levelNames; clicking a button loads the scene with that
 * name.
 */
using UnityEngine;

public class SceneSelect : MonoBehaviour {

	public string[] levelNames;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI(){

		GUILayout.BeginVertical();

		for(int i=0; i < levelNames.Length; i++){
			if(GUILayout.Button(levelNames[i]))
				Application.LoadLevel(levelNames[i]);
		}

		GUILayout.EndVertical();

	}
}
