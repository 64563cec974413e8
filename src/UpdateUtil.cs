/*
 * Reads XML strings that describe files to move, version info and an update list, and writes
 * version changes back to info/info.xml under the persistent data path. checkVersion must run
 * before doUpdateList and updateLocalVersion, because it fills the static localVersion and
 * goalVersion that both of them read. doUpdateList uses these to pick the update entries after the
 * local version, up to the goal version. checkVersion also compares the local apkVersion with the
 * one in the third document and sets isFirst. When they differ, or the local one is missing, it
 * saves the new value and sets nowApkVersion.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml;
using LitJson;
public class UpdateUtil : MonoBehaviour {
    public static String localVersion;
    public static String goalVersion;
    public static String nowApkVersion;

    public static bool isFirst;
    /*移动列表文件 保存要移动的文件 复制到持久化路径*/
    /*xml文件  */
    public static ArrayList doMoveList(String moveListStr)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // The null resolver stops LoadXml from fetching external resources that the document
        // refers to.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(moveListStr);
        XmlNode root = xmlDoc.SelectSingleNode("moveList");//获取node节点
        XmlNodeList nList = root.ChildNodes;

        ArrayList moveList = new ArrayList();
        for (int i = 0; i < nList.Count; i++)
        {
            XmlNode xn1 = nList[i];
            // Only element children become entries, so comments and whitespace nodes between them
            // are skipped.
            if (xn1.NodeType == XmlNodeType.Element)
            {
                String fileName = ((XmlElement)xn1).GetAttribute("fileName");
                String streamingAssetsUrl = ((XmlElement)xn1).GetAttribute("streamingAssetsUrl");
                String persistentDataPath = ((XmlElement)xn1).GetAttribute("persistentDataPath");

                MoveListInfo info = new MoveListInfo(fileName, streamingAssetsUrl, persistentDataPath);
                moveList.Add(info);
            }
        }
        return moveList;
    }

    /*检查版本*/
    public static bool checkVersion(String localXmlStr, String valnorixXmlStr, String localU3dXmlStr)
    {
        // The method returns true when the version value differs from the second document's in any
        // way, with no ordering. For example, "1.2" against "1.10" is true in either direction.
        XmlDocument localXmlDoc = new XmlDocument();
        localXmlDoc.XmlResolver = null;
        localXmlDoc.LoadXml(localXmlStr);

        XmlDocument localU3dXmlDoc = new XmlDocument();
        localU3dXmlDoc.XmlResolver = null;
        localU3dXmlDoc.LoadXml(localU3dXmlStr);

        XmlDocument valnorixXmlDoc = new XmlDocument();
        valnorixXmlDoc.XmlResolver = null;
        valnorixXmlDoc.LoadXml(valnorixXmlStr);

        XmlNode localXmlNode = localXmlDoc.SelectSingleNode("info/version");//获取node节点
        XmlNode localApkVersionNode = localXmlDoc.SelectSingleNode("info/apkVersion");
        XmlNode valnorixXmlNode = valnorixXmlDoc.SelectSingleNode("info/version");
        XmlNode localU3dApkVersionNode = localU3dXmlDoc.SelectSingleNode("info/apkVersion");

        localVersion = ((XmlElement)localXmlNode).GetAttribute("value");
        goalVersion = ((XmlElement)valnorixXmlNode).GetAttribute("value");
        // A missing apkVersion in the local info is handled like a mismatch: the local document is
        // rewritten with the third document's value.
        if (localApkVersionNode != null)
        {
            if (!((XmlElement)localApkVersionNode).GetAttribute("value").Equals(((XmlElement)localU3dApkVersionNode).GetAttribute("value")))
            {
                isFirst = true;
                // updateApkVersion saves the file and also sets nowApkVersion, so both branches
                // leave nowApkVersion set.
                updateApkVersion(localXmlStr, ((XmlElement)localU3dApkVersionNode).GetAttribute("value"));
            }
            else
            {

                nowApkVersion = ((XmlElement)localU3dApkVersionNode).GetAttribute("value");
                isFirst = false;
            }
        }
        else
        {
            isFirst = true;
            
            updateApkVersion(localXmlStr, ((XmlElement)localU3dApkVersionNode).GetAttribute("value"));
        }

        if (!((XmlElement)localXmlNode).GetAttribute("value").Equals(((XmlElement)valnorixXmlNode).GetAttribute("value")))
        {
            return true;
        }
        return false;
    }
    /*升级列表文件*/
    public static ArrayList doUpdateList(String updateListStr)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(updateListStr);
        XmlNode root = xmlDoc.SelectSingleNode("updateList");//获取node节点
        XmlNodeList nList = root.ChildNodes;

        ArrayList result = new ArrayList();
        // flag turns true at the entry whose version equals localVersion. That entry is skipped
        // and only later ones are collected. With entries 1, 2, 3, 4, local 2 and goal 3, the
        // result holds only 3. If localVersion never appears, the result is empty.
        bool flag = false;
        for (int i = 0; i < nList.Count; i++)
        {
            XmlNode xn1 = nList[i];
            if (xn1.NodeType == XmlNodeType.Element)
            {
                String version = ((XmlElement)xn1).GetAttribute("version");
                if (version.Equals(localVersion))
                {
                    flag = true;
                    continue;
                }
                if (flag)
                {
                    UpdateNode updateNode = new UpdateNode(version);
                    XmlNodeList nl2 = xn1.ChildNodes;
                    for (int j = 0; j < nl2.Count; j++)
                    {
                        XmlNode xn2 = nl2[j];
                        if (xn2.NodeType == XmlNodeType.Element)
                        {
                            String fileName = ((XmlElement)xn2).GetAttribute("fileName");
                            String fileUrl = ((XmlElement)xn2).GetAttribute("fileUrl");

                            UpdateInfo ui = new UpdateInfo(fileName, fileUrl);
                            updateNode.arr.Add(ui);
                        }
                    }
                    result.Add(updateNode);
                }

                // The goal check comes after the entry is added, so the goal version is included.
                // If the goal version is absent, collection runs to the last entry.
                if (version.Equals(goalVersion))
                {
                    return result;
                }
            }
        }
        return result;

    }

    /// <summary>
    /// The method writes goalVersion, which checkVersion set, into the data document's version
    /// attribute and overwrites info/info.xml with the whole document.
    /// </summary>
    public static void updateLocalVersion(String data)
    {
        XmlDocument localXmlDoc = new XmlDocument();
        localXmlDoc.XmlResolver = null;
        localXmlDoc.LoadXml(data);
        XmlNode localXmlNode = localXmlDoc.SelectSingleNode("info/version");
        ((XmlElement)localXmlNode).SetAttribute("value", goalVersion);

        localXmlDoc.Save(Application.persistentDataPath + "/info/" + "info.xml");
    }

    public static void updateApkVersion(String data, String apkVersion)
    {
        XmlDocument localXmlDoc = new XmlDocument();
        localXmlDoc.XmlResolver = null;
        localXmlDoc.LoadXml(data);
        XmlNode localXmlNode = localXmlDoc.SelectSingleNode("info/apkVersion");
        // When the apkVersion element is missing, it is created under info and selected again so
        // that the attribute can be set.
        if (localXmlNode == null)
        {
            XmlElement e = localXmlDoc.CreateElement("apkVersion");
            XmlNode parentLocalXmlNode = localXmlDoc.SelectSingleNode("info");
            parentLocalXmlNode.AppendChild(e);
            localXmlNode = localXmlDoc.SelectSingleNode("info/apkVersion");
        }
        ((XmlElement)localXmlNode).SetAttribute("value", apkVersion);
        // This is the same file that updateLocalVersion writes. Each call saves the whole document
        // parsed from its own data argument.
        localXmlDoc.Save(Application.persistentDataPath + "/info/info.xml");
        nowApkVersion = apkVersion;
    }
}
