/*
 * Adds every score to a mission total and, while enabled, queues it for an on-screen money popup.
 * Scored starts the Animating coroutine only when no popup is showing. The coroutine fades the
 * text in, shows one queued entry per animDuration, fades the text out and records the best combo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreManager : MonoBehaviour {
	
	static ScoreManager instance = null;
	
	public static ScoreManager Instance
	{
		get { return instance; }
	}
	
	public int TotalMissionScore {
		get {
			return totalMissionScored;
		}
	}
	public int MaxMultiplier {
		get {
			return maxMultiplier;
		}
	}


	public Color textColor;
	public float comboInterval;
	public float textScale;
	public float animDuration;
	public float appearDuration;
	public float messageDuration;
	public Rect	positionPerc;
	public Vector3 startAnimScale;
	public Vector3 targetScale;
	Queue<int> waitingToAdd;
	bool showing = false;
	float lastHit;
	UIText uiText;
	UITextInstance text;
	Vector3 startScale;
	int multiplier;
	int totalScored;
	int totalMissionScored;
	int maxMultiplier;

	void Awake () {
		if (instance != null) {
            GameObject.Destroy(gameObject);
            return;
        } 
		instance = this;
	}

	// Use this for initialization
	void Start () {
		uiText = new UIText (UIManager.Instance.uiText, "Arimo", "Arimo_0.png");
		text = uiText.addTextInstance (" ", 0, 0, textScale * Screen.height * 0.1f, -10);
		text.positionFromCenter (positionPerc.x, positionPerc.y);
		text.color = textColor;
		startScale = text.scale;
		waitingToAdd = new Queue<int>();
		multiplier = 0;

	}

	void FixedUpdate(){
		text.textScale = textScale * Screen.height * 0.1f;
		text.positionFromCenter (positionPerc.x, positionPerc.y);
	}

	/// <summary>
	/// The mission total grows even while disabled; only the popup is skipped.
	/// </summary>
	public void Scored (int score) {
		totalMissionScored += score;
		if (!enabled) {
			return;
		}
		waitingToAdd.Enqueue (score);
		if (!showing) {
			// A new popup starts its combo count from zero.
			multiplier = 0;
			StartCoroutine ("Animating");
		} 
	}

	IEnumerator Animating() {
		if (!showing) {
			text.text = string.Empty;
			showing = true;
			AppearAnim ();
			yield return new WaitForSeconds (appearDuration);
		}
		// Scores queued while this coroutine waits are picked up by this same loop, so they extend
		// the running combo instead of starting a second coroutine.
		while (waitingToAdd.Count > 0) {
			DequeueScoreText ();
			text.scaleFromTo (animDuration, startScale, targetScale, Easing.Elastic.easeIn);
			multiplier ++;
			yield return new WaitForSeconds (animDuration);
			// Once the queue is empty, waiting comboInterval lets a late score re-enter the loop
			// and keep the combo going.
			if (waitingToAdd.Count == 0) {
				yield return new WaitForSeconds (comboInterval);
			}

		}
		text.alphaFromTo (appearDuration, 1, 0,  Easing.Circular.easeIn);
		// The multiplier here equals the number of entries shown in this popup.
		maxMultiplier = multiplier > maxMultiplier ? multiplier : maxMultiplier;
		multiplier = 0;
		totalScored = 0;
		showing = false;
	}

	void AppearAnim() {
		text.hidden = false;
		text.alphaFromTo (appearDuration, 0, 1,  Easing.Circular.easeIn);
	}

	/// <summary>
	/// Scores add up within one popup. For example, 5 then 3 show "+ $5.00" and then "+ $8.00 2X".
	/// </summary>
	void DequeueScoreText () {
		totalScored += waitingToAdd.Dequeue ();
		string txt = "+ $" + totalScored.ToString ("N2");
		if (multiplier > 0) {
			txt = txt + " " + (multiplier + 1) + "X" ;		
		}
		text.text = txt;
	}

	void ResetValues () {

	}

	/// <summary>
	/// Hides the text and halts any running popup, while Scored still adds to the mission total.
	/// </summary>
	public void Disable () {
		enabled = false;
		StopCoroutine ("Animating");
		text.hidden = true;
	}
}
