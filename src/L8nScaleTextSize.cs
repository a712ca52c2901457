/*
 * At start, scales a Text's font size by a named property of the current language. This happens
 * only when that language uses scaling and useProperty is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class L8nScaleTextSize : MonoBehaviour {
	public Text text;
	public bool useProperty;
	public string languagePropertieName;

	// Use this for initialization
	void Start () {
		if(!text) return;
		
		Language lang = LanguageManager.Instance.GetLanguage();
		
		if( lang.useScale && useProperty )
		{
			SetPropertyValue(lang, languagePropertieName);
		}
	}
	
	private void SetDefaultValues(Language lang)
	{
		int defaultSize = text.fontSize;
		text.fontSize = (int)(lang.scale*defaultSize);
	}

	private void SetPropertyValue(Language lang, string propertyName)
	{
		LanguageProperty prop = lang.GetProperty(propertyName);
		
		if( prop ==null)
			return;
		
		int defaultSize = text.fontSize;
		float porcentage = prop._value;
		
		// The cast truncates: size 15 with value 0.9 gives 13.5, so 13.
		text.fontSize = (int)(porcentage*defaultSize);
	}
	
	
}
