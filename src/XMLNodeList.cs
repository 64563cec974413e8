/*
 * An empty UnityScript Array subclass; XMLNode casts list values to this type.
 */
using System;
using UnityEngine;

[Serializable]
[NotRenamed]
[NotConverted]
public class XMLNodeList : UnityScript.Lang.Array {
	
}
