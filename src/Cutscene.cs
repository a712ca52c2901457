/*
 * Plays one animator clip as a cutscene and raises UnityEvents around it. Begin fires onBegin and
 * then starts the clip. The end is signalled either by an outside call to Finished or, when
 * useWaitTimeToFinish is set, by a coroutine that calls Finished after waitTime seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class Cutscene : MonoBehaviour
{
    [System.Serializable]
    public class AnimSequence
    {
        public Animator animator;
        public string clipName;

        public void Play()
        {
            animator.Play(clipName);
            Debug.Log("Playing");
        }
    }

    public AnimSequence startAnim;
    public UnityEvent onSetup;
    public UnityEvent onBegin;
    public UnityEvent onEnd;

    public bool useWaitTimeToFinish = false;
    public float waitTime;

    public void Begin()
    {
        onBegin.Invoke();
        startAnim.Play();
        if (useWaitTimeToFinish)
            StartCoroutine("WaitToFinish");
    }

    IEnumerator WaitToFinish()
    {
        yield return new WaitForSeconds(waitTime);
        Debug.Log("Waited Cutscene Finished Received.");
        Finished();
    }

    public void Finished()
    {
        Debug.Log("Cutscene Finished Received.");
        onEnd.Invoke();
    }
}
