/*
 * Runs a list of TutorialActionEvent steps one at a time and keeps only the current step's object
 * active. Begin can collect steps from the children of eventsParentTransform, deactivates them
 * all, then activates and begins the start step. Each step's completion must call FinishedEvent,
 * which hides that step and either starts the next one or fires onFinished after the last. The
 * index field is the shared cursor that GetCurrentStateName and SkipToNext read.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using System;

namespace Tutorial
{
    public class WaitForActionEvents : MonoBehaviour
    {
        public UnityEvent onBegin;
        public UnityEvent onNextEvent;
        public UnityEvent onFinished;

        public List<TutorialActionEvent> events;
        public int startIndex;
        protected int index;
        public bool getEventsFromParent;
        public bool beginOnStart;
        public Transform eventsParentTransform;
        void Start()
        {
            if (beginOnStart)
            {
                Begin();
            }
        }

        public void Begin()
        {
            if (getEventsFromParent && eventsParentTransform)
            {

                // Children are appended in hierarchy order after any steps already in the list,
                // and a second Begin appends them again.
                if (events == null)
                {
                    events = new List<TutorialActionEvent>();
                }
                foreach (Transform child in eventsParentTransform)
                {
                    TutorialActionEvent currEvent = child.GetComponent<TutorialActionEvent>();
                    if (currEvent)
                    {
                        events.Add(currEvent);
                    }
                }
            }
            if (events == null || events.Count == 0)
            {
                Debug.LogError("No events defined.");
                return;
            }
            for (int i = 0; i < events.Count; i++)
            {
                events[i].gameObject.SetActive(false);
            }
            // An out-of-range startIndex falls back to the first step; for example, startIndex 5
            // with 3 steps starts at 0.
            index = (startIndex >= events.Count || startIndex < 0) ? 0 : startIndex;
            TutorialActionEvent startEvent = events[index];
            startEvent.gameObject.SetActive(true);
            startEvent.Begin();
            onBegin.Invoke();
        }

        public void FinishedEvent()
        {
            events[index].gameObject.SetActive(false);
            index++;
            // After the last step, index equals events.Count, which GetCurrentStateName reports as
            // "none".
            if (index >= events.Count)
            {
                Finished();
                return;
            }
            TutorialActionEvent currEvent = events[index];
            onNextEvent.Invoke();

            currEvent.gameObject.SetActive(true);
            currEvent.Begin();

        }

        public string GetCurrentStateName() {
            if (index < events.Count) {
                return events[index].gameObject.name;
            }
            return "none";
        }

        /// <summary>
        /// Reports the skip and then forces the current step's onEnd, if a step is still running; the
        /// chain advances only if that event leads to FinishedEvent.
        /// </summary>
        public void SkipToNext()
        {
            GameEventsManager.Instance.SkippedTutorialState(GetCurrentStateName());
            if (index < events.Count)
                events[index].InstantFinish();
        }
        void Finished()
        {
            onFinished.Invoke();
        }
    }
}
