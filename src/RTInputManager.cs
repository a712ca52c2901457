/*
 * Static lookup from game key names to Unity KeyCodes, filled with defaults on first use. It also
 * has helpers that read the Speed axis and find a touch inside a screen rectangle.
 */
using UnityEngine;
using System.Collections;

/* Utilitario para leitura de inputs, eixos e etc */

public static class RTInputManager {	

	public static Hashtable hashKeyMap;

	static RTInputManager()
	{
		hashKeyMap = new Hashtable();
		LoadDefaultKeys();
	}


	/// <summary>
	/// Loads the default keys.
	/// </summary>
	public static void LoadDefaultKeys(){

	 // Uses Add, so calling this again after the static constructor has run throws for keys
	 // already present.
	 hashKeyMap.Add(RTKeys.SpeedUp ,KeyCode.W);
	 hashKeyMap.Add(RTKeys.SpeedDown ,KeyCode.S);
	 hashKeyMap.Add(RTKeys.LandingGear ,KeyCode.G);
	 hashKeyMap.Add(RTKeys.FireMissile ,KeyCode.Mouse1);
	 hashKeyMap.Add(RTKeys.SelectTarget ,KeyCode.T);
	 hashKeyMap.Add(RTKeys.ChangeCamera ,KeyCode.C);
	 hashKeyMap.Add(RTKeys.FireBullet ,KeyCode.Mouse0);
	 hashKeyMap.Add(RTKeys.ShowMap ,KeyCode.M);
	 hashKeyMap.Add(RTKeys.ChangeAmmo ,KeyCode.A);
	 hashKeyMap.Add(RTKeys.Boost ,KeyCode.E);
	 
	}

	/// <summary>
	/// Gets the key code.
	/// </summary>
	/// <returns>The key code.</returns>
	/// <param name="key">Key.</param>
	public static KeyCode GetKeyCode(RTKeys key){

		// An unmapped key gives null, and the cast to KeyCode then throws.
		return (KeyCode)hashKeyMap[key];

	}

	/// <summary>
	/// Sets the key code.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="code">Code.</param>
	public static void SetKeyCode(RTKeys key , KeyCode code){

		// Assigning through the indexer adds a new key or replaces an existing mapping.
		hashKeyMap[key] = code;

	}

	/// <summary>
	/// Gets the axis value for the specifed Axis.
	/// </summary>
	/// <returns>The axis.</returns>
	/// <param name="axis">Axis.</param>
	public static float GetAxis(RTAxis axis){
		
		// Any axis other than Speed reads as 0. Speed needs an axis of that name in the Input
		// Manager.
		float value = 0;
		
		switch (axis) {
			
		case RTAxis.Speed:
		
			value = Input.GetAxis("Speed");
			
			break;

		}

		return value;	

	}

	public static bool IsTouchIn( Rect area , out Touch touch){

		if(Input.touchCount<0){
			touch = new Touch();
			return false;
		}
	
		// Returns the first touch, in Input.touches order, whose screen position lies inside area,
		// edges included; for example, area (0,0,100,100) accepts a touch at (100,50).
		foreach(Touch _t in Input.touches){
		
			if(_t.position.x >= area.x){
			
				if(_t.position.y >= area.y)	{
					
					if(_t.position.x <= area.x + area.width){
						
						if(_t.position.y <= area.y + area.height){
			
							touch = _t;
							return true;
						}
					}
				}
			}
		}

		touch = new Touch();
		return false;
	}



	public static void SaveKeyMap(){
	}
	
	

}
