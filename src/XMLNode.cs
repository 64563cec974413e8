/*
 * An XML node stored as a hash and read with paths separated by '>'. GetObject walks the path, and
 * the three public getters cast its result, giving null when the type does not match.
 */
using System;
using UnityEngine;

[Serializable]
[NotConverted]
[NotRenamed]
public class XMLNode : Boo.Lang.Hash
{
	
	[NotRenamed]
	public virtual XMLNodeList GetNodeList(string path)
	{
		return GetObject (path) as XMLNodeList;	
	}
	
	[NotRenamed]
	public virtual XMLNode GetNode(string path)
	{
		return GetObject (path) as XMLNode;
	}
	

	[NotRenamed]
	public virtual string GetValue(string path)
	{
		return GetObject (path) as string;
	}

	[NotRenamed]
	private object GetObject(string path)
	{
		string[] pathParts = path.Split ('>');
		XMLNode child = this;
		XMLNodeList returnArray=null;
		bool arrayFlag =false;
		object returnObj=null;
		for (int x=0;x<pathParts.Length;x++) 
		{
			if (arrayFlag)
			{

				child=(XMLNode)returnArray[int.Parse(pathParts[x])];
				returnObj=child;
				arrayFlag=false;
			}
			else
			{	
			returnObj=child[pathParts[x]];
			// Only lists are walked into: a name that yields a list makes the next step an int
			// index, and any other value, even a nested node, is returned at once. For example,
			// "a>0>b" indexes list a and returns b, while "a>b" stops at node a and logs the
			// cut-short path.
			if (returnObj is UnityScript.Lang.Array)
				{
					returnArray=(returnObj as XMLNodeList);
					arrayFlag=true;
				}
				else
				{
					
					if (x!=pathParts.Length-1)
					{
						string typeText = String.Empty;
						for (int xx=0;xx<=x;xx++)
						{
							typeText=typeText+">"+pathParts[xx];
						}
						
						Debug.Log ("xml path search truncated. Wanted: "+path+" got: "+typeText);
					}
					return returnObj;
				}
			}
		}
		// A path ending on a list name returns the list; a path ending on an index returns that
		// element.
		if (arrayFlag==true)
		return returnArray;
		else
		return child;
	}
}
