/*
 * Toggles objectGroup by the distance to the object tagged Player, polling once a second. Coming
 * within distance activates the group and calls Reactivate on each listed enemy, and moving beyond
 * it deactivates the group. The two coroutines hand over to each other indefinitely.
 */
using UnityEngine;
using System.Collections;

public class ProximityActivation : MonoBehaviour
{

    public float distance;
    public bool deactvateOnStart = true;
    public GameObject objectGroup;
    public EnemyAI[] enemies;


    Transform target;
    bool waiting;

    // Use this for initialization
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").transform;

        if (deactvateOnStart)
            StartCoroutine("Disable");
        StartCoroutine("CheckClose");
    }


    IEnumerator CheckClose()
    {
        // waiting holds activation off while Disable's half-second delay runs, so the group is not
        // switched on before the start-up deactivation.
        while (waiting || Vector3.Distance(transform.position, target.position) > distance)
        {
            yield return new WaitForSeconds(1);
        }
        objectGroup.SetActive(true);

        // loop through enemies and reactivate them
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i].Reactivate();
        }

        StartCoroutine("CheckFar");
    }

    IEnumerator CheckFar()
    {
        while (Vector3.Distance(transform.position, target.position) < distance)
        {
            yield return new WaitForSeconds(1);
        }
        objectGroup.SetActive(false);
        StartCoroutine("CheckClose");
    }

    IEnumerator Disable()
    {
        waiting = true;
        yield return new WaitForSeconds(0.5f);

        objectGroup.SetActive(false);
        waiting = false;
    }
}
