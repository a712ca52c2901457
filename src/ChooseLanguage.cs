/*
 * Shows a canvas of language buttons and applies the one picked. Start takes the language list
 * from LanguageManager and hides the canvas. The first Show builds one button per language from
 * the prefab under panel, and btnsReady makes later calls reuse them. Picking a language changes
 * it and raises onLanguageChanged without hiding the canvas; Back or Escape hides it and calls the
 * Show callback.
 */
using UnityEngine;
using UnityEngine.Events;

public class ChooseLanguage : MonoBehaviour 
{

	#region Fileds
	public GameObject	canvas;
	public GameObject	panel;
	public GameObject 	btnPref;
	public Language[]	languages;
	System.Action		callback;
	protected bool		btnsReady;

    public UnityEvent onLanguageChanged;
	#endregion


	#region Unity_Callbacks
	// Use this for initialization
	void Start() 
	{
		languages = LanguageManager.Instance.languages;
		canvas.SetActive(false);
	}
	#endregion


	#region Methods
	public void Show(System.Action callback)
	{
		this.callback = callback;
		canvas.SetActive(true);

		if (!btnsReady)
		{
			InstantiateButtons();
		}
	}

	public void Hide()
	{
		canvas.SetActive(false);
	}

	public void Back()
	{
		Hide();
		if (callback != null)
			callback();
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Back();
		}
	}
	#endregion


	#region Buttons

	void InstantiateButtons()
	{
		for (int i = 0; i < languages.Length; i++)
		{
			GameObject btn = Instantiate(btnPref);
			btn.name			= "btn " + languages[i];
			LangButton langBtn	= btn.GetComponent<LangButton>();

			langBtn.Setup(languages[i]);
			langBtn.transform.parent	   = panel.transform;
			langBtn.transform.localScale   = Vector3.one * 0.9f;
			// Each button reports its Language through onLangSelected, which leads to
			// LanguageManager.ChangeLanguage.
			langBtn.onLangSelected.AddListener(SelectedLanguage);
		}

		btnsReady = true;
	}


	public void SelectedLanguage(Language language)
	{
		LangChanged(language);
	}

	void LangChanged(Language language)
	{
		LanguageManager.Instance.ChangeLanguage(language);

        onLanguageChanged.Invoke();
	}
	#endregion
}
