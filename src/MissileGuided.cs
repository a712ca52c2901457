/*
 * Homes on the player's mover every frame until it touches a trigger or its lifeTime runs out,
 * then explodes and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class MissileGuided : MonoBehaviour
{

    private Transform target;
    public float lifeTime;

    public float speed;

    public float damage;
    public GameObject explosion;

    bool follow;
    bool hitted;
    // Use this for initialization
    void Start()
    {
        // The target is the MoverController singleton's transform, fixed at spawn.
        target = MoverController.Instance.transform;
        follow = true;
        StartCoroutine("WaitAndDie");
    }

    // Update is called once per frame
    void Update()
    {
        if (!follow)
            return;

        // Turning fully toward the target before each step makes the missile track it exactly,
        // limited only by speed.
        transform.LookAt(target);
        transform.Translate(Vector3.forward * Time.deltaTime * speed);
    }

    IEnumerator WaitAndDie()
    {
        yield return new WaitForSeconds(lifeTime);
        Detonate();
    }

    void Detonate()
    {
        GameObject explosionObj = Instantiate(explosion, transform.position, transform.rotation);
        ExplosionController explosionController = explosionObj.GetComponent<ExplosionController>();

        // Also plays a pooled simple explosion when the spawned prefab carries an
        // ExplosionController.
        if (explosionController)
            ExplosionPool.Instance.Explode(ExplosionPool.ExplosionType.simple, transform.position);

        Destroy(gameObject);
    }



    void OnTriggerEnter(Collider other)
    {
        // hitted blocks a second damage call if more trigger contacts arrive before destruction.
        if (hitted)
            return;

        // Only a DestructiveCollider damages the AirplaneMotion singleton; any other trigger still
        // detonates.
        if (other.CompareTag("DestructiveCollider"))
        {
            AirplaneMotion.Instance.ApplyDamage(damage);
            hitted = true;
        }

        Detonate();
    }
}
