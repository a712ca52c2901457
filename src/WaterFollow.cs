/*
 * Keeps a water plane under a tagged target and animates its material to suggest motion. On each
 * physics step the plane moves to the target's x and z at height yPos, and it scales and retiles
 * with the target's altitude. Both texture maps scroll against the target's heading, at the speed
 * MoverController reports when one exists, and shininess pulses over time.
 */
using UnityEngine;

public class WaterFollow : MonoBehaviour {

    public string targetTag;
    
    protected Transform target;

    public Transform transf;

    public Vector3 maxScale;
    public Vector3 minScale;

    public Vector2 maxTiles;
    public Vector2 minTiles;
    

    protected Vector2 scrollDir;
    protected Vector2 scrollPos;
    protected float scrollSpeed;
    protected float minSpeed;

    public float scrollTexConstant=0.001f;

    public float yPos;

    public float maxHeight = 10000.0f;

    public float constSpeed = 300f;

    public float shiningSpeed;
    protected float currShineTime;

    public Renderer rend;
    protected Material mat;

    protected MoverController airpMovement;

    private Vector2 currOffset;
	void Start () {

        if (transf)
        {
            transf.parent = null;
        }
        
        GameObject targetObj = GameObject.FindGameObjectWithTag(targetTag);
        if (targetObj)
        {
            target = targetObj.transform;
        }
        else {
            // Without a tagged target the component disables itself, so FixedUpdate never reads a
            // null target.
            this.enabled = false;
            return;
        }
        mat = rend.sharedMaterial;

        scrollSpeed = constSpeed;
        if (MoverController.Instance) {
            airpMovement = MoverController.Instance;
        }
	}
	
	void FixedUpdate()
    {
        Vector3 pos = target.position;
        // Altitude above the water as a 0–1 fraction of maxHeight: with yPos 0, maxHeight 10000
        // and the target at 2500, this gives 0.25, so scale and tiling sit a quarter of the way
        // from their min to their max values.
        float normHeight = Mathf.Clamp01((pos.y-yPos) / maxHeight);
        transf.localScale = Vector3.Lerp(minScale, maxScale, normHeight);
        
        pos.y = yPos;
        transf.position = pos;

        if(airpMovement){
            scrollSpeed = airpMovement.SpeedMs;
        }
        Vector3 forward = target.forward;
        scrollDir.x = forward.x;
        scrollDir.y = forward.z;
        SetMaterialProperties(-scrollDir, normHeight);
        MoveMaterialToDirection(-scrollDir, normHeight);
        SetShininess();
    }

    void MoveMaterialToDirection(Vector2 normDir, float altT)
    {
        // The rate blends from the current speed at sea level toward minSpeed, which keeps its
        // default of 0. For example, speed 300, constant 0.001 and altT 0.5 give 0.15 per second.
        float scrollAlt = Mathf.Lerp(scrollSpeed * scrollTexConstant, minSpeed * scrollTexConstant, altT);
        scrollPos += normDir * scrollAlt * Time.deltaTime;
        Vector2 finalOffset = scrollPos + currOffset;
        WrapNormalizedVec(ref finalOffset);
        mat.SetTextureOffset("_MainTex", finalOffset);
        mat.SetTextureOffset("_BumpMap", finalOffset);
    }

    void SetMaterialProperties(Vector2 normDir, float t)
    {
        Vector2 currTiles = Vector2.Lerp(minTiles, maxTiles, t);
        // An offset of minus half the tiling keeps the plane's centre at texture coordinate 0
        // whatever the tiling; for example, tiles (4,4) give offset (-2,-2).
        currOffset = currTiles*-0.5f;
        mat.SetTextureScale("_MainTex", currTiles);
        mat.SetTextureOffset("_MainTex", currOffset);
        mat.SetTextureScale("_BumpMap", currTiles);
        mat.SetTextureOffset("_BumpMap", currOffset);
        
    }

    void SetShininess()
    {
        currShineTime += shiningSpeed * Time.deltaTime;
        // Shininess swings between 0.3 and 1.0 as the absolute sine of a phase that keeps growing.
        float currShine = 0.3f + Mathf.Abs(Mathf.Sin(currShineTime)) * 0.7f;

        mat.SetFloat("_Shininess", currShine);
    }

    /// <summary>
    /// Drops the whole part of any component beyond ±1, so 2.7 becomes 0.7 and -1.4 becomes -0.4;
    /// components within ±1 are left unchanged.
    /// </summary>
    void WrapNormalizedVec(ref Vector2 vec) {
        if (Mathf.Abs(vec.x) > 1.0f) {
            vec.x -= (int)vec.x;
        }
        if (Mathf.Abs(vec.y) > 1.0f) {
            vec.y -= (int)vec.y;
        }
    }
}
