/*
 * Reads XML text from Resources into four typed dictionaries keyed by slash-separated paths. An
 * INT, FLOAT, STRING or BOOL element that has an attribute yields one value. Its key is the names
 * of the enclosing elements followed by its first attribute's name, and the value is that
 * attribute's text. For example, <Level><Enemy><INT speed="4"/></Enemy></Level> gives
 * intDict["Level/Enemy/speed"] = 4. A repeated path overwrites the earlier value. The Results
 * getters return their fallback for a missing path.
 */
using System.Xml;
using System.IO;
using System.Collections.Generic;

public static class XMLParser
{

	private const string INTSTRING = "INT";
	private const string FLOATSTRING = "FLOAT";
	private const string STRINGSTRING = "STRING";
	private const string BOOLSTRING = "BOOL";

	public class Results
	{
		public readonly Dictionary<string, int> intDict = new Dictionary<string, int>();
		public readonly Dictionary<string, float> floatDict = new Dictionary<string, float>();
		public readonly Dictionary<string, string> stringDict = new Dictionary<string, string>();

		public readonly Dictionary<string, bool> boolDict = new Dictionary<string, bool>();

		public int GetIntData(string path, int fallback = 0)
		{
			if (intDict.ContainsKey(path))
			{
				return intDict[path];
			}
			return fallback;
		}

		public float GetFloatData(string path, float fallback = 0.0f)
		{
			if (floatDict.ContainsKey(path))
			{
				return floatDict[path];
			}
			return fallback;
		}

		public string GetStringData(string path, string fallback = "")
		{
			if (stringDict.ContainsKey(path))
			{
				return stringDict[path];
			}
			return fallback;
		}

		/// <summary>
		/// Unlike the other getters, the fallback here defaults to true.
		/// </summary>
		public bool GetBoolData(string path, bool fallback = true)
		{
			if (boolDict.ContainsKey(path))
			{
				return boolDict[path];
			}
			return fallback;
		}

	}

	public static Results LoadDoc(string fileName)
	{
		string folder = "XML/";

		// Names containing "pvp", in any case, load from PVPXML/; all others load from XML/.
		if (fileName.ToLower().Contains("pvp"))
		{
			folder = "PVPXML/";
		}

		var data = (UnityEngine.TextAsset)UnityEngine.Resources.Load(folder+fileName);
		return LoadDoc(new StringReader(data.text));
	}

	public static Results LoadDoc(TextReader _reader)
	{

		Results r = new Results();

		using (var reader = XmlReader.Create(_reader))
		{

			List<string> nestedParents = new List<string>();

			string[] valueTypeNames = { INTSTRING, BOOLSTRING, STRINGSTRING, FLOATSTRING };

			while (reader.Read())
			{

				string nodeElementName = reader.Name;

				if (reader.NodeType == XmlNodeType.Element)
				{
					// Only value-type elements that carry an attribute become values. Any other
					// non-empty element is pushed as a path segment, and a value element only when it
					// has an end tag of its own, which pops it.
					if (reader.HasAttributes && System.Array.IndexOf(valueTypeNames, nodeElementName) != -1)
					{
						System.Text.StringBuilder pathBuilder = new System.Text.StringBuilder();

						foreach (string parent in nestedParents)
						{
							pathBuilder.Append(parent);
							pathBuilder.Append("/");
						}

						// Only the first attribute is read; any further attributes on the element
						// are ignored.
						reader.MoveToFirstAttribute();
						pathBuilder.Append(reader.Name);
						string path = pathBuilder.ToString();

						string dataString = reader.Value;

						reader.MoveToElement();
						if (!reader.IsEmptyElement)
						{
							nestedParents.Add(nodeElementName);
						}
						if (nodeElementName == STRINGSTRING)
						{
							r.stringDict[path] = dataString;
						}
						else if (nodeElementName == FLOATSTRING)
						{
							// float.Parse and int.Parse throw on malformed text; the files write
							// numbers with a point, whatever the device's culture.
							r.floatDict[path] = float.Parse(dataString, System.Globalization.CultureInfo.InvariantCulture);
						}
						else if (nodeElementName == INTSTRING)
						{
							r.intDict[path] = int.Parse(dataString, System.Globalization.CultureInfo.InvariantCulture);
						}
						else if (nodeElementName == BOOLSTRING)
						{
							// Any text other than "true", compared case-insensitively, is stored
							// as false.
							r.boolDict[path] = (dataString.ToLowerInvariant() == "true");
						}
					}
					else if (!reader.IsEmptyElement)
					{
						nestedParents.Add(nodeElementName);
					}
				}
				else if (reader.NodeType == XmlNodeType.EndElement)
				{
					// XmlReader reports no end element for an empty element, so each pop matches a
					// push made for a non-empty element.
					nestedParents.RemoveAt((nestedParents.Count - 1));
				}
			}
		}

		return r;
	}

}
