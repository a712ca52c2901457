/*
 * Scales a particle system's emission rate with height. Every second, while below maxAltitude, the
 * rate is set to maxEmission * y / maxAltitude.
 */
using UnityEngine;
using System.Collections;

public class CloudController : MonoBehaviour {

	private ParticleSystem emitter;
	public float maxAltitude;
	public float maxEmission;

	private float increaseRate;

	// Use this for initialization
	void Start () {
		if (!StateKeeper.Instance.UseClouds) {
			Destroy(gameObject);
		}

		emitter = GetComponent<ParticleSystem>();
		// For example, maxEmission 100 and maxAltitude 500 give 0.2 per unit, so at y 250 the rate
		// is 50. Above maxAltitude the last rate is kept.
		increaseRate = maxEmission/maxAltitude;

		if (emitter == null) {
			Debug.LogError ("Need a particleSystem to work.");
			return;
		}

		if (maxAltitude < 1f) {
			Debug.LogError ("maxAltitude cant be <= 0.");
		}

		StartCoroutine ("CheckAltitude");
	}

	IEnumerator CheckAltitude() {
		while (true) {
			if(transform.position.y < maxAltitude){
				emitter.emissionRate = (increaseRate*transform.position.y);
			}

			yield return new WaitForSeconds(1f);
		}
	}
}
