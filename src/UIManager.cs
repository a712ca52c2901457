/*
 * Singleton holding the game's interface layers. It switches the text, gameplay and input layers
 * on and off together, builds a new sized enemy camera frame on the hangar layer on every call,
 * and creates the enemy name label once, then reuses it.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; later copies destroy themselves, so it always points at the first
	/// manager loaded.
	/// </summary>
	private static UIManager instance;

	public UIToolkit uiText;
	public UIToolkit uiGameplay;
	public UIToolkit uiHangarEnd;
	public UIToolkit screenInput;

	public Color enemyNameColor;
	public Color enemyLifeNormColor;
	public Color enemyLifeDangerColor;

	private Camera _uiCamera;

	private UISprite enemyCamFrame;
	private UIText enemyText;
	private UITextInstance enemyTextInstance;

	public static UIManager Instance 
	{
		get { return instance; }
	}

	public Camera uiCamera
	{
		get 
		{
			if(_uiCamera == null)
			{
				// Read once from the UI component on first access, then cached.
				_uiCamera = GetComponent<UI>().uiCamera;
			}
			return _uiCamera; 
		}
	}

	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	void Start () 
	{
	
	}

	public UISprite GetEnemyCameraFrame(int x, int y, float w, float h)
	{
		UISprite cam = uiHangarEnd.addSprite("pilots_camera.png",x,y); 
		cam.setSize(w,h);
		return cam;
	}

	public UITextInstance GetEnemyText(int x, int y, float w, float h)
	{
		if(enemyText == null)
		{
			// Created only on the first call; later calls ignore their arguments and return the
			// same instance.
			enemyText = new UIText(uiText,"Arimo","Arimo_0.png");
			enemyText.wrapMode = UITextLineWrapMode.WrapWordsLetters; 
			// Wraps at 94% of the width, e.g. w=200 gives 188.
			enemyText.lineWrapWidth = w - w*.06f;
			// Font size scales with height: h=1000 gives 35.
			enemyTextInstance = enemyText.addTextInstance("00",x,y,h*.035f,-1,enemyNameColor,UITextAlignMode.Left,UITextVerticalAlignMode.Middle);
			enemyTextInstance.hidden = true;
		}
		return enemyTextInstance;
	}

	/// <summary>
	/// uiHangarEnd is not touched, so hangar sprites stay visible.
	/// </summary>
	public void DisableAll()
	{
		uiText.gameObject.SetActive(false);
		uiGameplay.gameObject.SetActive(false);
		screenInput.gameObject.SetActive(false);
	}

	public void EnableAll()
	{
		uiText.gameObject.SetActive(true);
		uiGameplay.gameObject.SetActive(true);
		screenInput.gameObject.SetActive(true);
	}
}
