using System.Xml;

/// <summary>
/// Builds the XMLNode tree that XMLNode paths read: each element's children are kept in an
/// XMLNodeList under their name, its attributes under "@name" and its text under "_text".
/// </summary>
[System.Serializable]
public class XMLParser
{
	public virtual XMLNode Parse(string content)
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(XmlUtil.skipBOM(content));
		XMLNode root = new XMLNode();
		add(root, doc.DocumentElement);
		return root;
	}

	private void add(XMLNode parent, XmlElement element)
	{
		XMLNode node = new XMLNode();
		string text = string.Empty;
		foreach (XmlAttribute attribute in element.Attributes)
			node["@" + attribute.Name] = attribute.Value;
		foreach (XmlNode child in element.ChildNodes)
		{
			if (child.NodeType == XmlNodeType.Element)
				add(node, (XmlElement)child);
			else if (child.NodeType == XmlNodeType.Text || child.NodeType == XmlNodeType.CDATA)
				text += child.Value;
		}
		node["_text"] = text;
		XMLNodeList list = parent[element.Name] as XMLNodeList;
		if (list == null)
		{
			list = new XMLNodeList();
			parent[element.Name] = list;
		}
		list.Add(node);
	}
}
