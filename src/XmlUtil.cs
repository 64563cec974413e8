/// <summary>
/// Reads values from an XML text with XMLNode paths such as "Root&gt;0&gt;Def&gt;0&gt;Colors&gt;0&gt;Color&gt;2&gt;@id".
/// The tree of the last text read is kept in xmlParser, so reading many paths of one text parses it once.
/// </summary>
[System.Serializable]
public class XmlUtil
{
	[System.NonSerialized]
	public static XMLNode xmlParser;
	private static string xmlText;

	/// <summary>
	/// Drops a leading byte order mark, which XmlDocument.LoadXml refuses.
	/// </summary>
	public static string skipBOM(string str)
	{
		if (str != null && str.Length > 0 && str[0] == '\uFEFF')
			return str.Substring(1);
		return str;
	}

	private static XMLNode getTree(string xml)
	{
		if (xmlParser == null || !xml.Equals(xmlText))
		{
			xmlParser = new XMLParser().Parse(xml);
			xmlText = xml;
		}
		return xmlParser;
	}

	/// <summary>
	/// The number of elements in the list a path ends on ("...&gt;Colors&gt;0&gt;Color" counts the Color
	/// elements); 0 when the path is absent.
	/// </summary>
	public static int getCount(string xml, string path)
	{
		XMLNodeList list = getTree(xml).GetNodeList(path);
		return list == null ? 0 : list.Count;
	}

	/// <summary>
	/// An attribute ("@name") or text ("_text") at the end of a path; null when absent.
	/// </summary>
	public static string getValue(string xml, string path)
	{
		return getTree(xml).GetValue(path);
	}
}
