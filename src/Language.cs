/*
 * Describes one language's display options and named numeric properties. GetProperty returns the
 * first property whose name matches exactly, or null.
 */
using UnityEngine;

using UnityEngine.Events;

[System.Serializable]
public class Language {
	public string 	name; 
	public string 	code;
	public bool 	useSpecialCharacters;
	public bool 	requireFont;

	public bool 	useScale;
	public float 	scale;

	public LanguageProperty[] properties;

	public LanguageProperty GetProperty(string name)
	{
		if( properties == null || properties.Length == 0) return null;

		for(int i=0; i<properties.Length; i++)
		{
			if( properties[i]._name == name)
			{
				return properties[i];
			}
		}

		return null;
	}
}

[System.Serializable]
public class LanguageProperty {
	public string _name;
	public float _value;
}

/// <summary>
/// A concrete subclass lets Unity serialize a UnityEvent carrying a Language in the inspector.
/// </summary>
[System.Serializable]
public class LanguageEvents : UnityEvent<Language> {}
