/*
 * Pause and Unpause pass true and false to progress.Begin; SetTimeScale writes Time.timeScale
 * directly.
 */
using UnityEngine;

public class PauseTime : MonoBehaviour
{
    public NormProgressTime progress;

    public void Pause()
    {
        progress.Begin(true);
    }

    public void Unpause()
    {
        progress.Begin(false);
    }

    public void SetTimeScale(float t)
    {
        Time.timeScale = t;
    }
}
