/*
 * Mission-unlocked window: fills in the title, mission name and thumbnail, then grows the mission
 * object and earth from zero scale.
 */
using UnityEngine;
using System.Collections;

public class NewMission : NewContentWindow {
	
	public GameObject missionObj;
	public Transform earth;
	
	public float animationDuration;
		
	public void Show(WindowAction call, Mission mission){
		// Strings are localized and the message fields set before base.Show, because ShowElements
		// copies them into the texts.
		mission.LocalizeStrings();
		
		msgTitle = Localization.GlobalStr("ING_MISS_UNLK");
		msgText = mission.missionName;
		missionObj.GetComponent<Renderer>().material = mission.thumbnail;
		
		base.Show(call);
		
		StartCoroutine("GrowMisisonObj");
		
	}
	
	/// <summary>
	/// Runs 60 steps of animationDuration/60 seconds each, so 1.2 gives steps of 0.02. The loop
	/// stops short of 1, so the final lines restore the exact scales; a duration of 0 jumps
	/// straight to them.
	/// </summary>
	private IEnumerator GrowMisisonObj(){
		
		Transform objTransf = missionObj.transform;		
		Vector3 startingScale = objTransf.localScale;
		Vector3 earthScale = earth.localScale;
		
		int iterations = 60;
		
		float step = animationDuration/iterations;
		float lerp = 0;
		
		for(float time = 0; time < animationDuration; time += step){
			
			lerp = time/animationDuration;
			
			objTransf.localScale = Vector3.Lerp(Vector3.zero, startingScale, lerp);
			earth.localScale = Vector3.Lerp(Vector3.zero, earthScale, lerp);
			yield return new WaitForSeconds(step);
			
		}
		objTransf.localScale = startingScale;
		earth.localScale = earthScale;
		
	}
}
