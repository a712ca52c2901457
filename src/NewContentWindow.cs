/*
 * Base popup window. Show displays the window and starts a timer; once it elapses, a background
 * press or ButtonAction hides the window and calls the stored callback. The older
 * UIButton/UISprite elements are used unless ignoreOldUI is set. OnStart, run by autoStart or by
 * the owner, must come before Show, because CreateUI creates the background and blackout.
 */
using UnityEngine;
using System.Collections;

public class NewContentWindow : MonoBehaviour {
	
	/// <summary>
	/// Parameterless completion callback, used to chain windows.
	/// </summary>
	public delegate void WindowAction();
	
	public UIScreenPosition bgPos;
	public UIScreenPosition blackoutPos;
	
	public float showTime = 0.5f;
	public float waitToActivate = 1f;
	
	public string bgTexName;
	public string blackoutTexName;
	public string msgTitle = string.Empty;
	public string msgText = string.Empty;
	public float textProp;
	
	protected UIButton background;
	protected UISprite blackout;
	protected UITextInstance title;
	protected UITextInstance message;	
	/// <summary>
	/// Becomes true only after the activation delay, so a press made too early is ignored.
	/// </summary>
	protected bool waiting;
	
	public bool autoStart;
	
	public bool ignoreOldUI;
	
	public GameObject contentObj;
	
	public UnityEngine.UI.Text titleTxt;
	public UnityEngine.UI.Text messageTxt;
	
	public Camera objCam;
	public Rect camProp;
	
	public Color titleColor, messageColor;
	
	private WindowAction callback;
	
	public UnityEngine.Events.UnityEvent onShow;
	public UnityEngine.Events.UnityEvent onHide;
	
	// Use this for initialization
	void Start () {
		if(autoStart){
			OnStart();
		}
	}
	
	public virtual void OnStart(){
		if(contentObj){
			contentObj.SetActive(false);
		}
		CreateUI();
	}
	
	public virtual void Show(WindowAction call){
		onShow.Invoke();
		
		callback = call;
		ShowElements();
		
		StartCoroutine("WaitAndActivate", waitToActivate);
	}
	
	protected virtual void ShowElements(){
		if(!ignoreOldUI){
			background.hidden = false;
			// The background fades from 0 to 1 and the blackout from 0 to 0.2 over showTime.
			background.alphaFromTo(showTime, 0f, 1f, Easing.Circular.easeIn);
			
			blackout.hidden = false;
			blackout.alphaFromTo(showTime, 0f, 0.2f, Easing.Circular.easeIn);
		}
		
		titleTxt.text = msgTitle;
		messageTxt.text = msgText;
		if(contentObj){
			contentObj.SetActive(true);
		}
	}
	
	protected IEnumerator WaitAndActivate(float waitingTime){
		// Adds 0.05 seconds, so a waitToActivate of 1 enables closing after 1.05 seconds.
		yield return new WaitForSeconds(waitingTime + 0.05f);
		waiting = true;	
	}
	
	protected void HideElements () {
		onHide.Invoke();
		
		if(contentObj){
			contentObj.SetActive(false);
		}
		
		if(ignoreOldUI){
			return;
		}
		
		background.hidden = true;
		blackout.hidden = true;
	}
	
	/// <summary>
	/// Hides the window before the callback runs, so the callback can open the next window cleanly.
	/// </summary>
	protected void Back(){		
		HideElements();
		if(callback != null){
			callback();
		}
	}
	
	//Background pressed
	protected void ButtonAction(UIButton btn){
		if(waiting){
			// Cleared before Back so that a second press during the callback does nothing.
			waiting = false;
			Back();
		}
	}
	
	public void ButtonAction(){
		if(waiting){
			waiting = false;
			Back();
		}
	}
	
	protected virtual void CreateUI(){
		
		if(ignoreOldUI){
			return;
		}
		
		// A black sprite at 0.2 alpha and zIndex 10, hidden until ShowElements.
		blackout = UIManager.Instance.uiGameplay.addSprite("simplelifebar.png", 0, 0);
		blackoutPos.SetSizeAndPosition(blackout);
		blackout.color = new Color(0f, 0f, 0f, 0.2f);
		blackout.zIndex = 10f;
		blackout.hidden = true;
		
		background = UIButton.create(UIManager.Instance.uiHangarEnd, bgTexName, bgTexName, 0, 0);
		bgPos.SetSizeAndPosition(background);
		background.onTouchUp += ButtonAction;
		background.hidden = true;
		
	}
}
