using UnityEngine;

public class Timer: MonoBehaviour {

    float currTime;
    public UnityEngine.Events.UnityEvent onPaused;
    public UnityEngine.Events.UnityEvent onPlay;

    /// <summary>
    /// Gets the current time in seconds
    /// </summary>
    /// <value>The current time.</value>
    public float CurrentTime
    {
        get{
            return currTime;
        }
    }

    /// <summary>
    /// Gets the current time MM:ss format
    /// </summary>
    /// <value>The current time in MM:ss format.</value>
    public string CurrentTime_MM_SS
    {
        get{
            var timeSpan = System.TimeSpan.FromSeconds(currTime);

            return string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        }
    }

    /// <summary>
    /// Converts the float time in seconds to MM:ss string format
    /// </summary>
    /// <returns>The float time.</returns>
    /// <param name="time">Time.</param>
    public static string FormatFloatTime(float time)
    {
        var timeSpan = System.TimeSpan.FromSeconds(time);

        return string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
    }

	// Use this for initialization
	void Start () {
        Reset();
	}
	
    public void Reset()
    {        
        currTime = 0;
    }

	public void Pause()
    {
        enabled = false;
        onPaused.Invoke();
    }

    public void Stop()
    {
        Pause();
        Reset();
    }

	public void Play()
    {    
        enabled = true;
        onPlay.Invoke();
    }
	
	// Update is called once per frame
	void Update () {
        currTime += Time.deltaTime;
	}
}
