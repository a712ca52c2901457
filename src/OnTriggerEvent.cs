/*
 * Raises onEnter and onExit on trigger contact, optionally only for colliders tagged filterTag.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnTriggerEvent : MonoBehaviour {
	public bool filterByTag = false;
	public string filterTag;
	
	public UnityEvent onEnter;
	public UnityEvent onExit;
	
	void OnTriggerEnter(Collider other){
		if(filterByTag && !other.CompareTag(filterTag)){
			return;
		}
		
		onEnter.Invoke();
	}
	
	void OnTriggerExit(Collider other){
		if(filterByTag && !other.CompareTag(filterTag)){
			return;
		}
		
		onExit.Invoke();
	}
}
