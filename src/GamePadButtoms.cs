using UnityEngine;
using UnityEngine.EventSystems;

public class GamePadButtoms : MonoBehaviour {

	
	
	void Start()
	{
	}

	// Update is called once per frame
	void Update () {
	
	}
}
