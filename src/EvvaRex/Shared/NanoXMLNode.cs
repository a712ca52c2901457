/*
 * One element of the NanoXML parser. It is built with the index just past its "<", reads its name
 * and attributes, and for an element that is not self-closing reads text, comments and child
 * elements up to its matching closing tag, leaving the index past that tag. Value is the element's
 * own text with the five standard entities decoded.
 */
using System.Collections.Generic;
using System.Text;

namespace EvvaRex.Shared {

	internal class NanoXMLNode : NanoXMLBase
	{
		private string name;
		private string value = string.Empty;
		private List<NanoXMLNode> subNodes = new List<NanoXMLNode> ();

		public NanoXMLNode (string str, ref int i)
		{
			name = ParseAttributes (str, ref i, new List<NanoXMLAttribute> (), '>', '/');

			if (str [i] == '/') {
				i += 2;
				return;
			}
			i++;

			StringBuilder text = new StringBuilder ();

			while (true) {
				if (i >= str.Length)
					throw new XMLParsingException ("Missing closing tag of " + name);

				if (str [i] != '<') {
					text.Append (str [i]);
					i++;
				} else if (string.CompareOrdinal (str, i, "<!--", 0, 4) == 0) {
					int end = str.IndexOf ("-->", i + 4);
					if (end < 0)
						throw new XMLParsingException ("Unclosed comment in " + name);
					i = end + 3;
				} else if (i + 1 < str.Length && str [i + 1] == '/') {
					i += 2;
					string closing = GetValue (str, ref i, '>', '\0', true);
					if (closing != name)
						throw new XMLParsingException ("Unexpected closing tag " + closing + " in " + name);
					SkipSpaces (str, ref i);
					i++;
					break;
				} else {
					i++;
					subNodes.Add (new NanoXMLNode (str, ref i));
				}
			}

			value = text.Replace ("&lt;", "<").Replace ("&gt;", ">").Replace ("&quot;", "\"").Replace ("&apos;", "'").Replace ("&amp;", "&").ToString ();
		}

		public string Name {
			get {
				return name;
			}
		}

		public string Value {
			get {
				return value;
			}
		}

		public IEnumerable<NanoXMLNode> SubNodes {
			get {
				return subNodes;
			}
		}
	}
}
