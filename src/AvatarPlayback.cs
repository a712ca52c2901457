/*
 * A message queue shown in an on-screen avatar panel. Play enqueues a message and starts the
 * DisplayMessage coroutine if it is not already running. The coroutine dequeues one message at a
 * time, sets the avatar sprite and text, starts any audio and warning, waits out the message, and
 * fires onShow and onHide around each one. Priority messages clear the queue first through
 * StopAll, and the single live instance is reached through a static field set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

[System.Serializable]
public class AvtMessage
// Holds Information about a single Message and stores it in a list
{
    public string tag;
    public string msg;
    /// <summary>
    /// The order here must match the avtSprites indexes 0 to 6 used in CurrentAvatarSprite.
    /// </summary>
    public enum Icon
    {
        AWACS,
        PILOT,
        BOEING,
        SOLDIER,
		CAPTAIN,
		CIVIL,
		HELI_PILOT}
    ;
    public Icon icon;
    public AudioClip audio;
    public float duration;
    public bool priorityMsg;
    public bool warningMsg;
    bool played;

    public bool Played
    {
        get
        {
            return played;
        }
        set
        {
            played = value;
        }
    }
    
    public void CreateText(UIText uiText, Rect textRct)
    {
    }
}

public class AvatarPlayback : MonoBehaviour
// Reads from the Messages list and plays it back while displaying it on the screen
{

    #region Singleton
    static AvatarPlayback instance;
    public static AvatarPlayback Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion

    UIToolkit uiGameplay;
    UIToolkit uiToolkitText;
    Queue<AvtMessage> messages;
    AvtMessage displayingMsg;
    bool displaying;

    // Image Properties
    public Rect imgPropRct;

    //Text Properties
    public float txtSpace;
    public float txtXSize;

    //Display Rects
    Rect imgRect;
    Rect textRct;

	AudioSource audios;

    int fontSize;

    List<UISprite> avtIcons;
    public Sprite[] avtSprites;

    public Image avatarImg;
    UIText uiText;

    //For Canvas
    public Text text;
	public GameObject canvas;
	public UnityEvent onShow;
	public UnityEvent onHide;

	void Awake ()
	{
	    // A second instance destroys its own game object, so only the first one serves as
	    // Instance.
	    if (instance != null)
	    {
            Destroy(gameObject);
            return;
        }
        instance = this;

		messages = new Queue<AvtMessage>();
		audios = GetComponent<AudioSource>();
		
		// CalcRect reads imgPropRct, txtSpace and txtXSize, so those inspector values must be set
		// before Awake runs.
		CalcRect();
        
		// UIManager.Instance must already exist when this Awake runs.
		uiGameplay = UIManager.Instance.uiGameplay;
		uiToolkitText = UIManager.Instance.uiText;
	}

    public void CreateMessage(AvtMessage msg)
    {

    }
	
	void CalcRect ()
	{
		imgRect = RectUtility.PropToRect(imgPropRct);
		// Makes the image square, using the proportional height as its side.
		imgRect.width = imgRect.height;

        textRct = new Rect();
        // The text starts right of the image, after a gap of txtSpace times the image's x offset;
        // for example, x=20, width=60 and txtSpace=0.5 give a text x of 20+60+10 = 90.
        textRct.x = imgRect.x + imgRect.width + txtSpace*imgRect.x;
        textRct.y = imgRect.y;
        textRct.width = txtXSize * imgRect.width;
        textRct.height = imgRect.height;
		
		float unit = (float)Screen.height/800;
	}
	
	/// <summary>
	/// Ignored while the component is disabled. A non-priority message is dropped if anything is
	/// still waiting in the queue. If the queue is empty but a message is on screen, the new
	/// message is accepted and shown after the current one.
	/// </summary>
	public void  Play (AvtMessage message)
	{
	    if (!enabled)
	        return;
	    
        if (messages.Count > 0 && !message.priorityMsg)
        {
            return;
        }
        
	    //priority
	    if (message.priorityMsg)
	    {
	        // A priority message only interrupts when the message on screen is not itself
	        // priority; otherwise it queues behind it.
	        if (displayingMsg == null || !displayingMsg.priorityMsg)
	        {
	            StopAll();
	        }
	    }
	    //end of priority
        
        message.Played = true;
		messages.Enqueue(message);
		
		if (!displaying)
		{
			StartCoroutine("DisplayMessage");
		}
	}

    /// <summary>
    /// Unlike Play, this always clears the queue and stops the current message, even a priority
    /// one, before queueing.
    /// </summary>
    public void PriorityPlay(AvtMessage message)
	{
	    if (!enabled)
	        return;
	        
	    StopAll();
	    
	    Play(message);
	}
	
	/// <summary>
	/// Each loop shows the message, waits half the animation time (0.4 s), starts the audio and
	/// warning, and waits the message's duration. Two more 0.4 s waits follow before onHide, so a 3
	/// s message occupies about 4.2 s.
	/// </summary>
	IEnumerator DisplayMessage ()
	{
		displaying = true;
		
		float animTime = .8f;
		
		// Messages enqueued during playback are picked up by this loop, because Play starts no
		// second coroutine while displaying is true.
		while (messages.Count > 0)
        {
			onShow.Invoke();
			displayingMsg = messages.Dequeue();
			displayingMsg.Played = true;

			avatarImg.sprite = CurrentAvatarSprite();
			text.text = displayingMsg.msg;

			yield return new WaitForSeconds(animTime*0.5f);
			
			if (displayingMsg.audio != null)
			{
				audios.clip = displayingMsg.audio;
				audios.Play();
			}
			
			if (displayingMsg.warningMsg)
			{
				HUD.Instance.Warning();
			}
			
			yield return new WaitForSeconds(displayingMsg.duration);
			
			yield return new WaitForSeconds(animTime*0.5f);
            
			yield return new WaitForSeconds(animTime*0.5f);
			onHide.Invoke();
        }

		displaying = false;
		yield return 0;
	}

    UISprite CurrentAvatarIcon()
    {
        if (displayingMsg == null)
            return null;

        switch (displayingMsg.icon)
        {
            case AvtMessage.Icon.AWACS:
                return avtIcons[0];
            case AvtMessage.Icon.PILOT:
                return avtIcons[1];
            case AvtMessage.Icon.BOEING:
                return avtIcons[2];
            case AvtMessage.Icon.SOLDIER:
                return avtIcons[3];
	    	case AvtMessage.Icon.CAPTAIN:
				return avtIcons[4];
			case AvtMessage.Icon.CIVIL:
				return avtIcons[5];
			case AvtMessage.Icon.HELI_PILOT:
				return avtIcons[6];
            default:
                return null;
        }
    }
    
    /// <summary>
    /// Maps the icon to avtSprites by position, so the array needs at least seven entries.
    /// </summary>
    Sprite CurrentAvatarSprite()
    {
        if (displayingMsg == null)
            return null;

        switch (displayingMsg.icon)
        {
            case AvtMessage.Icon.AWACS:
                return avtSprites[0];
            case AvtMessage.Icon.PILOT:
                return avtSprites[1];
            case AvtMessage.Icon.BOEING:
                return avtSprites[2];
            case AvtMessage.Icon.SOLDIER:
                return avtSprites[3];
	    	case AvtMessage.Icon.CAPTAIN:
				return avtSprites[4];
			case AvtMessage.Icon.CIVIL:
				return avtSprites[5];
			case AvtMessage.Icon.HELI_PILOT:
				return avtSprites[6];
            default:
                return null;
        }
    }
    
    public void Disable()
    {
        StopAll();
        enabled = false;
    }

	public void StopAll ()
	{
		// Stopping by name works only because the coroutine was started with the string overload.
		StopCoroutine("DisplayMessage");
		
		if (GetComponent<AudioSource>() != null)
		{
		    GetComponent<AudioSource>().Stop();
		}
        
		messages.Clear();
		// Resetting this lets the next Play start a fresh coroutine.
		displaying = false;
		
		// onHide fires even when nothing was showing.
		onHide.Invoke();
		if (text != null)
		{
			
		}
	}

	/// <summary>
	/// Only the canvas is hidden; the queue and its state are left as they are.
	/// </summary>
	public void OnPause()
	{
		canvas.SetActive(false);
	}

	public void OnResume()
	{
		canvas.SetActive(true);
	}
}
