/*
 * Plays the campaign ending: a slideshow of textures on a panel with audio, then localized
 * messages typed out one character at a time. It then waits for a tap before handing control back
 * through a callback. Start loads the messages from the tags, and Begin marks the campaign
 * completed and starts Displaying. Update calls Disable and then the callback on the first tap
 * after the typing ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EndingSequence : MonoBehaviour {
	public delegate void Callback();
	
	static EndingSequence instance;
	
	public Texture[] textures;
	public string[] tags;
	string[] messages;
	/// <summary>
	/// Parallel to textures: entry i is how long texture i stays on screen.
	/// </summary>
	public float[] waitingTime;
	public float typingInterval;
	public float betweenMessagesInterval;
	
	public AudioSource audioSrc;
	public Camera cam;
	public GameObject panel;
	public MeshRenderer panelRenderer;
	public Rect textAreaProp;
	
	UITextInstance centerText;
	
	public GameObject canvas;
	/// <summary>
	/// Parallel to messages: message i is typed into texts[i].
	/// </summary>
	public Text[] texts;
	public Text touchText;
	
	UIVerticalLayout uiLayout;
	
	Callback callback;
	bool waitingConfirm;

	public static EndingSequence Instance {
		get { return instance; }
	}
	
	void Awake () {
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		
		instance = this;
	}

	void Start () {
		messages = new string[tags.Length];
		for (int i = 0; i < tags.Length; i++) {
			messages[i] = MissionManager.Instance.currentMission.GetLocalizedMsg(tags[i]);
		}
	}
	
	void Update () {
		if (!waitingConfirm)
			return;
		
		if (Input.GetMouseButtonDown(0)) {
			// Taps are ignored until Begin has stored a callback.
			if (callback != null) {
				Disable ();
				callback();
				waitingConfirm = false;
			}
		}
	}
	
	public void Begin (Callback cb) {
		Player.Instance.SetCampaignCompleted();
		
		cam.gameObject.SetActive(true);
		panel.SetActive(true);
		canvas.SetActive(true);
		
		callback = cb;
		
		float x = textAreaProp.x;
		float y = textAreaProp.y;
		// Replaces the proportional rect with a pixel rect, whose width becomes the wrap width
		// below.
		textAreaProp = RectUtility.PropToRect (textAreaProp);
		
		UIText uiText = new UIText(UIManager.Instance.uiText, "Arimo", "Arimo_0.png");
		uiText.alignMode = UITextAlignMode.Left;
		uiText.wrapMode = UITextLineWrapMode.WordWrap;
		uiText.lineWrapWidth = textAreaProp.width;
		
		StartCoroutine ("Displaying");
	}
	
	IEnumerator Displaying () {
		audioSrc.Play();
		
		for (int i = 0; i < textures.Length; i++) {
			panelRenderer.material.mainTexture = textures[i];
			yield return new WaitForSeconds(waitingTime[i]);
		}
		
		cam.gameObject.SetActive(false);
		panel.SetActive (false);
		
		for (int i = 0; i < messages.Length; i++) {
			string msg = messages[i];
			for (int j = 0; j < msg.Length; j++) {
				// Appends one character per typingInterval, so a 40-character message at 0.05 s
				// takes 2 s.
				texts[i].text += msg[j];
				yield return new WaitForSeconds(typingInterval);
			}
			yield return new WaitForSeconds(betweenMessagesInterval);
		}
		
		touchText.text = Localization.GlobalStr("ING_TOUCH");
		waitingConfirm = true;
	}
	
	public void Disable () {
		cam.gameObject.SetActive(false);
		panel.SetActive (false);
		canvas.SetActive(false);
	}
}
