/*
 * Shows the new-aircraft window. The given airplane's own GameObject is moved under airplaneObj
 * and onto its layer, the base Show(call) runs, and an arrive-then-idle animation plays. The
 * airplane object shown before is destroyed on the next Show.
 */
using UnityEngine;
using System.Collections;

public class NewAirplane : NewContentWindow
{
	public GameObject airplaneObj;
	GameObject displayingPlane;
	
	public void Show(NewContentWindow.WindowAction call, Airplane airplane)
	{
		Destroy(displayingPlane);
		
		msgTitle =  Localization.GlobalStr("ING_AIRP_UNLK");
		msgText = airplane.pName;
		
		displayingPlane = airplane.gameObject;
		displayingPlane.layer = airplaneObj.layer;
		displayingPlane.transform.parent = airplaneObj.transform;
		displayingPlane.transform.localPosition = Vector3.zero;
		displayingPlane.transform.localRotation = Quaternion.identity;
		
		SetLayerRecursively(displayingPlane, airplaneObj.layer);
		
			
		Show(call);
	
		// The coroutine is started by name, so this string must match the PlayAnimation method.
		StartCoroutine("PlayAnimation");
	}

	public override void OnStart()
	{
		// Kept hidden until PlayAnimation reactivates it.
		airplaneObj.SetActive(false);
		base.OnStart();
	}
	
	void ClearAirpObj()
	{
		
	}

	public IEnumerator PlayAnimation()
	{
		Animation anim = airplaneObj.GetComponent<Animation>();
		
		airplaneObj.SetActive(true);
		
		anim.Play("airplaneArrive");
		
		// Waits one clip length so that the idle animation starts when the arrival ends.
		yield return new WaitForSeconds(anim["airplaneArrive"].length);
		
		anim.Play("airplaneIdle");
	}
	

	public void SetLayerRecursively(GameObject obj, int layer)
	{
	     obj.layer = layer;
	     
	     foreach (Transform child in obj.transform)
	     {
	          SetLayerRecursively(child.gameObject, layer);
	     }
	}
}
