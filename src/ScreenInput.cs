/*
 * Builds and drives the touch HUD for flight: buttons for boost, camera, machine gun, weapon fire
 * and selection, pause, and a radar/minimap toggle, plus a compass over the radar. Start lays
 * these out against a 1024x768 reference screen, then SetDelegadesActions binds the fire and ammo
 * delegates to the player's MachineGun and to AirplaneCombat. The touch handlers call those
 * delegates, so they rely on Start having run. The weapon icon comes from a table indexed by
 * AirplaneCombat's current missile ID, and the ammo label follows the current missile's state.
 * Other scripts reach the HUD through Instance to pause it, hide parts of it or animate the boost
 * button.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using Easing;

public class ScreenInput : MonoBehaviour
{
	private delegate void Actions();
	/// <summary>
	/// Set in Awake only while empty, so if a second ScreenInput wakes up, the first one stays as
	/// Instance.
	/// </summary>
	private static ScreenInput instance;
	public static ScreenInput Instance {
		get { return instance; }
	}
	public bool showDebug = false;
	public UIToolkit uiToolkitText;
	public UIToolkit uiIcons;
	public UIToolkit uiGameplay;
	UIText uiText;
	public UIScreenPosition boostPos;
	public UIScreenPosition boostPosLeft;
	public UIScreenPosition cameraPos;
	public UIScreenPosition machinegunPos;
	public UIScreenPosition weaponsPos;
	public UIScreenPosition changeWeaponPos;
	public UIScreenPosition pausePos;
	public UIScreenPosition ammoPos;
	public Rect radarPos;
	Rect minimapPos;
	public Color boostFadingColor;
	private AirplaneCombat airplaneCombat;
	/// <summary>
	/// One row per missile ID, with the normal icon in column 0 and the pressed icon in column 1.
	/// Lookups use CurrentMissileID directly, so that ID must fall in 0..4.
	/// </summary>
	private string[,] weapons;
	private int weaponIndex=0; 
	public GUIText degubTxt;
	/// <summary>
	/// Bound in SetDelegadesActions; machineOn and machineOff are assigned only when an object
	/// named "Player" is found.
	/// </summary>
	Actions machineOn, machineOff, weaponsOn, nextAmmo, prevAmmo;
	/// <summary>
	/// Optional callback run after each weapon switch; it is null-checked before the call.
	/// </summary>
	Action onWeaponChanged;
	
	UIButton boost_btn, camera_btn, machinegun_btn, weapons_btn, nextweapon_btn, prevweapon_btn, pause_btn, minimap_btn, minimapSpt_btn;
	UITextInstance ammoAmnt;
	
	UISprite compass;
	
	public UISprite CompassSpt {
		get { return compass; }
	}
	
	/// <summary>
	/// Captured in SetPosition after layout, so ShrinkBoost returns the button to its laid-out size
	/// instead of a hard-coded scale.
	/// </summary>
	private Vector3 boostStartScale;

#region INITIALIZATION
	void Awake ()
	{
		if (instance == null) {
			instance = this;
		}
	}
	
	void Start ()
	{
		uiText = new UIText(uiToolkitText, "Arimo", "Arimo_0.png");
		weapons = new string[,] {
			{"Guided_Missiles.png", "weaponsPRESSED.png"},
			{"Multi-Missiles.png", "weaponsPRESSED.png"},
			{"Bomb.png", "weaponsPRESSED.png"},
			{"AGM-65.png", "weaponsPRESSED.png"},
			{"UnguidedRocketsHUDicon.png", "weaponsPRESSED.png"},
		};
		weaponIndex = 0;
		// ResizeRects scales radarPos to the screen and pins it to the right edge before the radar
		// camera receives it. The 10% enlargement below affects only the button and compass.
		ResizeRects();
		RadarCamera.Instance.ResizeRadar(radarPos, ScreenResizeProportion());
		// The rect grows by 10% of its width on both axes and is shifted back by half that amount,
		// so it stays centred. Example: 200x200 at x=800 becomes 220x220 at x=790.
		float dif = radarPos.width * 0.1f;
		radarPos.width += dif;
		radarPos.height += dif;
		radarPos.x -= 0.5f*dif;
		radarPos.y -= 0.5f*dif;
		minimap_btn = UIButton.create(uiGameplay, "Radar.png", "Radar.png", (int) radarPos.x, (int) radarPos.y);
		minimap_btn.setSize(radarPos.width, radarPos.height);
		minimap_btn.onTouchUpInside += HandleMinimap_btnonTouchUpInside;
		
		dif = minimapPos.width * 0.1f;
		minimapPos.width += dif;
		minimapPos.height += dif;
		minimapPos.x -= 0.5f*dif;
		minimapPos.y -= 0.5f*dif;
		// minimapPos is the minimap camera's rect, already flipped to top-left coordinates. This
		// button sits on the hangar-end toolkit and stays hidden until ShowMinimap.
		minimapSpt_btn = UIButton.create(UIManager.Instance.uiHangarEnd, "pilots_camera.png", "pilots_camera.png", (int) minimapPos.x, (int) minimapPos.y);
		minimapSpt_btn.setSize(minimapPos.width, minimapPos.height);
		minimapSpt_btn.onTouchUpInside += HandleMinimapSpt_btnonTouchUpInside;
		minimapSpt_btn.hidden=true;
		
		// The compass shares the enlarged radar rect and is rotated 90 degrees about Z with zIndex
		// -1.
		compass = uiGameplay.addSprite ("compass.png", (int) radarPos.x, (int) radarPos.y);
		compass.setSize(radarPos.width, radarPos.height);
		compass.centerize();
		compass.eulerAngles = Vector3.forward*90;
		compass.zIndex = -1;
		
		// Buttons are created at 0,0 and placed afterwards by SetPosition.
		boost_btn = UIButton.create (uiIcons, "Afterburner_Boost.png", "Afterburner_BoostPRESSED.png", 0, 0);
		boost_btn.onTouchDown += HandleBoost_btnonTouchDown;
		boost_btn.onTouchUp += HandleBoost_btnonTouchUp;
		camera_btn = UIButton.create (uiIcons, "Camera.png", "CameraPRESSED.png", 0, 0);
		camera_btn.onTouchDown += HandleCamera_btnonTouchDown;
		camera_btn.onTouchUp += HandleCamera_btnonTouchUp;
		machinegun_btn = UIButton.create (uiIcons, "Machinegun.png", "MachinegunPRESSED.png", 0, 0);
		machinegun_btn.onTouchDown += HandleMachinegun_btnonTouchDown;
		machinegun_btn.onTouchUp += HandleMachinegun_btnonTouchUp;
		weapons_btn = UIButton.create (uiIcons, "Guided_Missiles.png", "weaponsPRESSED.png", 0, 0);
		weapons_btn.onTouchDown += HandleWeapons_btnonTouchDown;
		weapons_btn.onTouchUp += HandleWeapons_btnonTouchUp;
		nextweapon_btn = UIButton.create (uiIcons, "Next_weapon.png", "Next_weapon_Pressed.png", 0, 0);
		nextweapon_btn.onTouchDown += HandleNextweapon_btnonTouchDown;
		nextweapon_btn.onTouchUp += HandleNextweapon_btnonTouchUp;
		prevweapon_btn = UIButton.create (uiIcons, "Previous_weapon.png", "Previous_weapon_Pressed.png", 0, 0);
		prevweapon_btn.onTouchDown += HandlePrevweapon_btnonTouchDown;
		prevweapon_btn.onTouchUp += HandlePrevweapon_btnonTouchUp;
		pause_btn = UIButton.create (uiIcons, "Pause.png", "PausePRESSED.png", 0, 0);
		pausePos.SetSizeAndPosition (pause_btn);
		pause_btn.onTouchUp += HandlePause_btnonTouchUp;
		// Parented to the weapons button so the ammo count moves with it.
		ammoAmnt = uiText.addTextInstance("00", 0, 0, 0, -1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		ammoAmnt.parentUIObject = weapons_btn;
		
		// SetPosition must run first, because the text scale reads weapons_btn.width, which
		// SetSizeAndPosition sets. Example: a width of 100 gives a scale of 0.55.
		SetPosition ();
		SetDelegadesActions ();

		ammoAmnt.textScale = weapons_btn.width*0.0055f;
		
		if(StateKeeper.Instance.MMControl==MovementControl.Accelerometer)
		{
			GetComponent<VirtualJoystickRegion>().OnPause();
			GetComponent<VirtualJoystickRegion>().enabled=false;
		}
	}

	void SetPosition ()
	{
		cameraPos.SetSizeAndPosition (camera_btn);
		machinegunPos.SetSizeAndPosition (machinegun_btn);
		weaponsPos.SetSizeAndPosition (weapons_btn);
		// Both selector buttons share one rect: next sits at its top and prev exactly one height
		// below. pixelsFromTopLeft takes (top, left). Example: y=300 and h=80 give tops of 300 and
		// 380.
		Rect pos = changeWeaponPos.GetRect();
		nextweapon_btn.setSize(pos.width, pos.height);
		nextweapon_btn.pixelsFromTopLeft((int) pos.y, (int) pos.x);
		prevweapon_btn.setSize(pos.width, pos.height);
		prevweapon_btn.pixelsFromTopLeft((int) (pos.y+pos.height), (int) pos.x);

		ammoPos.SetPosition(ammoAmnt);
		if(StateKeeper.Instance.MMControl==MovementControl.Accelerometer)
		{
			boostPosLeft.SetSizeAndPosition (boost_btn);
		} else {
			boostPos.SetSizeAndPosition (boost_btn);
		}
		boost_btn.centerize ();
		// The button is centred and stops refreshing its position when scaled, which is what
		// GrowBoost and ShrinkBoost animate.
		boost_btn.autoRefreshPositionOnScaling=false;
		
		boostStartScale = boost_btn.scale;

	}

	/// <summary>
	/// Reapplies the boost layout and the joystick state after the movement control mode changes.
	/// In TouchPad mode the joystick is re-enabled and CalcLength is called again.
	/// </summary>
	public void RecheckControls ()
	{
		if(StateKeeper.Instance.MMControl==MovementControl.Accelerometer)
		{
			boostPosLeft.SetSizeAndPosition (boost_btn);
			GetComponent<VirtualJoystickRegion>().OnPause();
			GetComponent<VirtualJoystickRegion>().enabled=false;
		} else
		{
			boostPos.SetSizeAndPosition (boost_btn);
			GetComponent<VirtualJoystickRegion>().enabled=true;
			GetComponent<VirtualJoystickRegion>().CalcLength();
		}

		boost_btn.centerize ();
	}


#endregion

#region HANDLERS
	void HandlePause_btnonTouchUp (UIButton btn)
	{
		GameController.Instance.TogglePause ();
	}
	
	void HandleMinimap_btnonTouchUpInside (UIButton btn)
	{
		Debug.Log("minimap enter");
		ShowMinimap();
	}
	
	/// <summary>
	/// Swaps the radar for the minimap view and starts a 4-second auto-close. The coroutine is
	/// started by name so HideMinimap can stop it by name.
	/// </summary>
	public void ShowMinimap()
	{
		RadarCamera.Instance.targetCam.enabled = false;
		MinimapCamera.Instance.ToggleCamera ();
		minimapSpt_btn.hidden=false;
		minimap_btn.hidden = true;
		compass.hidden = true;
		StartCoroutine ("WaitAndHideMiniMap");
	}

	void HandleMinimapSpt_btnonTouchUpInside (UIButton btn)
	{
		HideMinimap();
	}
	
	/// <summary>
	/// ToggleCamera flips state instead of setting it, so Show and Hide must alternate. A second
	/// Hide in a row would switch the minimap camera back on.
	/// </summary>
	public void HideMinimap()
	{
		RadarCamera.Instance.targetCam.enabled = true;
		MinimapCamera.Instance.ToggleCamera ();
		minimapSpt_btn.hidden=true;
		minimap_btn.hidden = false;
		compass.hidden = false;
		StopCoroutine ("WaitAndHideMiniMap");
	}

	IEnumerator WaitAndHideMiniMap ()
	{
		yield return new WaitForSeconds(4f);
		// Closes only if the minimap is still open, tracked by the radar button being hidden.
		if(minimap_btn.hidden)
		{
			HideMinimap();
		} else
		{
			Debug.Log("Is not hidden");
		}
	}
		
	void HandleBoost_btnonTouchDown (UIButton btn)
	{
		MoverController.Instance.StartBoost ();
	}

	void HandleBoost_btnonTouchUp (UIButton btn)
	{
		MoverController.Instance.StopBoost ();
	}

	public void GrowBoost (float time)
	{
		// Scales to 1.5 and tints red over the given time; ShrinkBoost reverses both.
		boost_btn.scaleTo (time, new Vector3 (1.5f, 1.5f, 1.5f), Linear.easeIn);
		boost_btn.colorTo (time, Color.red, Linear.easeIn);
	}
	
	public void ShrinkBoost (float time)
	{
		boost_btn.scaleTo (time, boostStartScale, Linear.easeIn);
		boost_btn.colorTo (time, Color.white, Linear.easeIn);
	}
	public void BoostReady(bool ready)
	{
		boost_btn.color = ready?Color.white:Color.red;
	}
	public void MissileCooldowm(float t)
	{
		// Flashes the weapon button from red back to white over t seconds.
		weapons_btn.colorFromTo (t, Color.red, Color.white, Linear.easeIn);
	}
	
	public void BoostFading()
	{
		boost_btn.color = boostFadingColor;
	}
	
	void HandleCamera_btnonTouchDown (UIButton btn)
	{
		
	}
		
	void HandleCamera_btnonTouchUp (UIButton btn)
	{
		FollowAirplane.Instance.Switch ();
	}

	void HandleMachinegun_btnonTouchDown (UIButton btn)
	{
		machineOn();
	}
	
	void HandleMachinegun_btnonTouchUp (UIButton btn)
	{
		machineOff();
	}
	
	void HandleWeapons_btnonTouchDown (UIButton btn)
	{
		// Fires first, so the ammo text shows the count after the shot.
		weaponsOn();
		SetAmmoText();
	}
	
	void HandleWeapons_btnonTouchUp (UIButton btn)
	{
		// Restores the icon pair for weaponIndex after the press.
		weapons_btn.uvFrame = uiIcons.uvRectForFilename(weapons[weaponIndex, 0]);
		weapons_btn.highlightedUVframe = uiIcons.uvRectForFilename(weapons[weaponIndex, 1]); 
	}
	
	void HandleNextweapon_btnonTouchDown (UIButton btn)
	{
		// Touch down changes the missile inside AirplaneCombat; touch up then reads the new ID in
		// NextWeapon. The UI only follows that state.
		nextAmmo ();
	}
	
	void HandleNextweapon_btnonTouchUp (UIButton btn)
	{
		NextWeapon();
	}
	
	/// <summary>
	/// Does not step the index itself. It reads CurrentMissileID, as PrevWeapon does, then
	/// refreshes the icon and ammo text.
	/// </summary>
	public void NextWeapon()
	{
		weaponIndex = (AirplaneCombat.Instance.CurrentMissileID);
		weapons_btn.uvFrame = uiIcons.uvRectForFilename(weapons[weaponIndex, 0]);
		weapons_btn.highlightedUVframe = uiIcons.uvRectForFilename(weapons[weaponIndex, 1]);
		SetAmmoText ();
		if (onWeaponChanged != null) {
			onWeaponChanged();
		} 
	}
	
	void HandlePrevweapon_btnonTouchDown (UIButton btn)
	{
		prevAmmo ();
	}
	
	void HandlePrevweapon_btnonTouchUp (UIButton btn)
	{
		PrevWeapon();
	}
	public void PrevWeapon()
	{
		weaponIndex = (AirplaneCombat.Instance.CurrentMissileID);
		weapons_btn.uvFrame = uiIcons.uvRectForFilename(weapons[weaponIndex, 0]);
		weapons_btn.highlightedUVframe = uiIcons.uvRectForFilename(weapons[weaponIndex, 1]); 
		SetAmmoText ();
		if (onWeaponChanged != null) {
			onWeaponChanged();
		} 
	}

	public void SetAmmoText ()
	{
		// Exhausting is checked first, then enough, and anything else shows red. The "00" format
		// pads single digits, so 7 becomes "07" and 123 stays "123".
		if(airplaneCombat.CurrentMissile.IsAmmoExhausing)
		{
			ammoAmnt.color = Color.yellow;
		} else if(airplaneCombat.CurrentMissile.IsAmmoEnough) {
			ammoAmnt.color  = Color.white;
		} else {
			ammoAmnt.color = Color.red;
		}
		ammoAmnt.text = airplaneCombat.CurrentMissile.amount.ToString ("00");
	}

	public void SetWeaponChangedAction (Action act)
	{
		onWeaponChanged = act;
	}
	
#endregion

#region AUX_FUNCTION
	void SetDelegadesActions ()
	{
		// The machine gun is looked up on the object named "Player"; AirplaneCombat is taken from
		// its singleton.
		GameObject player = GameObject.Find ("Player");
		if (player) {
			MachineGun machinegun = player.GetComponent<MachineGun> ();
			machineOn = new Actions(machinegun.StartShooting);
			machineOff = new Actions(machinegun.StopShooting);
		}
		airplaneCombat = AirplaneCombat.Instance;
		weaponsOn = new Actions(airplaneCombat.Shoot);
		nextAmmo = new Actions(airplaneCombat.NextAmmo);
		prevAmmo = new Actions(airplaneCombat.PrevAmmo);
		SetAmmoText();
	}

	public void OnPause ()
	{
		// Blanks the ammo count while paused; OnUnpause refills it through SetAmmoText. The
		// joystick is touched only in TouchPad mode.
		ammoAmnt.text = " ";
		if(StateKeeper.Instance.MMControl==MovementControl.TouchPad)
		{
			GetComponent<VirtualJoystickRegion>().OnPause();
		}
	}

	public void OnUnpause ()
	{
		SetAmmoText();
		if(StateKeeper.Instance.MMControl==MovementControl.TouchPad)
		{
			GetComponent<VirtualJoystickRegion>().OnUnpause();
		}
	}
	public void Deactivate ()
	{
		if(StateKeeper.Instance.MMControl==MovementControl.TouchPad)
		{
			GetComponent<VirtualJoystickRegion>().OnPause();
		}
		// Hides every HUD element; the Show* methods bring groups back.
		boost_btn.hidden = true;
		camera_btn.hidden = true;
		machinegun_btn.hidden = true;
		weapons_btn.hidden = true;
		nextweapon_btn.hidden = true;
		prevweapon_btn.hidden = true;
		pause_btn.hidden = true;
		minimap_btn.hidden = true;
		minimapSpt_btn.hidden = true;
		ammoAmnt.hidden = true;
		compass.hidden = true;
	}
	
	public void ShowPauseBtns (bool show)
	{
		bool hidden = !show;
		pause_btn.hidden = hidden;
	}

	public void ShowWeaponsBtns (bool show)
	{
		bool hidden = !show;
		machinegun_btn.hidden = hidden;
		weapons_btn.hidden = hidden;
		ammoAmnt.hidden = hidden;
	}
	
	public void ShowWeaponsSelectionBtns (bool show)
	{
		bool hidden = !show;
		nextweapon_btn.hidden = hidden;
		prevweapon_btn.hidden = hidden;
	}
	
	public void ShowBoost (bool show)
	{
		bool hidden = !show;
		boost_btn.hidden = hidden;
	}
	
	public void ShowCompass (bool show)
	{
		// The compass and the radar button are shown and hidden together.
		bool hidden = !show;
		compass.hidden = hidden;
		minimap_btn.hidden = hidden;
	}
	
	/// <summary>
	/// x is scaled by the width ratio, while y, width and height use the height ratio, so a square
	/// stays square. On a 2048x768 screen, (100,50,200,200) becomes (200,50,200,200).
	/// ResizeRectProp differs only in scaling width by the width ratio.
	/// </summary>
	Rect ResizeRect (Rect orig)
	{
		Rect rect;
		float dy, dx;
		float height = Screen.height;
		float width = Screen.width;
		dy = height / 768f;
		dx = width / 1024f;
		rect = new Rect(orig.x * dx, orig.y * dy, orig.width * dy, orig.height * dy);

		return rect;
	}
	
	Rect ResizeRectProp (Rect orig)
	{
		Rect rect;
		float dy, dx;
		float height = Screen.height;
		float width = Screen.width;
		dy = height / 768f;
		dx = width / 1024f;
		rect = new Rect(orig.x * dx, orig.y * dy, orig.width * dx, orig.height * dy);
		
		return rect;
	}

	/// <summary>
	/// Returns (width ratio, height ratio) against 1024x768; this is handed to
	/// RadarCamera.ResizeRadar.
	/// </summary>
	static Vector2 ScreenResizeProportion ()
	{
		float dy, dx;
		float height = Screen.height;
		float width = Screen.width;
		dy = height / 768f;
		dx = width / 1024f;
		return new Vector2(dx, dy);
	}

	void ResizeRects ()
	{
		radarPos = ResizeRect (radarPos);
		// Leaves a right margin of 10% of the radar width. Example: on a 1024-wide screen with
		// width 200, x = 1024 - 200 - 20 = 804.
		radarPos.x = Screen.width - radarPos.width - (0.1f * radarPos.width);

		minimapPos = MinimapCamera.Instance.Cam.pixelRect;
		// Camera pixelRect counts y from the bottom, while the HUD counts from the top. Example:
		// on a 768-high screen, y=100 with height 200 becomes 468.
		minimapPos.y = Screen.height - minimapPos.y - minimapPos.height;
	}
#endregion
}
