/*
 * Lazily created singleton holding registered TouchButtons; each frame it passes every current
 * touch to every button's CheckTouch, and OnGUI draws each button's texture in its rect.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchButtonManager : MonoBehaviour {

	//properties
	public static TouchButtonManager Instance{
		get{
			// On first access it builds a host GameObject; Awake runs inside AddComponent, so the
			// button list exists before AddButton is called.
			if(instance==null){
				GameObject goContainer = new GameObject("_TouchButtonManager");
				instance = goContainer.AddComponent<TouchButtonManager>();
			}
			
			return instance;
		}
	}
	private static TouchButtonManager instance;
	
	private List<TouchButton> buttons;
	
	
	private void Awake(){
		Setup();
	}
	
	private void Setup(){
		buttons = new List<TouchButton>();
	}
	
	
	public void AddButton(TouchButton tchb){
		buttons.Add(tchb);
	}
	public void RemoveButton(TouchButton tchb){
		buttons.Remove(tchb);
	}
	
	// Update is called once per frame
	void Update () {
		if(!(Input.touchCount > 0))
			return;
		for(int j = 0; j < buttons.Count; j++)
		{
			for(int i = 0; i < Input.touchCount; i++)
				buttons[j].CheckTouch(Input.GetTouch(i));
		}
	}
	
	private void OnGUI(){
		for(int i = 0; i < buttons.Count; i++){
			GUI.DrawTexture(buttons[i].rect, buttons[i].texture);	
		}
	}
}
