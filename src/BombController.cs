/*
 * Flies a bomb in a straight line to the aim marker and explodes it on ground contact. Start
 * removes the previous bomb's camera and detaches this bomb's camera above the impact point,
 * looking down. FixedUpdate advances at the player's speed and linecasts over each step against
 * mask. On a hit it spawns effects and damages each Enemy-tagged collider within explosionRadius,
 * then destroys the bomb and, after two seconds, its camera.
 */
using UnityEngine;

public class BombController : MonoBehaviour
{
	
	public Transform explosionPrefab;
	public float damage = 500;
	public float explosionRadius = 250;
	public float aimCameraHeight = 10f;
	public LayerMask mask;

	private Vector3 oldPosition;
	
	[HideInInspector]
	public Transform camObj;
	
	public static BombController lastActive;
	
	Vector3 impactPoint;
	Vector3 iv;
	bool isHit;
	
	// Use this for initialization
	
	void Start()
	{
		if (lastActive)
		{
			Destroy(lastActive.camObj.gameObject);
		}
		lastActive = this;
		
		camObj = GetComponentInChildren<Camera>().gameObject.transform;
		camObj.parent = null;
		
		iv = MoverController.Instance.GetComponent<Rigidbody>().velocity;
		
		// A stationary player would give zero speed; subtracting up makes the magnitude 1 so the
		// bomb still moves.
		if (iv == Vector3.zero)
			iv -= Vector3.up;
		
		// The aim point is copied once, so later marker moves do not redirect the bomb.
		impactPoint = new Vector3(BombAimController.Instance.AimPosition.x, BombAimController.Instance.AimPosition.y, BombAimController.Instance.AimPosition.z);
		
        camObj.position = impactPoint + Vector3.up * aimCameraHeight;
		
        camObj.eulerAngles = new Vector3(90, 0, 0);
		
		transform.LookAt(impactPoint);
	}
	
	void FixedUpdate ()
	{	
		Vector3 previousPosition = transform.position;
		transform.Translate(Vector3.forward * Time.deltaTime * iv.magnitude);
		
		RaycastHit hit;
		if (Physics.Linecast(previousPosition, transform.position, out hit, mask))
		{
            // The hit only counts once the bomb has reached or passed below the hit point's
            // height.
            if (transform.position.y <= hit.point.y)
            {
				Instantiate(explosionPrefab, impactPoint, Quaternion.FromToRotation(Vector3.up, hit.normal));
				
                ExplosionPool.Instance.Explode(ExplosionPool.ExplosionType.simple, transform.position);
                Collider[] colliders = Physics.OverlapSphere(impactPoint, explosionRadius);
				
                foreach (var hitCol in colliders)
				{
					if (hitCol.CompareTag("Enemy"))
					{
						if (!isHit)
						{
							isHit = true;
						}
						hitCol.SendMessage("ApplyDamage", damage);
					}
				}
				
				if (isHit)
				{
					
				}
				
                if (camObj)
                {
                    camObj.GetComponent<BombCameraController>().SelfDestruct();
                }
				
                Destroy(gameObject);
			}
		}
	}
}
