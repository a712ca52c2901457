/*
 * Shows a ground marker where a bomb would land. Each physics step, while the current weapon is a
 * bomb, a ray is cast straight down from a point 500 units above the player object and distance
 * ahead of it. The marker moves to the first hit on the masked layers, and for any other weapon it
 * is hidden.
 */
using UnityEngine;

public class BombAimController : MonoBehaviour
{

    #region Singleton
    private static BombAimController instance;


    public static BombAimController Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion

    public Transform aimPointprefab;
    Transform aimPoint;
    public float distance;
    public LayerMask mask;
    GameObject centerObject;
    float g;
    Vector3 levelPos;

    public Vector3 AimPosition
    {
        get { return aimPoint.position; }
    }

	void Awake ()
	{
	    // A later instance leaves the existing singleton in place.
	    if (instance != null)
            return;
        instance = this;
	}

	void Start ()
	{
		g = -Physics.gravity.y;

        aimPoint = Instantiate(aimPointprefab, transform.position, transform.rotation);
        aimPoint.parent = transform;

        aimPoint.gameObject.SetActive(false);
        centerObject = GameObject.FindGameObjectWithTag("Player");
	}

	void FixedUpdate ()
	{
        if (AirplaneCombat.Instance.CurrentMissile.type != AmmoType.BOMB)
        {
            aimPoint.gameObject.SetActive(false);
            return;
        }

        levelPos = centerObject.transform.TransformPoint(new Vector3(0, 500, distance));

        RaycastHit hitPoint;

        // If the ray misses, the marker keeps its last position.
        if (Physics.Raycast(levelPos, -Vector3.up, out hitPoint, Mathf.Infinity, mask))
        {
            aimPoint.position = hitPoint.point;
        }

        // Keeps only the yaw so that the marker lies flat.
        aimPoint.rotation = Quaternion.Euler(0, aimPoint.rotation.eulerAngles.y, 0);

        aimPoint.gameObject.SetActive(true);
	}
}
