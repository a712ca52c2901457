/*
 * Works like a localized label, but takes the string for strTag from the current mission's
 * messages, so a current mission must exist. The optional suffix follows.
 */
using UnityEngine;
using UnityEngine.UI;

public class L8nTextUIMission : MonoBehaviour {
	
	public string strTag;
	public string sufix;
	
	// Use this for initialization
	void Start () {
		Localize();
	}
	
	public void Localize()
	{
		Text text = GetComponent<Text>();
		if( text== null){
			Debug.Log("Component not Found.");
			return;
		}
		
		string str = MissionManager.Instance.currentMission.GetLocalizedMsg(strTag);
		
		text.text = str;
		
		if( !string.IsNullOrEmpty(sufix) ) text.text += sufix;
	}
}
