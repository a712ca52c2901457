/*
 * Walks an XML string one tag per Read call. Each call exposes the tag name, whether the tag opens
 * or closes, and, for opening tags, the trimmed text up to the next "<".
 */
using UnityEngine;


public class TinyXmlReader {
	string xmlString = string.Empty;
	int idx;
	public string tagName = string.Empty;
	public string content = string.Empty;
	public bool isOpeningTag;
	
	public TinyXmlReader(string newXmlString)
	{
		xmlString = newXmlString;
	}
	
	private int IndexOf(char _c, int _i)
	{
		for (int i = _i; i < xmlString.Length; ++i)
		{
			if (xmlString[i] == _c)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// For "&lt;a x&gt;hi&lt;/a&gt;", the first call gives tagName "a", opening, with content "hi";
	/// the second gives "a", closing. Once idx becomes -1, every later call returns false.
	/// </summary>
	public bool Read()
	{		
		//if there was a tag previously let's start reading from here
		
		if (idx > -1)
		{
			idx = xmlString.IndexOf("<", idx);
		}
		
		//if a tag is not found break the loop
		if (idx == -1)
		{
			return false;
			
		}
		
		idx++; //don't read the "<" bracket
		
		//find first '>' after index
		int a = IndexOf('>', idx);
		
		//try to find a white space before '>' after index
		int b = IndexOf(' ', idx);
		
		//prioritize white space if found
		if (b == -1 || a < b)
		{
			b = a; 
		}
		
		//if the tag terminates now break the loop
		if (a == -1)
		{
			return false;
		}
		
		tagName = xmlString.Substring(idx, b - idx);
		
		//let's reset idx
		idx = a;
		
		//if there is a closing charater remove it from the values
		if (tagName.StartsWith("/"))
		{
			isOpeningTag = false;
			
			//get rid of the "/" so we can match with the open tag
			tagName = tagName.Remove(0, 1);
		}
		else 
		{
			isOpeningTag = true;	
		}
		
		//find the first "<" 
		if (isOpeningTag)
		{
			int c = xmlString.IndexOf("<", idx);
			
			if (c == -1)
			{
				return false;
			}
			
			content = xmlString.Substring(idx + 1, c - idx - 1);
			content = content.Trim();
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns false both at the end of input and when the closing tag named endingTag is reached,
	/// so a loop can read one element's children and stop there.
	/// </summary>
	public bool Read(string endingTag)
	{
		bool didRead = Read();
		
		if (tagName == endingTag &&  !isOpeningTag)
		{
			didRead = false;
		}
		return didRead;
		
	}
	
}
