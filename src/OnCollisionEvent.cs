/*
 * Raises onEnter and onExit on collisions, limited to filterTag objects when filterByTag is set.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnCollisionEvent : MonoBehaviour {
	public bool filterByTag = false;
	public string filterTag;
	
	public UnityEvent onEnter;
	public UnityEvent onExit;
	
	void OnCollisionEnter(Collision collision){
		if(filterByTag && !collision.gameObject.CompareTag(filterTag)){
			return;
		}
		onEnter.Invoke();
	}
	
	void OnCollisionExit(Collision collision){
		if(filterByTag && !collision.gameObject.CompareTag(filterTag)){
			return;
		}
		onExit.Invoke();
	}
}
