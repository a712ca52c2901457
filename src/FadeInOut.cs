using UnityEngine;

public class FadeInOut : MonoBehaviour {

	private static FadeInOut instance;


	public float fadeSpeed=0.3f;
	public int drawDepth=-1000;
	public bool fadeOnStart=true; //Whether to make the scene fade in when the level starts
	public Texture2D fadeOutTexture;

	private float alpha=1.0f;
	private float fadeDir=-1; //Direction to fade, set to -1 because we fade in on start
	private bool fade;
	private bool lockBlack; //Bool to decide whether to lock the screen to black at the end of the fade
	private Rect screenRect;


	public static FadeInOut Instance
	{
		get
		{
			return instance;
		}
	}


	void Awake()
	{
		if ( instance != null )
			return;

		instance = this;
	}

	void Start()
	{
		alpha =1.0f;
		if(fadeOnStart){
			fadeIn();}
	}

	void OnGUI()
	{
		if ( lockBlack ) 
		{
			Color c = Color.black;
			c.a = 1.0f;
			GUI.color= c;
			GUI.depth = drawDepth;
			GUI.DrawTexture ( screenRect, fadeOutTexture );

			return;
		}

		//Apply the fade effect every on post-render
		// Code to actually render the texture can only be done in OnGUI()
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		alpha= Mathf.Clamp01(alpha);

		//Fade the GUI texture
		Color colour = GUI.color;
		colour.a = alpha;
		GUI.color = colour;
		GUI.depth = drawDepth;

		GUI.DrawTexture ( screenRect, fadeOutTexture );

		//If the texture is completely faded, turn off the script (no new textures drawn on the screen anymore)
		if ( alpha <= 0.0f || alpha >= 1.0f)
		{
			enabled = false;

			if ( callback != null)
			{
				callback();
				callback = null;
			}
		}
	}

	public void Clear()
	{
		//Force the object to stop fading in or out, and not block the screen anymore
		alpha = 0.0f;
		enabled = false;
	}

	public void Lockblack()
	{
		//Stay block the screen and wait for external command to move on

		screenRect = new Rect( 0, 0, Screen.width, Screen.height );
		
		lockBlack = true;
	}

	public void fadeIn()
	{
		lockBlack = false;
		screenRect = new Rect( 0, 0, Screen.width, Screen.height );
		enabled = true;
		alpha =1.0f;
		fadeDir = -1;
	}


	public void fadeOut()
	{
		lockBlack = false;
		screenRect = new Rect( 0, 0, Screen.width, Screen.height );
		enabled = true;
		alpha =0.0f;
		fadeDir = 1;
	}


	ChooseController.Callback callback;
	public void fadeIn(ChooseController.Callback call)
	{
		callback = call;
		fadeIn();
	}

	public void fadeOut(ChooseController.Callback call)
	{
		callback = call;
		fadeOut();
	}

}
