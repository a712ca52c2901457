/*
 * Parses the assigned text asset with the CSV or XML reader chosen by textType, XML by default. It
 * returns a nested string dictionary, or null when no asset is set.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class L8nTextAsset {
	public enum TextType{ CSV, XML }

	public TextAsset text;
	public TextType textType = TextType.XML;
	
	public Dictionary<string, Dictionary<string, string>> GetParsedTexts()
	{
		if(text == null){
			Debug.Log("Text asset is null.");
			return null;
		}
		
		switch(textType)
		{
			case TextType.CSV:{
				
				return CSVReader.ReadAndParse(text);
				
				}
				
			case TextType.XML:{
				return XmlLangReader.ReadAndParse(text);
				
				}
			default:
				return null;
				
		}
		
	}
}
