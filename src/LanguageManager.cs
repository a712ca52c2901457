/*
 * Holds the configured Language entries and the active one in a lazily created singleton. On first
 * access it picks the language whose code matches the one stored in StateKeeper.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour {

	private static LanguageManager instance;
	
	public Language[] languages;
	
	protected Language currentLanguage;
	
	public static LanguageManager Instance
	{
		get
		{
			if (instance == null)
			{
				Setup();
			}
			return instance;
		}
	}
	
	private static void Setup()
	{
		GameObject go;
		
		go = Resources.Load("LanguageManager") as GameObject;
		
		// The instance is the component on the loaded prefab asset itself, not a copy placed in
		// the scene.
		instance = go.GetComponent<LanguageManager>();
		
		instance.currentLanguage = instance.GetLangByCode(StateKeeper.Instance.lang);

	}
	
	public void ChangeLanguage(Language lang)
	{
		currentLanguage = lang;
		// This must come before Reload, because Localization reads its language code from
		// StateKeeper.
		StateKeeper.Instance.lang = lang.code;
		Localization.Instance.Reload();
	}
	
	public Language GetLanguage()
	{
		return currentLanguage;
	}
	
	
	public Language GetLangByCode(string code) 
	{
		int i = 0;
		
		while(i < languages.Length)
		{
			if (languages[i].code == code)
			{
				return languages[i];
			}
			i++;
		}
		
		return null;
	}
	
	public bool DoesCurrLangUseSpecalChars()
	{
		return currentLanguage.useSpecialCharacters; 
	}
}
