/*
 * Button that shows a language's name. Setup must run first, so that OnButton raises
 * onLangSelected with that language.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LangButton : MonoBehaviour {

	public Text text;
	public LanguageEvents onLangSelected;

	protected Language lang;

	public void Setup(Language lang)
	{
		this.lang = lang;
		text.text = lang.name;
	}

	public void OnButton()
	{
		onLangSelected.Invoke( this.lang );
	}
}
