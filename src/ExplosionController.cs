/*
 * One pooled explosion (see ExplosionPool): Play moves it to the given position and starts its
 * particle systems and sound; Stop halts them so the explosion can be reused.
 */
using UnityEngine;

public class ExplosionController : MonoBehaviour
{
	public void Play (Vector3 position)
	{
		transform.position = position;
		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
		{
			particle.Play();
		}
		if (GetComponent<AudioSource>())
			GetComponent<AudioSource>().Play();
	}

	public void Stop ()
	{
		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
		{
			particle.Stop();
		}
		if (GetComponent<AudioSource>())
			GetComponent<AudioSource>().Stop();
	}
}
