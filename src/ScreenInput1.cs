/*
 * Builds a screen-scaled touch control panel. Start scales the inspector rectangles from a
 * 1024x768 layout to the current screen, creates one TouchButton per control and wires its enter
 * and exit callbacks to the combat, camera, movement and pause controllers. Update passes every
 * active touch to every button. OnGUI paints each button's current texture and the current
 * missile's ammo count, tinted by how much is left. The weapon button's icons come from a 5x2
 * texture table that the next and previous release handlers step through.
 */
using UnityEngine;

public class ScreenInput1 : MonoBehaviour {

	private static ScreenInput instance;


	public bool showDebug = false;



	//Textures
	public Texture agm65;
	public Texture agm65Pressed;
	public Texture boost;
	public Texture boostPressed;
	public Texture bomb;
	public Texture bombPressed;

	public Texture camerat;
	public Texture cameratPressed;
	public Texture guidedMissiles;
	public Texture guidedMissilesPressed;
	public Texture machinegun;
	public Texture machinegunPressed;
	public Texture multiMissiles;
	public Texture multiMissilesPressed;
	public Texture nuclearMissile;
	public Texture nuclearMissilePressed;
	public Texture nextWeapon;
	public Texture nextWeaponPressed;
	public Texture prevWeapon;
	public Texture prevWeaponPressed;
	public Texture pause;
	public Texture pausePressed;
	public Texture radar;
	public Texture radarSweep;
	//Rectangles
	public Rect boostPos;
	public Rect cameraPos;
	public Rect machinegunPos;
	public Rect weaponsPos;
	public Rect nextWeaponPos;
	public Rect prevWeaponPos;
	public Rect pausePos;
	public Rect radarPos;
	public Rect ammoPos;
	public GUIStyle ammoStyle;

	private AirplaneCombat airplaneCombat;

	/// <summary>
	/// Rows are weapons in cycling order; column 0 is the normal icon and column 1 the pressed
	/// icon.
	/// </summary>
	private Texture[,] weapons;
	/// <summary>
	/// Row of weapons shown on the weapon button, kept in 0..4 by the wrap-around in NextWeaponExit
	/// and PrevWeaponExit.
	/// </summary>
	private int weaponIndex;
	/// <summary>
	/// Filled at the end of Start; Update checks touches against these seven buttons.
	/// </summary>
	private TouchButton[] buttons;
	//DEBUG
	public GUIText degubTxt;
		
	private TouchButton boost_btn;
	private TouchButton camera_btn;	
	private TouchButton machinegun_btn;
	private TouchButton weapons_btn;
	private TouchButton nextweapon_btn;
	private TouchButton prevweapon_btn;

	private TouchButton pause_btn;




	public static ScreenInput Instance{
		get{ return instance ;}
	}

