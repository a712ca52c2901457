/*
 * Shows a promotional popup drawn with immediate-mode GUI: a background, a fading panel, a close
 * button and a promo image that doubles as the store button. Start lays the popup out and then
 * disables it. Show enables it, so Update fades it in and OnGUI draws it. Close runs the caller's
 * callback and advances a static index, so each showing uses the next promo image.
 */
using UnityEngine;
using System.Collections;

public class InAdWindow : MonoBehaviour {

	void Start () {

		SetPosition ();

		this.enabled = false;
	}

	public string siteURL;

	public string playstoreURL;
	public string amazonURL;
	public string itunesURL;
	public string facebookURL;
	
	public Texture areaImage;

	public Texture centerImage;     ///中间的图片
	
	public Texture background;
	public Texture[] promos;

	public float closeBtnProp;      ///关闭按钮大小
	public float storeBtnProp;
	public float textPropSize;

	public Color gColor = Color.white;     ///图片颜色
	public Color bgColor;

	public float heigthProp = 0.4f;        ///高度

	public string msg;
	public GUIStyle textstyle;
	public Rect txtProp;

	public Rect centerImgProp;

	ChooseController.Callback callback;    ///关闭窗口后的回调

	protected Rect area;

	protected Rect centerImgRct;

	protected Rect btnRct;

	protected Rect txtRct;

	protected Rect bgRct;
	
	public TouchButton btnStore;   ///评论按钮
	public TouchButton btnClose;   ///退出按钮

	private float speed = 1;
	public float transitionSpeed;

	private bool waitingBtn;   ///按钮是否还在等待可用

	public bool isAmazonBuild;

	static int picIndex = 0;

	static bool showSelfAd;

	static GoogleMobileAds.Api.InterstitialAd interstitial;

	/// <summary>
	/// The panel is 85% of screen width, with height equal to that width times heigthProp, and is
	/// centred. On a 1000×600 screen with heigthProp 0.4 it is 850×340 at (75, 130).
	/// </summary>
	void SetPosition ()
	{
		bgRct = new Rect (0, 0, Screen.width, Screen.height);
		
		area = new Rect ();
		
		float w = Screen.width * 0.85f;
		
		area.width = w;
		area.height = w*heigthProp;
		area.x = Screen.width*0.5f - w*0.5f;
		area.y = Screen.height*0.5f - area.height*0.5f;

		///中间图片位置
		centerImgRct = new Rect ();
		centerImgRct = RectUtility.PropToRect(centerImgProp, area);
		centerImgRct.x += area.x;
		centerImgRct.y += area.y;

		// closeBtnProp is a percentage of screen width, so 10 gives 100 pixels on a 1000-pixel
		// screen. With the panel above, the button lands at (868.2, 110), over the panel's
		// top-right corner.
		float btnsize = closeBtnProp*0.01f*Screen.width;
		
		Rect rt = new Rect();
		rt.height = rt.width = btnsize;
		
		float rtmarginy = area.height*0.02f;
		rt.x = area.x + area.width - rtmarginy - rt.width*0.5f;
		rt.y = area.y - rt.width*0.2f;
		
		btnClose.SetRectAndArea(rt);
		btnClose.onExit = Close;

		btnStore.SetRectAndArea(centerImgRct);
		btnStore.onExit = OpenStoreURL;

		int fontsize = (int)(textPropSize*Screen.height);

		textstyle.fontSize = fontsize;
	}

	public void Show (ChooseController.Callback callback)
	{
		this.callback = callback;

		ShowSelfAd ();
	}

	void ShowSelfAd ()
	{
		// promos must not be empty. The static picIndex carries the rotation across instances.
		centerImage = promos[picIndex];
		
		this.enabled = true;
		speed = transitionSpeed;

		gColor.a = 0;

		btnStore.texture = btnStore.onNormal = btnStore.onPressed = centerImage;

		// For 0.45 seconds, taps on either button are ignored.
		waitingBtn = true;
		StartCoroutine ("WaitingBtn");
	}

	IEnumerator WaitingBtn ()
	{
		yield return new WaitForSeconds(0.45f);
		
		waitingBtn = false;
	}

	void Close ()
	{
		///这次显示没结束
		if (waitingBtn)
		{
			return;
		}
		
		this.enabled = false;
		
		if (callback != null)
			callback();

		picIndex++;
		
		if (picIndex >= promos.Length)
			picIndex = 0;
			
		speed = -transitionSpeed;

		gColor.a = 1;
	}

	void Update ()
	{
		// The fade stops once alpha leaves the range 0 to 1, so it overshoots by at most one
		// frame's step.
		if (gColor.a > 1 || gColor.a < 0)
			return;

		gColor.a += speed * Time.deltaTime;
	}

	void OpenStoreURL ()
	{
		///这次显示没结束
		if (waitingBtn)
		{
			return;
		}
		
		string url = siteURL;
		
		if (isAmazonBuild)
		{
			url = amazonURL;
		}
		else
		{
			url = playstoreURL;
		}

		Application.OpenURL(url);
	}

	void OnGUI ()
	{

		// A lower depth draws over other OnGUI output.
		GUI.depth = -100;

		GUI.color = bgColor;

		GUI.DrawTexture (bgRct, background);

		GUI.color = gColor;
		
		GUI.DrawTexture(area, areaImage);
		
		btnClose.CheckAndDrawOnGUI();
		
		btnStore.CheckAndDrawOnGUI();

		GUI.DrawTexture(btnClose.rect, btnClose.texture);

		// Restores the colour so GUI drawn later is not tinted by the fade.
		GUI.color = Color.white;

	}

	string andAdUnitBanner = "ca-app-pub-0000000000000000/0000000000";
	string andAdUnitInters = "ca-app-pub-0000000000000000/0000000001";
	string iosAdUnitBanner = "ca-app-pub-0000000000000000/0000000002";
	string iosAdUnitInters = "ca-app-pub-0000000000000000/0000000003";

}
