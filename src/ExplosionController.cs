/*
 * One pooled explosion (see ExplosionPool): Play moves it to the given position and starts its
 * particle systems and sound; Stop halts them so the explosion can be reused.
 */
using UnityEngine;

public class ExplosionController : MonoBehaviour
{
	ParticleSystem[] particles;
	AudioSource sound;

	void Awake ()
	{
		particles = GetComponentsInChildren<ParticleSystem>();
		sound = GetComponent<AudioSource>();
	}

	public void Play (Vector3 position)
	{
		transform.position = position;
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].Play();
		}
		if (sound)
			sound.Play();
	}

	public void Stop ()
	{
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].Stop();
		}
		if (sound)
			sound.Stop();
	}
}
