/*
 * Holds one airplane's store and stat data and animates its control surfaces from player input.
 * Awake spawns the cockpit hidden under the plane. Start turns off trails and cannon markers and
 * caches the movable-part limits. After StartUpdateParts is called, FixedUpdate turns either the
 * movableParts array or the fixed elevator, aileron and rudder transforms from MoverController
 * pitch and yaw on every physics step. Boost calls go to flameExaustor and an optional Animation,
 * and the price and text members feed hangar screens through WeldaNoIAP and Localization.
 */
using UnityEngine;

[System.Serializable]
public class Airplane : MonoBehaviour{
	
	public enum Generation {
		FIRST, SECOND, THIRD
	};
	
	/// <summary>
	/// A transform that swings between two Euler-angle limits, driven by either pitch or yaw input
	/// depending on yawMovement.
	/// </summary>
	[System.Serializable]
	public class MovableParts{
		
		public bool yawMovement = false;
		public Transform transf;
		public Vector3 minRotation;
		public Vector3 maxRotation;
		
		
		/// <summary>
		/// Filled by Setup; until Setup runs they keep their default values, so SetRotationNorm
		/// must come after it.
		/// </summary>
		protected Quaternion minRot, maxRot, startRot;
		
		/// <summary>
		/// With no transform assigned this returns early and leaves the cached rotations untouched.
		/// </summary>
		public void Setup(){
			if(transf == null){
				return;
			}
			startRot = transf.localRotation;
			minRot = Quaternion.Euler(minRotation);
			maxRot = Quaternion.Euler(maxRotation);
		}
		
		public void SetRotationNorm(float pitch, float yaw){
			float input = yawMovement ? yaw : pitch;
			
			// Maps input from -1..1 to a 0..1 blend: -1 gives minRot, 0 gives halfway and 1 gives
			// maxRot. Quaternion.Slerp clamps values outside that range.
			float lerp = 0.5f + 0.5f * input;
			
			transf.localRotation = Quaternion.Slerp(minRot, maxRot, lerp);
			
		}
	}
	
	//Store information
	public int id;
	public string pName;
		
	public Generation generation;
	public int rentalDuration = 2;
	
	public bool isAvailable;
	public bool isAutoArmed;
	public bool isIAP;
	public bool isPartOfPack;
	public bool costCoins;
	public int coinsPrice;
	public string IAP_StoreID;
	public string IAP_PackID;
	public string IAP_PackNameTag;
	
	public float agility;
	public float speed;
	public float boostSpeed;
	public float boostTime;
	public float boostCooldown;
	public float boostAccel = 100f;
	public float defense;
	public float price;
	
	public GameObject body;
	public Transform aileronR;
	public Transform aileronL;
	public Transform rudder;
	public Transform rudder2;
	public Transform elevator;
	public bool invertElevator;
	public bool invertAileron;
	
	/// <summary>
	/// Chooses between the movableParts array and the fixed aileron, elevator and rudder transforms
	/// in FixedUpdate and ResetAnimatedParts.
	/// </summary>
	public bool useMobableParts = false;
	
	public MovableParts[] movableParts;
	
	public FlameExaustor flameExaustor;
	public GameObject LeftTrail;
	public GameObject RightTrail;
	public Transform[] missileLaunchPos;
	public Transform[] cannonPos;
	[HideInInspector]
	public Cockpit cockpit;
	
	public GameObject cockpitPref;
	public int[] ammoLimit;
	//special FX
	public bool animOnBoost = false;
	public string startAnimName;
	public string endAnimName;
	public GameObject animObj;
	public GameObject landingGearsPref;
	
	/// <summary>
	/// Set only by StartUpdateParts, and gates all surface animation in FixedUpdate.
	/// </summary>
	private bool updateParts = false;
	
	
	public int[] missionPreRequisite;
	/// <summary>
	/// Sign multipliers, 1 or -1, assigned together with updateParts by the fixed-surface branch of
	/// StartUpdateParts.
	/// </summary>
	private int elevatorDirection;
	private int aileronDirection;
	
	public AirplaneInfo airplaneInfo;
	
	
	/// <summary>
	/// IAP airplanes take their price from the store lookup by IAP_StoreID; the others use the
	/// serialized price.
	/// </summary>
	public float Price{
		get{
			if(isIAP)
				return WeldaNoIAP.GetAirpPrice(IAP_StoreID);
			return price;
		}
	}
	
