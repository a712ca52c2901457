/*
 * Wraps a pooled particle trail object. Construction stops the particles and parents the object
 * under the pool, and SetParent later attaches it to a missile at a local offset. Play and Stop
 * are virtual so that a renderer-based trail can replace the particle control.
 */
using UnityEngine;

public class MissileTrail {
	
	public uint id;
	public ParticleSystem particle;
	public Transform transf;
	public MissileTrail()
	{}
	
	public MissileTrail(uint id, GameObject go, Transform parent)
	{
		this.id = id;
		particle = go.GetComponent<ParticleSystem>();
		if (particle != null)
		{
			particle.Stop();
		}
		transf = go.transform;
		transf.parent = parent;
	}
	
	public bool IsActive {
		get { return particle.isPlaying; }
	}
	
	public void SetParent(Transform parent, Vector3 adjust)
    {
    	transf.parent = parent;
    	transf.localPosition = adjust;
    	transf.localRotation = Quaternion.identity;
    }
	
	public virtual void Stop() 
	{ 
		if (particle != null)
		{
			particle.Stop();
		}
	}
	
	public virtual void Play() 
	{ 
		if (particle != null)
		{
			particle.Play();
		}
	}
}
