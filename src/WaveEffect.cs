/*
 * Animates a mesh as a rolling wave: vertex positions from the first frame are kept as a rest
 * shape, and each frame rebuilds every height from them.
 */
using UnityEngine;

public class WaveEffect : MonoBehaviour
{
	Vector3[] baseHeight;
	
	public float scale = 10f;
	public float speed = 1f;
	public float noiseStrength = 4f;
	public float noiseWalk = 1f;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{	
		
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		
		if(baseHeight == null)
		{
			baseHeight = mesh.vertices;
		}
		Vector3[] verts = new Vector3[baseHeight.Length];
		for (int i=0; i<verts.Length; i++) {
			
			Vector3 vert = baseHeight[i];
			
			// The rest y only shifts the sine phase; the result replaces y, ranging from -scale to
			// +scale before noise is added.
			vert.y = Mathf.Sin(Time.time*speed+baseHeight[i].x+baseHeight[i].y+baseHeight[i].z)*scale;
			vert.y += Mathf.PerlinNoise(baseHeight[i].x+noiseWalk, baseHeight[i].y+Mathf.Sin(Time.time*0.1f))*noiseStrength;
			
			verts[i] = vert;
		}
		mesh.vertices = verts;
		mesh.RecalculateNormals();
	}
}