	public string PriceStr{
		get{
			if(isIAP)
				return WeldaNoIAP.GetItemPriceAsString(IAP_StoreID);
			// "N2" gives two decimals with group separators, for example 1500 becomes "1,500.00"
			// under an en-US culture.
			return price.ToString("N2");
		}
	}
	
	public int[] MissionPreRequisite{
		get{
			return missionPreRequisite;
		}
	}
	
	
	/// <summary>
	/// The weapon figure is the mean of ammoLimit truncated to int, so {4,6,7} gives 17/3 = 5.67,
	/// shown as 5. Top speed is boostSpeed/350 with two decimals, so 700 shows "Mach 2.00".
	/// </summary>
	public override string ToString(){
		float w = 0;		
		for(int i = 0; i < ammoLimit.Length; i++){
			w += ammoLimit[i];	
		}
		w /= ammoLimit.Length;
		
		return 	Localization.GlobalStr("HANG_NAME") +": "+ pName +
				"\n"+ Localization.GlobalStr("HANG_TOP_SPD") +":     Mach " + (boostSpeed/350).ToString("0.00") +
				"\n"+ Localization.GlobalStr("HANG_CRS_SPD") +": "+ speed +
				"\n"+ Localization.GlobalStr("HANG_AGILITY") +":            "+ agility +
				"\n"+ Localization.GlobalStr("HANG_DEFF") +":         "+ defense +
				"\n"+ Localization.GlobalStr("HANG_WPN") +":        "+ (int)w;
				
	}
	
	/// <summary>
	/// Gives the same six stats as ToString, split into a label column [0] and a value column [1]
	/// whose lines match one to one.
	/// </summary>
	public string[] ToPairString(){
		float w = 0;		
		for(int i = 0; i < ammoLimit.Length; i++){
			w += ammoLimit[i];	
		}
		w /= ammoLimit.Length;
		
		string[] lines = new string[2];
		
		lines[0] =	Localization.GlobalStr("HANG_NAME") +":\n"+
				Localization.GlobalStr("HANG_TOP_SPD") +":\n"+
				Localization.GlobalStr("HANG_CRS_SPD") +":\n"+
				Localization.GlobalStr("HANG_AGILITY") +":\n"+
				Localization.GlobalStr("HANG_DEFF") +":\n"+
				Localization.GlobalStr("HANG_WPN") +":";
				
		lines[1] =	pName +
				"\nMach " + (boostSpeed/350).ToString("0.00") +
				"\n"+ speed +
				"\n"+ agility +
				"\n"+ defense +
				"\n"+ (int)w;
		
		return lines;
	}
	
	public string Description{
		get{
			return Localization.AirpStr(pName);
		}
	}
	
	/// <summary>
	/// The cockpit prefab's own world position and rotation become local offsets under this plane.
	/// The cockpit stays inactive until Cockpit.SetCam activates it.
	/// </summary>
	void Awake() {
		
		if(cockpitPref != null){
			GameObject obj = Instantiate(cockpitPref, Vector3.zero, Quaternion.identity);
			Transform t = obj.transform;
			cockpit = obj.GetComponent<Cockpit>();
			t.parent = transform;
			t.localPosition = cockpitPref.transform.position;
			t.localRotation = cockpitPref.transform.rotation;
			obj.gameObject.SetActive(false);
			
			
		}
	}
	
	//On first use by hangar - disable it
	void Start () {
		// Needs LeftTrail and RightTrail assigned, and every cannonPos entry must be non-null.
		TrailOff();
		
		for(int i = 0; i < cannonPos.Length; i++){
			cannonPos[i].gameObject.SetActive(false);	
		}
		
		if(useMobableParts){
			for(int i = 0; i < movableParts.Length; i++){
				// Setup runs here, so movable parts cannot be driven correctly before Start.
				movableParts[i].Setup();	
			}
		}
		
	}
	
