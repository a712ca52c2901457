/*
 * Turns the chosen movement control into horizontal and vertical values, which GameInput refreshes
 * every frame from an AxisMethod. Tilt uses an Acelerometer that low-pass filters calibrated
 * device acceleration. Gamepad uses a GamePad that reads Unity axes and fires GameAction press and
 * release callbacks for weapons, boost, camera, minimap and pause. Touch pad disables the
 * component.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs an input button name with optional press and release callbacks; a null callback is
/// skipped.
/// </summary>
public class GameAction
{
	public delegate void Action();

	public Action onEnter;
	public Action onExit;

	public string btnName;

	public void OnEnter()
	{
		if( onEnter!=null ) onEnter();
	}

	public void OnExit()
	{
		if( onExit!=null ) onExit();
	}
}

public class GameInput : MonoBehaviour {

	private static GameInput instance;
	public static GameInput Instance{
		get{
			return instance;
		}
	}

	private InputMethod currentMethod;
	private AxisMethod currentAxis;

	private GameAction fire;
	private GameAction boost;
	private GameAction nextWeapon;
	private GameAction prevWeapon;
	private GameAction machineGun;
	private GameAction pause;
	private GameAction cam;
	private GameAction minimap;

	[HideInInspector]
	public float horizontal;
	[HideInInspector]
	public float vertical;

	private void Awake()
	{
    	if( instance !=null )
    	{
    		Destroy(this.gameObject);
    		return;
    	}
    
    	instance= this;

	}

	
	// Use this for initialization
	void Start () {
		Setup();
	}

	public void Setup()
	{
		// Start calls this; calling it again rebuilds the axis source for the current MMControl.
		switch(StateKeeper.Instance.MMControl)
		{
			case MovementControl.Accelerometer:
			{
				SetAcelerometer();
			}break;

			case MovementControl.TouchPad:
			{
				enabled = false;
			}break;
			case MovementControl.GamePad:
			{
				// SetGamePadActions must fill the action fields, and axis.Setup must create the
				// list, before anything is added.
				SetGamePadActions();
				GamePad axis = new GamePad();
				axis.Setup();
				axis.actions.Add(machineGun);
				axis.actions.Add(pause);
				axis.actions.Add(boost);
				axis.actions.Add(fire);
				axis.actions.Add(prevWeapon);
				axis.actions.Add(nextWeapon);
				axis.actions.Add(cam);
				axis.actions.Add(minimap);

				currentAxis = axis;
			}break;
		}
	}

	void Update () {
	
		// Runs only while the component is enabled; the touch pad branch disables it and leaves
		// currentAxis unset.
		currentAxis.Update();
		horizontal = currentAxis.x;
		vertical = currentAxis.y;
	}

	public void Reset()
	{
		horizontal = vertical = 0;
	}

	public void SetAcelerometer()
	{
		enabled = true;
		currentAxis = new Acelerometer();
		currentAxis.Setup();
	}

	public void CalibrateAccelerometer()
	{
		try
		{
			// The cast throws if the current source is not an Acelerometer. The catch below logs
			// it, and the session flag is then left unset.
			Acelerometer accel = (Acelerometer)currentAxis;
			if(accel != null)
			{
				accel.CalibrateAccelerometer();
				accel.SaveCalibrationMatrix();

				// Reads the axis at once so that horizontal and vertical reflect the new
				// calibration before the next frame.
				currentAxis.Update();
				horizontal = currentAxis.x;
				vertical = currentAxis.y;

				StateKeeper.Instance.calibAccelThisSession = true;
			}

		}catch(System.Exception e){
			Debug.LogError(e);
		}
	}
	
	private void SetGamePadActions()
	{
		// With no object named Player, the component is disabled and the action fields stay unset.
		GameObject player =  GameObject.Find("Player");

		if(!player)
		{
			enabled = false;
			return;
		};
		
		MachineGun mg = player.GetComponent<MachineGun>();

		// add action for machine gun,
		machineGun = new GameAction();
		machineGun.onEnter = mg.StartShooting;
		machineGun.onExit = mg.StopShooting;
		machineGun.btnName = "Canon";		

		pause = new GameAction();
		pause.onExit = GameController.Instance.TogglePause;
		pause.btnName = "Pause";

		boost = new GameAction();
		boost.onEnter = MoverController.Instance.StartBoost;
		boost.onExit = MoverController.Instance.StopBoost;
		boost.btnName = "Boost";
		
		fire = new GameAction();
		fire.onEnter = AirplaneCombat.Instance.Shoot;
		fire.btnName = "Missile";

		prevWeapon = new GameAction();
		prevWeapon.onEnter = AirplaneCombat.Instance.PrevAmmo;
		// Weapon buttons call AirplaneCombat on press and ScreenInput on release.
		prevWeapon.onExit = ScreenInput.Instance.PrevWeapon;
		prevWeapon.btnName = "PrevWeapon";

		nextWeapon = new GameAction();
		nextWeapon.onEnter = AirplaneCombat.Instance.NextAmmo;
		nextWeapon.onExit = ScreenInput.Instance.NextWeapon;
		nextWeapon.btnName = "NextWeapon";
		
		cam = new GameAction();
		cam.onEnter = FollowAirplane.Instance.Switch;
		cam.btnName = "Camera";

		minimap = new GameAction();
		minimap.onEnter = ScreenInput.Instance.ShowMinimap;
		minimap.onExit = ScreenInput.Instance.HideMinimap;
		minimap.btnName = "Map";

	}

}

public abstract class InputMethod{
	
	public abstract void Setup();
	public abstract void Update();
}

public abstract class AxisMethod{

	public Vector3 values;

	public float x;
	public float y;

	public abstract void Setup();
	public abstract void Update();
}

public class Acelerometer : AxisMethod {
	private float acelerometerUpdateInterval =1.0f/60.0f;
	private float lowPassKernelWidthInSeconds = 0.2f;
	
	private float lowpassFilterFactor;
	private float sensibility;
	
	private Matrix4x4 calibrationMatrix;
	
	public override void Setup ()
	{
		// (1/60)/0.2 ≈ 0.083, so each Update moves the smoothed value about 8% of the way toward
		// the new reading.
		lowpassFilterFactor = acelerometerUpdateInterval / lowPassKernelWidthInSeconds;
		sensibility = StateKeeper.Instance.Sensitivity;
		
		LoadCalibrationMatrix();
		values = GetCalibrated();
	}
	
	public override void Update ()
	{
		values = Vector3.Lerp(values, GetCalibrated(), lowpassFilterFactor);
		x = values.x;
		// Forward and back tilt comes from the negated z axis. For example, values.x of 0.3 with
		// sensitivity 2 gives x = 0.6, while 0.7 gives 1.4, which is clamped to 1 below.
		y = -values.z;
		
		x *= sensibility;
		y *= sensibility;
		
		ClampValues();
	}
	
	private void ClampValues()
	{
		if( x<-1)x = -1;
		else if(x>1) x=1;
		
		if( y<-1)y = -1;
		else if(y>1) y=1;
	}

	/// Calibrate the input acceleration.
	public void CalibrateAccelerometer()
	{
		// Only forward and back tilt is calibrated. x is zeroed, the rotation from straight down
		// to the held pose is built, and its inverse is stored, so the held pose later reads as
		// straight down and gives y near 0.
		Vector3 accel = Input.acceleration;
		accel.x = 0;

		Quaternion rotateQuaternion = Quaternion.FromToRotation(new Vector3(0,-1,0), accel);
		Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, rotateQuaternion, new Vector3(1,1,1));
		this.calibrationMatrix = matrix.inverse;
	}

	/// Get the calibrated input acceleration.
	/// <returns>Calibrated.</returns>
	private Vector3 GetCalibrated()
	{
		return this.calibrationMatrix.MultiplyVector(Input.acceleration);
	}

	/// <summary>
	/// Save the calibration matrix
	/// </summary>
	public void SaveCalibrationMatrix()
	{
		for(int i=0; i<4; i++)
		{
			for(int j=0;j<4;j++)
			{
				// There are sixteen keys, one per cell, for example AccelCalMatrix12 for row 1,
				// column 2.
				string key = string.Format("AccelCalMatrix{0}{1}",i,j);
				PlayerPrefs.SetFloat(key, calibrationMatrix[i,j]);
			}
		}
	}

	/// <summary>
	/// Loads the calibration matrix.
	/// </summary>
	public void LoadCalibrationMatrix()
	{
		for(int i=0; i<4; i++)
		{
			for(int j=0;j<4;j++)
			{
				string key = string.Format("AccelCalMatrix{0}{1}",i,j);
				// Keys never saved read as 0, so before the first calibration the matrix is all
				// zeros and every calibrated reading is the zero vector.
				calibrationMatrix[i,j] = PlayerPrefs.GetFloat(key);
			}
		}
	}

}

public class GamePad : AxisMethod{
	
	public List<GameAction> actions;
	
	public override void Setup ()
	{
		actions = new List<GameAction>();
	}
	
	public override void Update ()
	{
		// The Horizontal and Vertical axes and every button name must be defined in Unity's Input
		// Manager, or these calls throw.
		x = Input.GetAxis("Horizontal");
		y = Input.GetAxis("Vertical");
		
		for(int i=0; i<actions.Count; i++)
		{
			// A press takes precedence over a release in the same frame, so only OnEnter fires
			// then.
			if( Input.GetButtonDown(actions[i].btnName) )
			{
				actions[i].OnEnter();
			}else if( Input.GetButtonUp(actions[i].btnName) ){
				actions[i].OnExit();
			}
		}
	}	
}
