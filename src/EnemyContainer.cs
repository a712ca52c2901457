/*
 * Spawns enemy prefabs at spawn points in round-robin order, cycling the prefabs and the points
 * independently. It can flag every spawned enemy as a mission target. Mission checks IsReady and
 * then calls Spawn once per prefab.
 */
using UnityEngine;

public class EnemyContainer : MonoBehaviour {

    public bool IsReady
    {
        get
        {
            return prefabs != null && prefabs.Length > 0 && spawnPoints != null && spawnPoints.Length > 0; 
        }
    }

    public Transform[] prefabs;
    public Transform[] spawnPoints;
    public bool isTarget;

    private int prefindex;
    private int spwindex;

    void Start()
    {
        spwindex = 0;
        prefindex = 0;
    }

    public GameObject Spawn()
    {
        // Example with three prefabs and two points: successive calls place prefabs 0, 1 and 2 at
        // points 0, 1 and 0. Each index wraps to zero after passing the end of its array. When
        // isTarget is set, the prefab must carry a DamageReceiver.
        Transform trf = Instantiate(prefabs[prefindex], spawnPoints[spwindex].position, spawnPoints[spwindex].rotation);
        prefindex++;
        spwindex++;
        if (isTarget)
        {
            trf.GetComponent<DamageReceiver>().isMissionTarget = true;
        }
        if (spwindex >= spawnPoints.Length) spwindex = 0;
        if (prefindex >= prefabs.Length) prefindex = 0;
        return trf.gameObject;
    }
}
