/*
 * Overlay that hides itself on Start, opens through Show, and on Back or the Escape key hides and
 * calls the stored callback.
 */
using UnityEngine;
using System;

public class MoreGamesScreen : MonoBehaviour {
	Action callback;
	
	void Start () {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Replaces any earlier callback; only the latest one is called on Back.
	/// </summary>
	public void Show(Action callback) {
		this.callback = callback;
		
		gameObject.SetActive(true);
	}
	
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			Back();
		}
	}
	
	public void Back() {
		gameObject.SetActive(false);
		
		if (callback != null) {
			callback();
		}
	}
}
