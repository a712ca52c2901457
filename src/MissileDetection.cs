/*
 * Warns the player of missiles homing on them, registered through AddMissile and RemoveMissile.
 * TestProximity runs every timeInterval seconds until the mission ends: it drops destroyed or
 * inactive missiles, finds the nearest distance, sets the beep interval from it, and shows or
 * hides the HUD warning once per change. ProximitySound plays the alert and then waits
 * alertTimeInterval, so nearer missiles beep faster.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissileDetection : MonoBehaviour {
	private List <Transform> targetingPlayer;
	private static MissileDetection instance;
	private float timeInterval;
	private float alertTimeInterval;
	// distances
	private float lowerDistance;
	public float maximumDistance;
	public float minimumInterval;
	public float maximumInterval;

	private GameController gameController;
	private HUD hud;
	private Transform playerTransf;
	public AudioSource audioSound;
	
    private bool showingMsg;

	#region unity funcions

	public static MissileDetection Instance {
		get {
			return instance;
		}
	}

	private void Awake () {
		if (instance != null) {
			return;
		}
		instance = this;
	}

	private void Start () {
		gameController = GameController.Instance;
		playerTransf = MoverController.Instance.transform;
		hud = HUD.Instance;
		targetingPlayer = new List <Transform> ();
		StartCoroutine ("TestProximity");
		StartCoroutine ("ProximitySound");
		timeInterval = 0.05f;
	}

	public void AddMissile (MissileControllerAI mc) {
		targetingPlayer.Add (mc.transform);
	}

	public void RemoveMissile (MissileControllerAI mc) {
		targetingPlayer.Remove (mc.transform);
	}
    #endregion

    #region detection methods
    private IEnumerator TestProximity () {
		while (!gameController.MissionEnded) {
			// Calculate distance between missiles and player, reset alertTimeInterval with each calc
			lowerDistance = float.MaxValue;
			// Walks backwards so RemoveAt does not skip the next entry.
			for (int i = targetingPlayer.Count - 1; i >= 0; i --) {
				if (targetingPlayer[i] == null || !targetingPlayer[i].gameObject.activeInHierarchy) { 
					targetingPlayer.RemoveAt (i);
				} else {
					float distance = Vector3.Distance (playerTransf.position, targetingPlayer[i].position);
					lowerDistance = distance < lowerDistance ? distance : lowerDistance;
				}
			}
			if (targetingPlayer.Count > 0) {
				// Example: minimumInterval 0.1, maximumInterval 1 and maximumDistance 2000 with
				// the nearest missile at 500 give 0.1 + 0.9 * 0.25 = 0.325 s; Lerp clamps, so
				// beyond maximumDistance the interval is maximumInterval.
				alertTimeInterval = Mathf.Lerp (
					minimumInterval, maximumInterval,
					lowerDistance / maximumDistance);
				if (!showingMsg) {
					showingMsg = true;
					hud.ShowMissileWarning ();
				}
			} else if (showingMsg) {
				showingMsg = false;
				hud.HideMissileWarning ();
			}
			yield return new WaitForSeconds (timeInterval);
		}
		// Once the mission has ended the object is deactivated, which also stops both coroutines.
		gameObject.SetActive (false);
	}

	private IEnumerator ProximitySound () {
		while (true) {
			if (targetingPlayer.Count > 0) {
				audioSound.Play ();
            } else {
				alertTimeInterval = 0.5f; // Tempo minimo do som de aviso de missil
			}
			yield return new WaitForSeconds (alertTimeInterval);
		}
	}
    #endregion
}
