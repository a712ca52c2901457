/*
 * Lazily creates the shared instance: the first read of Instance loads the GameContentInstance
 * prefab from Resources, instantiates it and keeps its component, whose contentController other
 * code reaches through it.
 */
using UnityEngine;

public class GameContentInstance : MonoBehaviour {

	//---Singleton implementation---
	#region Singleton implementation

	protected static GameContentInstance instance;
	public static GameContentInstance Instance{
		get{
			if(instance == null){
				GameObject resource =  Resources.Load("GameContentInstance") as GameObject;
				GameObject inst = GameObject.Instantiate(resource);
				instance = inst.GetComponent<GameContentInstance>();
			}
			
			return instance;
		}
	}

	#endregion

	public GameContentController contentController;
}
