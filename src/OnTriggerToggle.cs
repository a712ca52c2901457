/*
 * A collider tagged tagToTest entering the trigger flips one shared flag and applies it to the
 * listed GameObjects and Renderers. SetAll sets a given state instead. toggleAction fires before
 * each change. toggleOnce objects each invert their own state one time, then leave the list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class OnTriggerToggle : MonoBehaviour {
	
	public List<GameObject> toggleOnce;
	public List<GameObject> gameObjects;
	public List<Renderer> renderers;
	public string tagToTest;
	
	private bool active = true;
	
	public UnityEvent toggleAction;
	
	// Use this for initialization
	void Start () {
		// Replaces null lists with empty ones so the loops can rely on Count.
		if(gameObjects == null){
			gameObjects = new List<GameObject>();
		}
		if(toggleOnce == null){
			toggleOnce = new List<GameObject>();
		}
		if(renderers == null){
			renderers = new List<Renderer>();
		}
	}
	
	void ToggleGameObjects (bool active)
	{
		// Walks backward so removing destroyed entries does not skip elements.
		for(int i = gameObjects.Count-1; i >= 0; i--){
			if(gameObjects[i] == null){
				gameObjects.RemoveAt(i);
			}else{
				gameObjects[i].SetActive(active);
			}
		}
	}
	
	void ToggleRenderers (bool active)
	{
		for(int i = renderers.Count-1; i >= 0; i--){
			if(renderers[i] == null){
				renderers.RemoveAt(i);
			}else{
				renderers[i].enabled = active;
			}
		}
	}
	//method to be called by other events
	public void SetAll (bool active)
	{
		toggleAction.Invoke();
		
		this.active = active;
		ToggleGameObjects(active);
		ToggleRenderers(active);
		ToggleOnce();
	}
	
	void Toggle ()
	{
		toggleAction.Invoke();
		
		active = !active;
		ToggleGameObjects(active);
		ToggleRenderers(active);
		ToggleOnce();
	}
	
	void ToggleOnce(){
		if(toggleOnce.Count == 0){
			return;
		}
		for(int i = toggleOnce.Count-1; i >= 0; i--){
			if(toggleOnce[i] == null){
				toggleOnce.RemoveAt(i);
			}else{
				
				// Each object inverts its own current state, independent of the shared flag.
				toggleOnce[i].SetActive(!toggleOnce[i].activeSelf);
			}
		}
		// Emptied so later toggles leave these objects alone.
		toggleOnce.Clear();
	}
	
	void OnTriggerEnter(Collider other){
		if(other.CompareTag(tagToTest)){
			Toggle ();
		}
	}
}
