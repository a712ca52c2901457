/*
 * Runs a normalised value over duration seconds of real time (so it still runs while timeScale is
 * changed) and passes it to onProgress every frame: 0 to 1, or 1 to 0 when reversed. Pausing with
 * PauseTime reverses it, taking the time scale from 1 down to 0.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class NormProgressTime : MonoBehaviour {

	public float duration = 1f;
	public FloatEvent onProgress;

	public void Begin(bool reverse) {
		StopCoroutine("Progress");
		StartCoroutine("Progress", reverse);
	}

	IEnumerator Progress(bool reverse) {
		for (float t = 0; t < duration; t += Time.unscaledDeltaTime) {
			onProgress.Invoke(reverse ? 1f - t / duration : t / duration);
			yield return null;
		}
		onProgress.Invoke(reverse ? 0f : 1f);
	}
}
