/*
 * Counts down a mission timer, showing minutes:seconds on a screen text that updates once per
 * second. The text blinks red and white during the last minute, and mission.TimeOut is called at
 * zero. Reset restarts from the inspector values, and Disable stops the count and hides the text.
 */
using UnityEngine;
using System.Collections;

public class TimeCountDown : MonoBehaviour 
{
	static	TimeCountDown	instance;
	
	public int minutes;
	/// <summary>
	/// Working copies of the inspector values, so Reset always restarts from the configured time.
	/// </summary>
	int _minutes;
	
	public int seconds;
	int _seconds;
	
	public TextMesh timeText;
	
	public Mission	mission;
    
    Color color;

    UITextInstance text;
	
	public static TimeCountDown Instance {
		get { return instance;}
	}
	
	void Awake ()
	{
		if(instance != null) {
			Destroy (gameObject);
			return;
		}
		
		instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		_minutes = minutes;
		_seconds = seconds;

        StartCoroutine("CountDown");
		
	}

    public void Reset ()
    {
        StopCoroutine("CountDown");
        Start();
    }
	
	IEnumerator CountDown ()
	{
        // Wait a moment to setup the text
        yield return new WaitForSeconds(0.1f);

        // The text is created only once and reused after Reset.
        if(text == null) {

            UIText uiText = new UIText(UIManager.Instance.uiText, "Arimo", "Arimo_0.png");
            text = uiText.addTextInstance("0:00",0f,0f,Screen.height * .0012f, -1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
            text.positionFromCenter (-.1f,0f);

        }

        text.color = Color.white;
		text.text = _minutes.ToString("00") + ":" + _seconds.ToString("00");
		
		// When the seconds go below zero a minute is borrowed: 1:00 becomes 0:59 after one tick. A
		// start of 0:00 skips the loop and times out after 0.1 s.
		while(_minutes > 0 || _seconds > 0) {
			
			yield return new WaitForSeconds(1);
			
			_seconds--;
			
			if(_seconds < 0) {
				_minutes--;
				_seconds = 59;
			}

            // Blink during the last minute
            if(_minutes == 0) {
                // Even seconds are red and odd ones white, so the colour flips on every tick of
                // the last minute.
                if(_seconds%2 == 0) {
                    text.color = Color.red;
                }
                else {
                    text.color = Color.white;
                }
            }
            
            text.text = _minutes.ToString("00") + ":" + _seconds.ToString("00");
            
		}
		
		text.text = "00:00";
			
		TimeOut ();
		
	}
	
	void TimeOut ()
	{
		mission.TimeOut ();
	}

    public void Disable ()
    {
        StopCoroutine("CountDown");
        text.hidden = true;
    }
}
