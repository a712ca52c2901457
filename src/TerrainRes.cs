using UnityEngine;

public class TerrainRes : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Terrain.activeTerrain.heightmapMaximumLOD = 2;
    }
}
