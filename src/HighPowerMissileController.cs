/*
 * Replaces MissileController's single-target hit with an area blast. It hides the mesh and spawns
 * an explosion at the hit point. Every collider tagged Enemy or Player within explosionRadius
 * (1000 by default) then gets ApplyDamage through SendMessage, and the object is destroyed.
 */
using UnityEngine;

public class HighPowerMissileController : MissileController
{
    public float explosionRadius = 1000f;
    bool isHit = false;
    protected override void TargetHit(Vector3 pos, Quaternion rot, GameObject hitObj)
    {
        transform.GetComponentInChildren<MeshRenderer>().enabled = false;
        Instantiate(explosionPrefab, pos, rot);
        
        Collider[] cols = Physics.OverlapSphere(pos, explosionRadius);
        foreach (Collider col in cols)
        {
            if (col.tag == "Enemy")
            {
                if (!isHit)
                {
                    isHit = true;
                }

                col.SendMessage("ApplyDamage", damage);
            }

            else if (col.tag == "Player")
            {
                col.SendMessage("ApplyDamage", damage);
            }
        }

        Destroy(gameObject);
    }
}
