// Stand-in for the UnityScript runtime that converted scripts call (Boo.Lang, UnityScript.Lang):
// Hash, Array, the converter's attributes.
using System;
using System.Collections;

[AttributeUsage(AttributeTargets.All)]
public sealed class NotRenamedAttribute : Attribute { }

[AttributeUsage(AttributeTargets.All)]
public sealed class NotConvertedAttribute : Attribute { }

namespace Boo.Lang
{
    /// <summary>UnityScript's hash: a Hashtable.</summary>
    [Serializable]
    public class Hash : Hashtable { }
}

namespace UnityScript.Lang
{
    /// <summary>UnityScript's dynamic array.</summary>
    [Serializable]
    public class Array : ArrayList { }
}
