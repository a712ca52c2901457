/*
 * One step in the tutorial chain. Begin fires onSetup and Failed fires onFailed. Finish fires
 * onEnd either at once or, with waitToFinish, after waitingTime seconds, while InstantFinish
 * always fires it at once. Nothing here advances the chain; onEnd must reach
 * WaitForActionEvents.FinishedEvent for the next step to start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

namespace Tutorial
{
    public class TutorialActionEvent : MonoBehaviour
    {
        public bool waitToFinish;
        public float waitingTime;

        public UnityEvent onSetup;
        public UnityEvent onFailed;
        public UnityEvent onEnd;



        public void Begin()
        {
            onSetup.Invoke();
        }

        public void Failed()
        {
            onFailed.Invoke();
        }

        public void Finish()
        {
            if (waitToFinish)
            {
                StartCoroutine("WaitAndFinish");
            }
            else
            {
                onEnd.Invoke();
            }
        }

        public void InstantFinish()
        {
            onEnd.Invoke();

        }

        IEnumerator WaitAndFinish()
        {
            yield return new WaitForSeconds(waitingTime);
            onEnd.Invoke();
        }
    }
}