	void Start () {

		weapons = new Texture[5,2];
		weapons [ 0,0] = guidedMissiles;
		weapons [ 0,1] = guidedMissilesPressed;
		weapons [ 1,0] = multiMissiles;
		weapons [ 1,1] = multiMissilesPressed;
		weapons [ 2,0] = bomb;
		weapons [ 2,1] = bombPressed;
		weapons [ 3,0] = agm65;
		weapons [ 3,1] = agm65Pressed;
		weapons [ 4,0] = nuclearMissile;
		weapons [ 4,1] = nuclearMissilePressed;
		weaponIndex = 0;


		// Must run before the buttons are built, because each TouchButton receives its rectangle
		// at construction.
		ResizeRects ();
		// Derived from the already scaled weaponsPos and not scaled again: the top-right part of
		// the weapon button, 30% of its size, starting 60% across. With weaponsPos
		// (800,600,150,150) this gives (890,600,45,45).
		ammoPos = new Rect(weaponsPos.x + weaponsPos.width*0.6f , weaponsPos.y,weaponsPos.width*0.3f, weaponsPos.height*0.3f);

		RadarCamera.Instance.ResizeRadar (radarPos, ScreenResizeProportion ());
		//Boost Button
		boost_btn = new TouchButton(boostPos, boost, boostPressed);
		boost_btn.onEnter = BoostEnter;
		boost_btn.onExit = BoostExit;

		//Camera Button
		camera_btn = new TouchButton (cameraPos, camerat, cameratPressed);
		camera_btn.onEnter = CameraEnter;
		camera_btn.onExit = SwitchCamera.Instance.SwitchCam;

		//MachineGun
		machinegun_btn = new TouchButton(machinegunPos, machinegun, machinegunPressed);
		GameObject player = GameObject.Find ("Player");
		// With no object named Player, the machine-gun button is drawn but has no callbacks.
		if (player) {
			MachineGun pmg = player.GetComponent<MachineGun> ();
			machinegun_btn.onEnter = pmg.StartShooting;
			machinegun_btn.onExit = pmg.StopShooting;
		}

		//Weapon
		weapons_btn = new TouchButton (weaponsPos, weapons[0,0], weapons[0,1]);
		weapons_btn.onEnter = AirplaneCombat.Instance.Shoot;
		weapons_btn.onExit = WeaponExit;

		nextweapon_btn = new TouchButton (nextWeaponPos, nextWeapon, nextWeaponPressed);
		nextweapon_btn.onEnter = AirplaneCombat.Instance.NextAmmo;
		nextweapon_btn.onExit = NextWeaponExit;

		prevweapon_btn = new TouchButton (prevWeaponPos, prevWeapon, prevWeaponPressed);
		prevweapon_btn.onEnter = AirplaneCombat.Instance.PrevAmmo;
		prevweapon_btn.onExit = PrevWeaponExit;

		pause_btn = new TouchButton (pausePos, pause, pausePressed);
		// Pause reacts only on release; it has no enter callback.
		pause_btn.onExit = GameController.Instance.TogglePause;


		buttons = new TouchButton[7];
		buttons [0] = boost_btn;
		buttons [1] = camera_btn;
		buttons [2] = machinegun_btn;
		buttons [3] = weapons_btn;
		buttons [4] = nextweapon_btn;
		buttons [5] = prevweapon_btn;
		buttons [6] = pause_btn;


		degubTxt.gameObject.SetActive (showDebug);

		// Read every repaint in OnGUI to show the current missile's ammo.
		airplaneCombat = GameObject.FindGameObjectWithTag ("Player").GetComponent<AirplaneCombat> ();
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touches.Length > 0) {
			foreach (Touch touch in Input.touches) {
				foreach (TouchButton button in buttons) {
						button.CheckTouch(touch);
				}
			}
		}
		//This is just for the Portable/Desktop version
		if (Input.GetKeyUp (KeyCode.Comma)) {
			NextWeaponExit();
		}
	}

	void OnGUI(){

		// Drawing happens only on the Repaint pass; OnGUI also runs for layout and input events.
		if (Event.current.type.Equals (EventType.Repaint)) {
	        		GUI.DrawTexture (boostPos, boost_btn.texture);
	        		GUI.DrawTexture(cameraPos,camera_btn.texture);
					GUI.DrawTexture (machinegunPos, machinegun_btn.texture);
					GUI.DrawTexture (nextWeaponPos, nextweapon_btn.texture);
					GUI.DrawTexture (prevWeaponPos, prevweapon_btn.texture);
					GUI.DrawTexture (pausePos, pause_btn.texture);

					GUI.DrawTexture (weaponsPos, weapons_btn.texture);
			// Green when ammo is enough, yellow when it is running low, otherwise red.
			if(airplaneCombat.CurrentMissile.IsAmmoEnough)
				GUI.color = Color.green;
			else if (airplaneCombat.CurrentMissile.IsAmmoExhausing)
				GUI.color = Color.yellow;
			else GUI.color = Color.red;
			GUI.Label (ammoPos, airplaneCombat.CurrentMissile.amount.ToString(),ammoStyle);
			// Resets the tint so GUI drawn later is not coloured by the ammo state.
			GUI.color = Color.white;
		}

	}

	void PausePressed(){
		degubTxt.text = "Pause Pressed";
	}

	void BoostEnter(){
		degubTxt.text = "Boost Pressed";
		MoverController.Instance.Boost ();

	}
	void BoostExit(){
		degubTxt.text = "Boost Released";
	}

	void CameraEnter(){
		degubTxt.text = "Camera Pressed";
	}
	void CameraExit(){
		degubTxt.text = "Camera Released";
	}

	void MachineGunEnter(){
		degubTxt.text = "MachineGun Pressed";
	}

	void MachineGunExit(){
		degubTxt.text = "MachineGun Released";
	}
	
	void WeaponEnter(){
		degubTxt.text = "Weapon Pressed";
	}

	void WeaponExit(){
		degubTxt.text = "Weapon Released";
	}

	void NextWeaponEnter(){
		degubTxt.text = "NExt Weapon Pressed";
	}
	
	void NextWeaponExit(){
		degubTxt.text = "Next Weapon Released";
		// Wraps forward: from index 4 (the last of 5 rows) it returns to 0.
		if (weaponIndex<weapons.GetLength(0)-1) {
			weaponIndex++;			
		}
		else{
			weaponIndex = 0 ;
		}
		// Swaps the weapon button's textures to the new row, then calls Reset on the button.
		weapons_btn.onNormal = weapons[weaponIndex,0];
		weapons_btn.onPressed = weapons[weaponIndex,1];
		weapons_btn.Reset();

	}

	void PrevWeaponEnter(){
		degubTxt.text = "Prev Weapon Pressed";
	}

	void PrevWeaponExit(){
		degubTxt.text = "Prev Weapon Released";
		if (weaponIndex > 0) {
			weaponIndex--;
		}else{
			// Wraps backward: from index 0 it goes to 4, the last row.
			weaponIndex = weapons.GetLength(0)-1;
		}
		Debug.Log ("weaponIndex: " + weaponIndex);
		weapons_btn.onNormal = weapons[weaponIndex,0];
		weapons_btn.onPressed = weapons[weaponIndex,1];
		weapons_btn.Reset();
	}

	
	

	/// <summary>
	/// Scales position by width and height separately but size by height only, so buttons keep
	/// their shape on wider screens. At 1920x1080, wScale is 1.875 and hScale 1.40625, so
	/// (100,600,128,128) becomes (187.5,843.75,180,180).
	/// </summary>
	Rect ResizeRect(Rect orig){
		Rect newRect;
		float hScale;
		float wScale;
		float screenHeight = (float)Screen.height ;
		float screenWidth = (float)Screen.width ;
		hScale = screenHeight / (float)768 ;
		wScale = screenWidth / (float)1024 ; 
		newRect = new Rect (orig.x * wScale, orig.y * hScale, orig.width * hScale, orig.height * hScale);
		return newRect;
	}

	/// <summary>
	/// Unlike ResizeRect, scales width by the width ratio, so the rectangle stretches with the
	/// screen's aspect.
	/// </summary>
	Rect ResizeRectProp(Rect orig){
		Rect newRect;
		float hScale;
		float wScale;
		float screenHeight = (float)Screen.height ;
		float screenWidth = (float)Screen.width ;
		hScale = screenHeight / (float)768 ;
		wScale = screenWidth / (float)1024 ; 
		newRect = new Rect (orig.x * wScale, orig.y * hScale, orig.width * wScale, orig.height * hScale);
		return newRect;
	}

	/// <summary>
	/// Returns the (width, height) scale of the current screen relative to 1024x768.
	/// </summary>
	static Vector2 ScreenResizeProportion(){

		float hScale;
		float wScale;
		float screenHeight = (float)Screen.height ;
		float screenWidth = (float)Screen.width ;

		hScale = screenHeight/ (float)768 ;
		wScale = screenWidth / (float)1024 ; 

		return new Vector2(wScale,hScale);

	}
	/// <summary>
	/// Overwrites the inspector rectangles in place, so it must run only once; a second call would
	/// scale them again.
	/// </summary>
	void ResizeRects(){
		boostPos = ResizeRect (boostPos);
		cameraPos = ResizeRect (cameraPos);
		machinegunPos = ResizeRect (machinegunPos);
		weaponsPos = ResizeRect (weaponsPos);
		nextWeaponPos = ResizeRect (nextWeaponPos);
		prevWeaponPos = ResizeRect (prevWeaponPos);
		pausePos = ResizeRect (pausePos);
		radarPos = ResizeRect (radarPos);
	}
}