	void FixedUpdate () {
		if(updateParts){
			
			if(useMobableParts){
				float yaw = MoverController.Instance.Yaw;
				float pitch = MoverController.Instance.Pitch;
				for(int i = 0; i < movableParts.Length; i++){
					movableParts[i].SetRotationNorm(pitch, yaw);
				}
			}else{
				// Pitch input scales to 30 degrees about the local x axis. For example, Pitch 0.5
				// with elevatorDirection -1 gives -15 degrees.
				elevator.localEulerAngles = elevatorDirection * Vector3.right * MoverController.Instance.Pitch * 30;
				
				// The ailerons deflect in opposite directions: Yaw 1 puts the left at +30 and the
				// right at -30 degrees about x, each multiplied by aileronDirection.
				aileronL.localEulerAngles = aileronDirection * Vector3.right * MoverController.Instance.Yaw * 30;
				aileronR.localEulerAngles = aileronDirection * -Vector3.right * MoverController.Instance.Yaw * 30;
				
				// The rudders turn about y opposite to the sign of yaw, so Yaw 1 gives -30
				// degrees.
				rudder.localEulerAngles = -Vector3.up * MoverController.Instance.Yaw * 30;
				
				if(rudder2 != null){
					rudder2.localEulerAngles = -Vector3.up * MoverController.Instance.Yaw * 30;
				}
				
			}
			
			
		}
	}
	
	/// <summary>
	/// When animOnBoost is set, animObj must carry an Animation component; the clip crossfades over
	/// one second.
	/// </summary>
	public void StartBoost(){	
		flameExaustor.StartEngine();
		
		if(animOnBoost){
			animObj.GetComponent<Animation>().CrossFade(startAnimName, 1.0f);
		}
	}
	
	public void EndBoost(){
		flameExaustor.StopEngine();
		
		if(animOnBoost){
			animObj.GetComponent<Animation>().CrossFade(endAnimName, 1.0f);
		}
	}
	
	public void ResetBoost(){
		flameExaustor.ResetEngine();	
	}
	
	public void ResetEngineFlame(){
		flameExaustor.ResetEngineFlame();
	}
	
	public void TrailOn(){
		LeftTrail.SetActive(true);
		RightTrail.SetActive(true);
	}
	
	public void TrailOff(){
		LeftTrail.SetActive(false);
		RightTrail.SetActive(false);
	}
	
	/// <summary>
	/// The movable branch needs a non-empty array. Otherwise all four fixed surfaces must exist. If
	/// neither holds, updateParts keeps its current value.
	/// </summary>
	public void StartUpdateParts(){
		if(useMobableParts && movableParts != null && movableParts.Length > 0){
			updateParts= true;
			return;
		}
		if(aileronL && aileronR && elevator && rudder){
			updateParts = true;
			elevatorDirection = invertElevator ? -1 : 1;
			aileronDirection = invertAileron ? -1 : 1;
		}
	}
	
	/// <summary>
	/// Movable parts return to the midpoint between their limits (input 0 gives a blend of 0.5).
	/// Fixed surfaces return to identity local rotation.
	/// </summary>
	public void ResetAnimatedParts(){
		
		if(useMobableParts){
			for(int i = 0; i < movableParts.Length; i++){
				movableParts[i].SetRotationNorm(0, 0);	
			}
			return;
		}
		
		elevator.localRotation = Quaternion.identity;
		
		aileronL.localRotation = Quaternion.identity;
		aileronR.localRotation = Quaternion.identity;
		
		rudder.localRotation = Quaternion.identity;
		if(rudder2 != null){
			rudder2.localRotation = Quaternion.identity;
		}
		
	}
	
	/// <summary>
	/// Each call adds another copy under body, with local offsets copied from the prefab.
	/// </summary>
	public void ShowLangindGears(){
		if(landingGearsPref == null){
			return;	
		}
		
		GameObject lg = Instantiate(landingGearsPref);
		lg.transform.parent = body.transform;
		lg.transform.localPosition = landingGearsPref.transform.localPosition;
		lg.transform.localRotation = landingGearsPref.transform.localRotation;
	}
	
	/// <summary>
	/// Returns true when there are no prerequisites or the plane is not available. Otherwise every
	/// listed mission must be completed: {3,5} with only 3 done returns false, and the &amp;&amp;
	/// skips further lookups once one fails.
	/// </summary>
	public bool CheckRequisites(){
		if(MissionPreRequisite == null || MissionPreRequisite.Length == 0 || !isAvailable){
			return true;	
		}
		
		bool unlock = true;
		
		for(int j = 0; j < MissionPreRequisite.Length; j++){
			unlock = unlock && Player.Instance.IsMissionCompleted(MissionPreRequisite[j]);
		}
			
		return unlock;
	}
}
