/*
 * Shows and hides the engine exhaust flame objects with Animation clips. Start hides them all;
 * StartEngine activates each flame, crossfades to growOut and queues idle; StopEngine crossfades
 * every flame to growIn and hides them after that clip's length. Each flame needs an Animation
 * with these clips.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Class to handle the exaust with a better aspect
/// </summary>
public class FlameExaustor : MonoBehaviour
{
    public GameObject[] flames;

	// Use this for initialization
	void Start ()
    {
        for (int i = 0; i < flames.Length; i++)
        {
            flames[i].SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void StartEngine()
    {
        // Cancels a pending shutdown so that it doesn't hide flames that were just restarted.
        StopCoroutine("StopingEngine");
        for (int i = 0; i < flames.Length; i++)
        {
            flames[i].SetActive(true);
            flames[i].GetComponent<Animation>().CrossFade("growOut");
            flames[i].GetComponent<Animation>().PlayQueued("idle");
        }
    }

    public void StopEngine()
    {
        // A coroutine can't start on an inactive object, so the shutdown is skipped in that case.
        if (!gameObject.activeInHierarchy) return;

        StopCoroutine("StartEngine");
        StartCoroutine("StopingEngine");
    }

    public void ResetEngine()
    {
        for (int i = 0; i < flames.Length; i++)
        {
            flames[i].GetComponent<Animation>().Stop();
            flames[i].SetActive(false);
        }
    }

    public void ResetEngineFlame()
    {
        // Restarts every TextureAnim under this transform, whether or not it belongs to the flames
        // array.
        var fs = transform.GetComponentsInChildren<TextureAnim>();
        if(fs != null && fs.Length > 0)
        {
            for (int i = 0; i < fs.Length; i++)
            {
                fs[i].Play();
            }
        }
    }

    IEnumerator StopingEngine()
    {
        for (int i = 0; i < flames.Length; i++)
        {
            flames[i].GetComponent<Animation>().CrossFade("growIn");
        }
        // The wait uses the first flame's growIn length for all of them, so at least one flame
        // must be assigned.
        yield return new WaitForSeconds(flames[0].GetComponent<Animation>()["growIn"].length);
        for (int i = 0; i < flames.Length; i++)
        {
            flames[i].SetActive(false);
        }
    }
}
