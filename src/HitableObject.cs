/*
 * Spawns the hit particle prefab and emits it once, aligned to the surface normal for a raycast
 * hit or unrotated for a plain position.
 */
using UnityEngine;

public class HitableObject : MonoBehaviour {

  public HitNames hitName;
  public Transform hitParticle;

  public void Hit(RaycastHit hit){
    Transform h = Instantiate (hitParticle, hit.point, Quaternion.FromToRotation(Vector3.up,hit.normal));
    h.GetComponent<ParticleEmitter>().Emit();
  }

  public void Hit(Vector3 pos){
    Transform h = Instantiate (hitParticle, pos, Quaternion.identity);
    h.GetComponent<ParticleEmitter>().Emit();
  }
}
