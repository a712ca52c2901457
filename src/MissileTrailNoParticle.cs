/*
 * Drives a trail with a TrailRenderer instead of particles, starting hidden. Play and Stop toggle
 * both the GameObject's active state and the renderer, leaving the base particle field unset.
 */
using UnityEngine;

public class MissileTrailNoParticle: MissileTrail {
	public TrailRenderer renderer;
	public GameObject go;
	
	public MissileTrailNoParticle(uint id, GameObject go, Transform parent)
    {
    	this.go = go;
    	renderer = go.GetComponent<TrailRenderer>();
    	transf = go.transform;
        transf.parent = parent;
    	renderer.enabled = false;
    }
	
	public override void Stop()
    {
    	go.SetActive(false);
    	renderer.enabled = false;;
    }
	
	public override void Play()
    {
    	go.SetActive(true);
    	renderer.enabled = true;
    	Debug.Log("MissileTrailNoParticle play");
    }
}
