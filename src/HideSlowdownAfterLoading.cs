/*
 * Keeps the scene nearly frozen behind a black screen for some frames after it starts, then
 * restores normal time and fades in.
 */
using UnityEngine;
using System.Collections;

public class HideSlowdownAfterLoading : MonoBehaviour
{
    public int waitFrames;

    IEnumerator Start()
    {
        if (FadeInOut.Instance)
            FadeInOut.Instance.Lockblack();

        Time.timeScale = 0.00001f;

        // Zero or negative waitFrames falls back to the StateKeeper value.
        int wait = waitFrames > 0 ? waitFrames : StateKeeper.Instance.waitFramesToUnscale;

        for (int i = 0; i < wait; ++i)
            yield return 0;

        Time.timeScale = 1f;

        if (FadeInOut.Instance)
            FadeInOut.Instance.fadeIn();
    }
}
