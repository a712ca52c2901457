/*
 * Provides a small hand-written XML parser whose scanning helpers all move one index through the
 * source string. A document first reads leading declarations and "<!" markup, then hands the rest
 * of the string to the root node. Comments are skipped wherever spaces are skipped, and malformed
 * input raises XMLParsingException.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace EvvaRex.Shared {

	internal class NanoXMLBase
	{
		public NanoXMLBase ()
		{
		}
	
		protected static bool IsSpace (char c)
		{
			return c == ' ' || c == '\t' || c == '\n' || c == '\r';
		}
	
		/// <summary>
		/// Treats a "&lt;!--" run as whitespace: it jumps past the next "--", and the loop's own
		/// increment then steps over the closing "&gt;".
		/// </summary>
		protected static void SkipSpaces (string str, ref int i)
		{
			while (i < str.Length) {
				if (!IsSpace (str [i])) {
					if (str [i] == '<' && i + 4 < str.Length && str [i + 1] == '!' && str [i + 2] == '-' && str [i + 3] == '-') {
						i += 4;
						while (i + 2 < str.Length && (str [i] != '-' || str [i + 1] != '-'))
							i++;
						i += 2;
					} else
						break;
				}
				i++;
			}
		}
	
		/// <summary>
		/// Advances i to the first end character (or to a space, when stopOnSpace is set) and
		/// returns the text before it, leaving i on that character; the text ending first raises
		/// XMLParsingException.
		/// </summary>
		protected static string GetValue (string str, ref int i, char endChar, char endChar2, bool stopOnSpace)
		{
			int begin = i;
			while (i < str.Length && (!stopOnSpace || !IsSpace (str [i])) && str [i] != endChar && str [i] != endChar2)
				i++;
			if (i >= str.Length)
				throw new XMLParsingException ("Unexpected end of text");
			return str.Substring (begin, i - begin);
		}
	
		protected static bool IsQuote (char c)
		{
			return c == '"' || c == '\'';
		}
	
		/// <summary>
		/// Reads a tag name, then name="value" pairs until either end character. For xml
		/// version="1.0"?&gt; it returns "xml", adds version=1.0 and leaves i on the "?".
		/// </summary>
		protected static string ParseAttributes (string str, ref int i, List<NanoXMLAttribute> attributes, char endChar, char endChar2)
		{
			SkipSpaces (str, ref i);
			string tagName = GetValue (str, ref i, endChar, endChar2, true);
			SkipSpaces (str, ref i);
	
			while (str [i] != endChar && str [i] != endChar2) {
				string attrName = GetValue (str, ref i, '=', '\0', true);
				SkipSpaces (str, ref i);
				i++;
				SkipSpaces (str, ref i);
				char qc = str [i];
				if (!IsQuote (qc))
					throw new XMLParsingException ("Unexpected token after " + attrName); 
				i++;
				string attrValue = GetValue (str, ref i, qc, '\0', false);
				i++;
				attributes.Add (new NanoXMLAttribute (attrName, attrValue));
				SkipSpaces (str, ref i);
			}
			return tagName;
		}
	}

	internal class NanoXMLDocument : NanoXMLBase
	{
		private NanoXMLNode rootNode;
		private List<NanoXMLAttribute> declarations = new List<NanoXMLAttribute> ();
		
		public NanoXMLDocument(string xmlString)			
		{
			int i = 0;
			
			while (true) {
				SkipSpaces (xmlString, ref i);
				
				if (xmlString [i] != '<')
					throw new XMLParsingException ("Unexpected token");
				i++;
				// For a "<?...?>" declaration, its attributes go to declarations, and the two
				// increments step past "?>".
				if (xmlString [i] == '?') {
					i++;
					ParseAttributes (xmlString, ref i, declarations, '?', '>');
					i++;
					i++;
				} else if (xmlString [i] == '!') {
					while (xmlString [i] != '>')
						i++;
					
					i++;
				}
				else {
					rootNode = new NanoXMLNode (xmlString, ref i);
					break;
				}
			}
		}
		
		public NanoXMLNode RootNode {
			get {
				return rootNode;
			}
		}
		
		public IEnumerable<NanoXMLAttribute> Declarations {
			get {
				return declarations;
			}
		}
	}

	internal class NanoXMLAttribute
	{
		private string name;
		private string value;
		
		internal NanoXMLAttribute (string name, string value)
		{
			this.name = name;
			this.value = value;
		}
		
		/** The name of the attribute */
		public string Name {
			get {
				return name;
			}
		}
		
		/** The value of the attribute */
		public string Value {
			get {
				return value;
			}
		}
	}

	internal class XMLParsingException : Exception
	{
		public XMLParsingException (string message) : base(message)
		{
		
		}
	}
}
