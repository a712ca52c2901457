/*
 * Serves translated text looked up first by key and then by language code. The text comes from two
 * tables loaded lazily from bundled resources: general strings from an XML resource and aircraft
 * descriptions from a CSV one. Both loaders set the one shared lang field from StateKeeper,
 * falling back to en-US when the MENU_THIS_LANGUAGE row lacks that code. Because the field is
 * shared, whichever table loads last decides the language for both. Reload reruns both loaders
 * after a language change.
 */
using UnityEngine;
using System.Collections.Generic;
using EvvaRex.Shared;

public class Localization {

	private static Localization instance; 
	
	Dictionary <string, Dictionary<string, string>> globalStrings;
	
	Dictionary <string, Dictionary<string, string>> airpStrings;

	string defaultLang = "en-US";
	
	string lang = "pt-BR";
	
	public static Localization Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Localization();
				instance.Setup();
			}
			
			return instance;
		}
	}
	
	/// <summary>
	/// Looks up the key in the current language, then in en-US, and finally returns "[!]"; an
	/// unknown key yields a "[!] Key not found" message instead.
	/// </summary>
	public static string GlobalStr(string key)
	{
		string str = "[!] Key not found: " + key;
		
		if (Instance.globalStrings == null)
			Instance.Setup();
		
		Dictionary <string, Dictionary<string, string>> strings = Instance.globalStrings;
		
		if (strings.ContainsKey(key))
		{
			if(strings[key].ContainsKey(instance.lang))
			{
				return strings[key][instance.lang];
			}
			else
			{
				return Instance.KeyInDefaultLanguage(key);
			}
		}
		return str;
	}
	
	/// <summary>
	/// Uses the same fallback chain, but for a language code given by the caller instead of the
	/// current one.
	/// </summary>
	public static string GlobalStr(string key, string lang)
	{
		string str = "[!] Key not found: " + key;
		
		if (Instance.globalStrings == null)
			Instance.Setup();
		
		Dictionary <string, Dictionary<string, string>> strings = Instance.globalStrings;
		
		if (strings.ContainsKey(key))
		{
			if(strings[key].ContainsKey(lang))
			{
				return strings[key][lang];
			}
			else
			{
				return Instance.KeyInDefaultLanguage(key);
			}
		}
		return str;
	}

	protected string KeyInDefaultLanguage(string key)
	{
		Dictionary <string, Dictionary<string, string>> strings = Instance.globalStrings;
		
		if (strings[key].ContainsKey(defaultLang))
		{
			return strings[key][defaultLang];
		}
		
		return "[!]";

	}

	/// <summary>
	/// Unlike GlobalStr there is no en-US step here: a key whose row lacks the current language
	/// throws KeyNotFoundException.
	/// </summary>
	public static string AirpStr(string key)
	{
		if (Instance.airpStrings == null)
			Instance.SetupAirp();
		
		Dictionary <string, Dictionary<string, string>> strings = Instance.airpStrings;
		
		if (strings.ContainsKey(key))
		{
			return strings[key][instance.lang];
		}
		return "[!]String Key not found[!]";
	}
	
	private Dictionary <string, Dictionary<string, string>> ReadGStringsFromCSV()
	{
		return CSVReader.ReadAndParse("FO-GStrings-UTF8");
	}
	
	private Dictionary <string, Dictionary<string, string>> ReadGStringsFromXml()
	{
		return XmlLangReader.ReadAndParse("FO-GStrings-UTF8XML");
	}
	
	private void Setup()
	{
		Dictionary <string, Dictionary<string, string>> Strings = ReadGStringsFromXml();
		Debug.Log("Parsed"); 
		if( Strings == null)
		{
			Debug.Log("DB is null.");
		}
		Debug.Log(Strings.Keys.Count);
		
		lang = StateKeeper.Instance.lang;
			
		// A MENU_THIS_LANGUAGE row is required, and its language columns decide whether the stored
		// code is supported; for example, a stored fr-FR missing from that row makes lang en-US.
		if (!Strings["MENU_THIS_LANGUAGE"].ContainsKey(lang))
		{
			Debug.Log(lang + " not found in db. Using en-US"); 
			lang = "en-US";
			string msg = string.Empty;
			
			foreach (string key in Strings.Keys)
			{
				msg += key + " ";
			}
			Debug.Log(msg);
		}
		globalStrings = Strings;
	}
	
	private void SetupAirp()
	{
		lang = StateKeeper.Instance.lang;
		
		Dictionary <string, Dictionary<string, string>> Strings = CSVReader.ReadAndParse("AirpDescrStr");
		
		if (!Strings["MENU_THIS_LANGUAGE"].ContainsKey(lang))
		{
			Debug.Log(lang + " not found in db. Using en-US"); 
			lang = "en-US";
			
			string msg = "Language Available: ";
			Dictionary<string, string> avail = Strings["MENU_THIS_LANGUAGE"];
			foreach (KeyValuePair<string, string> item in avail)
			{
				msg += item + " ";
			}
			Debug.Log(msg);
		}
		
		airpStrings = Strings;
	}
	
	public void Reload()
	{
		Setup();
		SetupAirp();
	}
	
	/// <summary>
	/// Parses the given CSV asset and returns every entry's text in the current language, in the
	/// dictionary's enumeration order; an entry without that language throws.
	/// </summary>
	public List<string> GetAllFromCurrLang(TextAsset data)
	{
		List <string> strList = new List<string>();
		
		Dictionary <string, Dictionary<string, string>> db = CSVReader.ReadAndParse(data);
		string lang = Instance.lang;
		
		Debug.Log(lang);
		Debug.Log(data.text);
		foreach (Dictionary <string, string> entry in db.Values)
		{
			strList.Add(entry[lang]);	
		}
				
		return strList;
	}
}
