/*
 * Keeps a fixed pool of maxTargets on-screen markers, fills it with enemies found near the
 * aircraft, and locks guided weapons onto markers that sit inside a central square. The Scanning
 * coroutine runs Scan and CheckVisibles every scanInterval seconds. OverlapSphere collects
 * colliders, and those with a live DamageReceiver inside the front camera's frustum claim a free
 * LockedInfo slot; slots whose object leaves the frustum are freed. FixedUpdate shifts the lock
 * square with yaw and pitch, moves markers to their projected positions and, for guided missiles,
 * runs CheckLock. CheckLock records locked slot indices in lockedTargets, which NearestTarget and
 * RemoveTarget read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One marker slot: an icon sprite that follows an enemy, a lock sprite shown while locked, and the
/// enemy it is bound to; the slot is free while go is null.
/// </summary>
public class LockedInfo {
	public UISprite sprite;
	public UISprite lockspt;
	public GameObject go;
	public EnemyAI ai;
	public bool locked;
	public bool lockable;
	/// <summary>
	/// Time of the last Unlock; Lock refuses to run for 0.5 s after it.
	/// </summary>
	public float timeUnlocked;

	public LockedInfo () {
	}

	public void AlignLock () {
		lockspt.position = sprite.position;
	}

	public void ShowEnemyPos () {
		sprite.hidden = false;
	}

	/// <summary>
	/// The near-zero colorTo durations snap both sprites back to white at once. HideLifeBar runs
	/// before ai is cleared, so callers must call Reset while ai is still set.
	/// </summary>
	public void Reset () {
		sprite.hidden = true;
		sprite.colorTo (0.0001f, Color.white, Easing.Linear.easeIn);
		lockspt.hidden = true;
		lockspt.colorTo (0.0001f, Color.white, Easing.Linear.easeIn);
		locked = false;
		lockable = false;
		if (ai != null) {
			ai.controller.HideLifeBar (true);
		}
		go = null;
		ai = null;
	}

	/// <summary>
	/// Example: unlocked at t = 10.0, a call at 10.3 returns false and changes nothing, while a
	/// call at 10.6 locks. Returns true only when the lock was applied, and callers record the slot
	/// only then.
	/// </summary>
	public bool Lock (Color lockColor, Vector3 visiPos, float lockProp) {
		if (Time.time - timeUnlocked < 0.5f) {
			return false;
		}
		ai.controller.ActivateCamera ();
		locked = true;
		// The offset by lockProp equals half the lock sprite's size (it is created at lockProp *
		// 2), and the vertical coordinate comes first, as in the icon call in PositionSprites.
		lockspt.pixelsFromBottomLeft ((int)(visiPos.y - lockProp), ((int)(visiPos.x - lockProp)));
		lockspt.centerize ();
		// Over 1 s the marker spins from 180 degrees to 0 and fades from white to lockColor; over
		// 0.2 s it shrinks from three times its size to normal.
		lockspt.eulerAnglesFromTo (1f, Vector3.forward * 180f, Vector3.zero, Easing.Linear.easeIn);
		lockspt.scaleFromTo (0.2f, new Vector3 (3f, 3f, 1f), new Vector3 (1f, 1f, 1f), Easing.Linear.easeIn);
		lockspt.colorFromTo (1f, Color.white, lockColor, Easing.Linear.easeIn);
		lockspt.hidden = false;
		sprite.colorFromTo (1f, Color.white, lockColor, Easing.Linear.easeIn);
		return true;
	}

	public void Unlock (Color lockColor) {
		locked = false;
		lockspt.hidden = true;
		ai.controller.CameraOff ();
		sprite.colorFromTo (0.5f, lockColor, Color.white, Easing.Linear.easeIn);
		// Starts the 0.5 s cooldown checked in Lock.
		timeUnlocked = Time.time;
	}
}

public class LockTarget : MonoBehaviour {

	private static LockTarget instance;
	// radius to search targets on scan
	public int radius;
	// interval between scans
	public float scanInterval;
	// angle between target center and airplane nose forward to lock on target
	public float maxAngle;
	// the scan will considerate only objects with this mask
	public LayerMask scanMask;
	// the code quit scanning when get this quantity of targets or the list ends
	public int maxTargets;
	// icon's size in percent of height screen
	public float iconProp;
	// lock's size in percent of height screen
	public float lockProp;
	// steady target aim
	public float steadyProp;
	// multiply this by yaw pitch to find steadyprop position
	public float steadyAmnt;
	// crosshair's size in percent of height screen
	public float crossProp;
	public float lockDistance;
	// lock area in percent of height screen
	public float multiLockProp;
	public float multiReleaseProp;

	public float singleLockProp;
	public float singleReleaseProp;
    //airplaneSystems lockAudio
    public AudioSource lockSnd;
    /// <summary>
    /// Half the icon size in pixels, subtracted so the icon is centred on the projected target
    /// point.
    /// </summary>
    private float iconHalf;
	/// <summary>
	/// Pixels the lock square moves per unit of yaw or pitch: 10% of screen height.
	/// </summary>
	private float areaAmnt;
	private float areaSize;
	private float yaw;
	private float pitch;
	/// <summary>
	/// Number of slots HideSprites hides, kept by RemoveTarget at most maxTargets.
	/// </summary>
	private int spritesVisible;
	private Transform airplaneTransf;
	private MoverController moverController;
	private AirplaneCombat airCombat;
	private FollowAirplane followAirp;
	private Collider[] closestEnemies;
	private List<GameObject> visibleEnemies;
	private List<GameObject> lockedEnemies;
	/// <summary>
	/// Indices into lockedInfos in the order they were locked; capped at 6 by CheckLock.
	/// </summary>
	private List<int> lockedTargets;
	/// <summary>
	/// Screen position of each slot's target, indexed like lockedInfos, with z forced to 1.
	/// </summary>
	private Vector3[] visiPos;
	private UISprite steadyAim;
	private UISprite crossair;
	private Camera frontCam;
	private AirplaneCamera currentCam;
	private Vector2 steadyaimPos;
	/// <summary>
	/// Unshifted origin of lockArea; FixedUpdate adds the yaw and pitch offsets to it every step.
	/// </summary>
	private Vector2 centeredArea;
	/// <summary>
	/// While true, AddVisible adds nothing.
	/// </summary>
	private bool locksFull;
	private int visibleIndx;
	public Color lockColor;
	// lock initial positions
	private Rect lockArea;
	private Rect releaseArea;
	private Rect singleTargetArea;
	private Rect singleReleaseArea;
	private Rect multiTargetArea;
	private Rect multiReleaseArea;
	private LockedInfo[] lockedInfos;

	private UIToolkit uiGameplay;

	#region Awake, Start, FixedUpdate

	public static LockTarget Instance {
		get {
			return instance;
		}
	}

	private void Awake() {
		if (instance != null) {
			Destroy (this.gameObject);
			return;
		}
		instance = this;
	}

	private void Start () {
		airplaneTransf = AirplaneMotion.Instance.transform;
		closestEnemies = new Collider[0];
		visibleEnemies = new List<GameObject>();
		lockedEnemies = new List<GameObject> ();
		lockedTargets = new List<int> ();
		// Both arrays share the slot index, so visiPos[i] always belongs to lockedInfos[i].
		visiPos = new Vector3[maxTargets];
		lockedInfos = new LockedInfo[maxTargets];
		for (int i = 0; i < maxTargets; i ++) {
			lockedInfos[i] = new LockedInfo ();
		}
		followAirp = FollowAirplane.Instance;
		currentCam = followAirp.CurrentCam ();
		frontCam = currentCam.cam;
		uiGameplay = UIManager.Instance.uiGameplay;
		moverController = MoverController.Instance;
		airCombat = AirplaneCombat.Instance;
		// CreateSprites turns the percentage fields into pixels in place, so it runs once here and
		// the fields hold pixels afterwards.
		CreateSprites ();
		// Started by name so Disable and Reset can stop it with StopCoroutine("Scanning").
		StartCoroutine ("Scanning");
		Vector2 center = new Vector2 (Screen.width * 0.5f, Screen.height * 0.5f);
		areaAmnt = Screen.height * 0.1f;
		// Example: multiLockProp 30 on a 1080 px screen gives a 324 px square whose corner sits
		// 162 px left of and below the centre.
		float area = multiLockProp * 0.01f * Screen.height;
		multiTargetArea = new Rect (center.x - area * 0.5f, center.y - area * 0.5f, area, area);
		area = singleLockProp * 0.01f * Screen.height;
		singleTargetArea = new Rect (center.x - area * 0.5f, center.y - area * 0.5f, area, area);
		area = singleReleaseProp * 0.01f * Screen.height;
		singleReleaseArea = new Rect (center.x - area * 0.5f, center.y - area * 0.5f, area, area);
		area = multiReleaseProp * 0.01f * Screen.height;
		multiReleaseArea = new Rect (center.x - area * 0.5f, center.y - area * 0.5f, area, area);
		// Single-target rectangles are the default until SetMultiTarget is called.
		SetSingleTarget ();
	}
	
	private void FixedUpdate () {
		yaw = moverController.Yaw;
		pitch = moverController.Pitch;
		// modify the values to center areas as yaw pitch changes
		if (yaw != 0) {
			// Example: yaw 0.5 on a 1000 px screen moves the lock square 0.5 * 100 = 50 px from
			// its centred position. Only lockArea is shifted; releaseArea stays centred.
			lockArea.x = centeredArea.x + yaw * areaAmnt;
	    } else {
			lockArea.x = centeredArea.x;
		}
		if (pitch != 0) {
			lockArea.y = centeredArea.y + pitch * areaAmnt;
	    } else {
			lockArea.y = centeredArea.y;
		}
		PositionSprites ();
		// The aim circle is offset from the screen centre in proportion to pitch and yaw.
		steadyAim.positionFromCenter (pitch * steadyAmnt, yaw * steadyAmnt);
		// Locking runs only for these two ammo types; other weapons get markers but no locks.
		if (airCombat.CurrentMissile.type == AmmoType.GUIDED_MISSILE 
			|| airCombat.CurrentMissile.type == AmmoType.ASLROC ) {
			CheckLock ();
			PositionLockedSprites ();
		}
	}

	#endregion

	#region Scanning

	private IEnumerator Scanning () {
		while (true) {
			// When the current camera hides lock targets the scan is skipped, but the loop keeps
			// running at scanInterval.
			if (currentCam.showLockTarget) {
				Scan ();
				CheckVisibles();
			}
			yield return new WaitForSeconds (scanInterval);
		}
	}

	private void Scan () {
		closestEnemies = Physics.OverlapSphere (airplaneTransf.position, radius, scanMask);
    }
    
	private void CheckVisibles () {
		// remove visibles not visible by frontCam
		for (int i = 0; i < lockedInfos.Length; i ++) {
			// A slot is freed when its collider bounds leave the frustum. A locked slot is
			// unlocked first so its enemy camera is switched off and its index leaves
			// lockedTargets.
			if (lockedInfos[i].go != null 
				&& !GeometryUtility.TestPlanesAABB (
					GeometryUtility.CalculateFrustumPlanes(frontCam), 
					lockedInfos[i].go.GetComponent<Collider>().bounds)) {
				lockedInfos[i].go = null;
				if (lockedInfos[i].locked) {
					lockedInfos[i].Unlock (lockColor);
					lockedTargets.Remove (i);
				}
				// ai is still set here, so Reset also hides the enemy's life bar.
				lockedInfos[i].Reset ();
			}
		}

		DamageReceiver dr = null;
		Renderer mr = null;
		TargetType tgType;

		for (int i = 0; i < closestEnemies.Length; i ++) {
			dr = null;
			mr = null;
			dr = closestEnemies[i].GetComponent<DamageReceiver> ();
			if (dr == null) {
				if (closestEnemies[i].CompareTag ("Enemy")) {
					// Enemy-tagged colliders without a DamageReceiver fall back to a
					// MissionTarget, which this assignment requires to be a DamageReceiver type.
					dr = closestEnemies[i].GetComponent<MissionTarget> ();
				}
				if (dr == null) {
					continue;
				}
			}
			// Ignored and already destroyed targets get no marker.
			if (dr.ignoreLock || dr.hitPointsLeft <= 0f) {
                continue;
            }
            mr = dr.objRenderer;
			if (mr == null) {
				continue;
			}
			// the camera frustum
			if (GeometryUtility.TestPlanesAABB (
				GeometryUtility.CalculateFrustumPlanes(frontCam),
				closestEnemies[i].bounds)) {
				tgType = airCombat.CurrentMissile.targetType;
				// Every visible enemy gets a marker, but it is lockable only when its type matches
				// the current missile's target type or that type is ALL.
				AddVisible (
					closestEnemies[i].gameObject, 
					dr.EnemyAI,
					((dr.EnemyAI.type == tgType
						|| tgType == TargetType.ALL)));
			}
		}
	}

	/// <summary>
	/// Binds the object to the first free slot; when every slot is taken the object gets no marker
	/// until a slot frees.
	/// </summary>
	private void AddVisible (GameObject go, EnemyAI ai, bool lockable) {
		if (locksFull) {
            return;
        }
        // Stops an object that is already shown from taking a second slot on a later scan.
        if (LockContains (go)) {
			return;
		}
		for (int i = 0; i < lockedInfos.Length; i ++) {
			if (lockedInfos[i].go == null) {
				lockedInfos[i].go = go;
				lockedInfos[i].ai = ai;
				lockedInfos[i].sprite.hidden = false;
				// The icon opens from zero height to full height over 0.5 s.
				lockedInfos[i].sprite.scaleFromTo (0.5f, new Vector3 (1f, 0f, 1f), new Vector3 (1f, 1f, 1f), Easing.Linear.easeIn);
				lockedInfos[i].lockable = lockable;
				break;
			}
		}
	}

	private bool LockContains (GameObject go) {
		for (int i = 0; i < lockedInfos.Length; i ++) {
			if (lockedInfos[i].go != null && go == lockedInfos[i].go) {
				return true;
			}
		}
		return false;
	}

	#endregion

	#region lock logics

	private void PositionSprites () {
		for (int i = 0; i < lockedInfos.Length; i ++) {
			if (lockedInfos[i].go != null) {
				visiPos[i] = frontCam.WorldToScreenPoint (lockedInfos[i].go.transform.position);
				// z is overwritten so later distance and Rect checks work only in screen x and y.
				visiPos[i].z = 1f;
				lockedInfos[i].sprite.pixelsFromBottomLeft ((int)(visiPos[i].y - iconHalf), ((int)(visiPos[i].x - iconHalf)));
				lockedInfos[i].ai.controller.lifeBarPosition (visiPos[i], iconHalf);
			}
		}
	}

	private void CheckLock () {
		// The aim sprite's position is projected like a target, and its z is set to 1 to match
		// visiPos.
		Vector3 steadyPos = frontCam.WorldToScreenPoint (steadyAim.position);
		steadyPos.z = 1f;
		float steayDist;
		for (int i = 0; i < lockedInfos.Length; i ++) {
			if (lockedInfos[i].go == null) {
				continue;
			}
			TargetType tgType = airCombat.CurrentMissile.targetType;
			CAmmoContainer missile = airCombat.CurrentMissile;
			if (tgType != TargetType.ALL 
				&& tgType != lockedInfos[i].ai.type) {
				continue;
			}
			// Fixed ground targets lock only with GROUND missiles, and those marked lockAgmOnly
			// also need CurrentMissileID 3.
			if (lockedInfos[i].ai.isStaticGrounded 
				&& (tgType != TargetType.GROUND 
				|| lockedInfos[i].ai.lockAgmOnly && airCombat.CurrentMissileID != 3)) {
				continue;
			}
            steayDist = Vector3.Distance (steadyPos, visiPos[i]);
            lockedInfos[i].AlignLock ();
            // locked
            if (missile.isMulti || lockedTargets.Count <= 0) {
                if (!lockedInfos[i].locked) {
                    // The slot must be lockable, inside the shifted lock square, not already
                    // recorded, and fewer than 6 locks may exist; Lock can still refuse during its
                    // cooldown, and then nothing is recorded.
                    if (lockedInfos[i].lockable && lockArea.Contains(visiPos[i]) && !lockedTargets.Contains(i) && lockedTargets.Count < 6 && lockedInfos[i].Lock(lockColor, visiPos[i], lockProp))
                    {
                        lockSnd.Play();
                        lockedTargets.Add(i);
                    }
                    continue;
                }
            }
			// releasing
            if (lockedInfos[i].locked && !releaseArea.Contains (visiPos[i])) {
                lockedInfos[i].Unlock (lockColor);
                lockedTargets.Remove (i);
            }
		}
	}

	/// <summary>
	/// Returns the target of the earliest recorded lock, or null when nothing is locked.
	/// </summary>
	public GameObject NearestTarget () {
		if (lockedTargets.Count == 0) {
			return null;
		}
		GameObject go = lockedInfos[lockedTargets[0]].go;
		if (lockedTargets.Count == 1) {
			return go;
		}
		return go;
	}

	public List <GameObject> LockedEnemies () {
		// The same list instance is refilled and returned on every call, so a caller's copy
		// changes on the next call.
		lockedEnemies.Clear ();
		for (int i = 0; i < lockedInfos.Length; i ++) {
			if (lockedInfos[i].go != null && lockedInfos[i].locked) {
				lockedEnemies.Add (lockedInfos[i].go);
			}
		}
		return lockedEnemies;
	}

	public void RemoveTarget (GameObject go) {
		// Frees every slot holding go and drops its index from lockedTargets.
		for (int i = 0; i < maxTargets; i ++) {
			if (lockedInfos[i].go == null) {
				continue;
			}
			if (lockedInfos[i].go.Equals (go)) {
				lockedInfos[i].Reset ();
				visibleEnemies.Remove (go);
				lockedTargets.Remove (i);
				spritesVisible = maxTargets < visibleEnemies.Count ? maxTargets : visibleEnemies.Count;
			}
		}
	}

	public void ClearTargets () {
		for (int i = 0; i < lockedInfos.Length; i ++) {
			lockedInfos[i].Reset ();
		}
		lockedEnemies.Clear ();
		lockedTargets.Clear ();
		// Clears every slot and lock record and hides the enemy camera view.
		EnemyCameraControl.Instance.Hide ();
	}

	#endregion

	#region Draw & Sizing

	private void PositionLockedSprites () {
	}

	private void CreateSprites () {
		iconProp = Screen.height * iconProp * 0.01f;
		lockProp = Screen.height * lockProp * 0.01f;
		steadyProp = Screen.height * steadyProp * 0.01f;
		crossProp = Screen.height * crossProp * 0.01f;
        iconHalf = iconProp * 0.5f;
		for (int i = 0; i < maxTargets; i ++) {
			lockedInfos[i].sprite = uiGameplay.addSprite ("WHITE_SQUARE_LOCK.png", 0, 0);
			lockedInfos[i].sprite.setSize (iconProp, iconProp);
			lockedInfos[i].sprite.hidden = true;
            lockedInfos[i].sprite.centerize ();
			lockedInfos[i].sprite.zIndex = 20;

			lockedInfos[i].lockspt = uiGameplay.addSprite ("WHITE_LOSANG.png", 0, 0);
			// The lock marker is twice lockProp wide, which is why Lock offsets it by lockProp.
			lockedInfos[i].lockspt.setSize (lockProp * 2f, lockProp * 2f);
			lockedInfos[i].lockspt.hidden = true;
			lockedInfos[i].lockspt.autoRefreshPositionOnScaling = false;
			lockedInfos[i].lockspt.centerize ();
			lockedInfos[i].lockspt.zIndex = 20;
		}
		crossair = uiGameplay.addSprite ("MIRA_CENTRO_TELA.png", 0, 0);
		crossair.setSize (crossProp, crossProp);
		crossair.positionCenter ();
		crossair.zIndex = 10;
		steadyAim = uiGameplay.addSprite ("CIRCULO_MOVEL.png", 0, 0);
		steadyAim.setSize (steadyProp, steadyProp);
		steadyAim.positionCenter ();
	}

	private void HideSprites () {
		for (int i = 0; i < spritesVisible; i ++) {
			// Hides only the first spritesVisible icons.
			lockedInfos[i].sprite.hidden = true;
		}
	}
	#endregion

	#region Debug & utils

	/// <summary>
	/// Switches to the multi-target squares and resets centeredArea so FixedUpdate's shift starts
	/// from the new origin.
	/// </summary>
	public void SetMultiTarget () {
		lockArea = multiTargetArea;
		releaseArea = multiReleaseArea;
		centeredArea.x = lockArea.x;
		centeredArea.y = lockArea.y;
	}

	public void SetSingleTarget () {
		lockArea = singleTargetArea;
		releaseArea = singleReleaseArea;
		centeredArea.x = lockArea.x;
		centeredArea.y = lockArea.y;
	}

	public void Disable () {
		this.enabled = false;
		steadyAim.hidden = true;
		crossair.hidden = true;
		StopCoroutine ("Scanning");
		for (int i = 0; i < lockedInfos.Length; i ++) {
			lockedInfos[i].Reset ();
		}
	}

	public void Reset () {
		this.enabled = true;
		steadyAim.hidden = false;
		crossair.hidden = false;
		ClearTargets ();
		// Stopping first keeps a single Scanning loop running.
		StopCoroutine ("Scanning");
		StartCoroutine ("Scanning");
	}

	/// <summary>
	/// Screen positions depend on the camera, so all markers and locks are cleared when it changes.
	/// </summary>
	public void CameraChanged(AirplaneCamera airpCam) {
        currentCam = airpCam;
		frontCam = currentCam.cam;
		ClearTargets ();
	}
	#endregion
}
