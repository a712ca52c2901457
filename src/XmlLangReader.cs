/*
 * Turns an XML text resource into a two-level dictionary. Each child of the root becomes an outer
 * key, and that child's own children map element name to element text.
 */
using UnityEngine;
using System.Collections.Generic;
using EvvaRex.Shared;

public class XmlLangReader {
	public static Dictionary <string, Dictionary<string, string>> ReadAndParse(TextAsset data)
	{
		
		Dictionary<string, Dictionary<string, string>> db = new Dictionary <string, Dictionary<string, string>>();
		
		NanoXMLDocument document = new NanoXMLDocument(data.text);
		NanoXMLNode root = document.RootNode;
		
		foreach (NanoXMLNode node in root.SubNodes)
		{
			string nodeLang = node.Name;
			
			Dictionary <string, string> textNodes = new Dictionary <string, string>();
			
			foreach (NanoXMLNode tNode in node.SubNodes)
			{
				// A repeated element name within one parent, or a repeated top-level name below,
				// makes Add throw ArgumentException.
				textNodes.Add(tNode.Name, tNode.Value);
			}
			
			db.Add(nodeLang, textNodes);
		}
		
		return db;
		
	}
	
	public static Dictionary <string, Dictionary<string, string>> ReadAndParse(string file)
	{
		TextAsset data = Resources.Load (file) as TextAsset;
		
		if(data == null)
		{
			Debug.LogError("Error loading File: " + file);
		}
		
		return ReadAndParse(data);
	}
	
}
