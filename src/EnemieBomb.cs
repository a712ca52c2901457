/*
 * A bomb that, on hitting an object carrying targetTag, damages the object tagged DefendTarget,
 * optionally flashes, spawns a huge pooled explosion and an optional fire prefab, then destroys
 * itself.
 */
using UnityEngine;
public class EnemieBomb : MonoBehaviour
{
	public string targetTag;
	public bool useFlash;

	public int damage;

    public GameObject fire;


    private FlashFogAmbLight flash;
    private DeffendTarget deffTgt;
	// Use this for initialization
	void Start () 
	{
		if(useFlash)
		{
			flash = FlashFogAmbLight.Instance;
		}
       // Looked up once at start, so an object tagged DefendTarget must already exist then.
       deffTgt=GameObject.FindGameObjectWithTag("DefendTarget").GetComponent<DeffendTarget>();
       
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnCollisionEnter(Collision collision)
	{
	    Debug.Log(collision.gameObject.name);
        if (collision.gameObject.CompareTag(targetTag)) {


            deffTgt.ApplyDamage(damage);
			if(flash)
			{
				flash.Flash();
			}
            ExplosionPool.Instance.Explode(ExplosionPool.ExplosionType.huge, transform.position);


            if (fire)
            {
                Instantiate(fire, transform.position, Quaternion.identity);
            } 
            Destroy(gameObject);
        }
	}
}
