/*
 * Sets this object's Text to the localized string for strTag, plus the optional suffix. Localize
 * can be called again to refresh it.
 */
using UnityEngine;
using UnityEngine.UI;

public class L8nTextUI : MonoBehaviour {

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

		string str = Localization.GlobalStr(strTag);

		text.text = str;

		if( !string.IsNullOrEmpty(sufix) ) text.text += sufix;
	}
}
