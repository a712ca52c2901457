/*
 * Steers a bomb toward a ground point and shows it from a camera placed above that point. On
 * impact it damages enemies in a radius, spawns an explosion and removes itself. StartUp must be
 * called first to set the target and speed. The static lastActive keeps only the newest bomb's
 * camera showing.
 */
using UnityEngine;
using System.Collections;

public class FreeFallBomb : MonoBehaviour
{

    public Transform explosionPref;
    public Transform camObj;
    public int camHeigth;
    public float explosionRadius;
    public int damage;
    public float rotationSpeed;
    float g;
    float speed;
    Vector3 target;
    bool exploded = false;
    public static FreeFallBomb lastActive;

    // Use this for initialization
    void Start()
    {
        g = -Physics.gravity.y;

    }

    public void StartUp(Vector3 tgt, float speed)
    {
        this.target = tgt;
        this.speed = speed;
        // The camera is detached so it stays above the target while the bomb moves. It sits
        // camHeigth units up, pitched 90 degrees to look straight down.
        camObj.parent = null;
        camObj.transform.position = target;
        camObj.transform.position += Vector3.up * camHeigth;
        camObj.eulerAngles = new Vector3(90f, 0f, 0f);

        // Unity's null check also fails for a destroyed bomb, so one that already detonated is
        // skipped.
        if (lastActive)
            lastActive.camObj.gameObject.SetActive(false);

        lastActive = this;
    }

    void FixedUpdate()
    {
        if (exploded)
            return;

        // rotates the bomb faceing it's target
        Vector3 look = target - transform.position;
        Quaternion r = Quaternion.LookRotation(look);
        // Turns gradually rather than snapping; a higher rotationSpeed closes the angle faster.
        transform.rotation = Quaternion.Slerp(transform.rotation, r, Time.deltaTime * rotationSpeed);

        //translate forward
        transform.Translate(Vector3.forward * speed * Time.deltaTime);

        //if the bomb is close to the target, impact
        if (transform.position.y < 0.5f || Vector3.Distance(transform.position, target) < 1f)
            Impact();

    }

    void OnTriggerEnter()
    {
        Impact();
    }

    void Impact()
    {
        // This guard lets both the proximity check and the trigger call Impact while damage is
        // applied only once.
        if (exploded)
            return;

        exploded = true;

        Vector3 pos = transform.position;
        // The damage sphere is centered 5 units below the bomb.
        pos.y -= 5f;

        //cause explosion Damage Area Damage
        Collider[] cols = Physics.OverlapSphere(pos, explosionRadius);

        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i].CompareTag("Enemy"))
            {
                cols[i].gameObject.GetComponent<DamageReceiver>().ApplyDamage(damage);
            }
        }

        StartCoroutine("Detonate");
    }

    IEnumerator Detonate()
    {
        Instantiate(explosionPref, transform.position, transform.rotation);

        // Keeps the camera for two seconds so the explosion stays in view.
        yield return new WaitForSeconds(2f);

        Destroy(camObj.gameObject);
        Destroy(gameObject);
    }

}
