/*
 * Briefly whitens the scene. Flash sets a timer to 1. Each Update lowers the timer by speed per
 * second and blends ambient light and fog colour from white back toward the values captured in
 * Start. When the timer runs out, both are restored exactly.
 */
using UnityEngine;

public class FlashFogAmbLight : MonoBehaviour {

	//---Singleton implementation---
	private static FlashFogAmbLight instance;
	public  static FlashFogAmbLight Instance{
		get{
			return instance;
		}
	}

	/// <summary>
	/// Parameters
	/// </summary>

	Color origAmbLight;
	Color origFog;

	public float speed;
	
	//---Runtime variables---
	private float flashTime;
	private bool flash;

	
	// Use this for initialization
	void Awake () {
		if(instance != null) {
			Destroy(gameObject);
			return;
		}

		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		origFog = RenderSettings.fogColor;
		origAmbLight = RenderSettings.ambientLight;
	}
	
	// Update is called once per frame
	void Update () {

		if(flash){

			if(flashTime > 0){
				// E.g. speed 2 makes the fade last half a second; a new Flash mid-fade restarts it
				// at full white.
				flashTime -= speed * Time.deltaTime;
				RenderSettings.ambientLight = Color.Lerp(origAmbLight, Color.white,  flashTime);
				RenderSettings.fogColor = Color.Lerp(origFog, Color.white,  flashTime);

			}
			else{
				RenderSettings.ambientLight = origAmbLight;
				RenderSettings.fogColor = origFog;
				flash = false;
			}
		}

	}
	
	public void Flash(){
		flashTime = 1.0f;
		flash = true;

	}
}
