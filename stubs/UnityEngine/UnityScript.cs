// Stand-in for the UnityScript runtime that converted scripts call (Boo.Lang, UnityScript.Lang):
// Hash, Array, truthiness and equality as UnityScript has them, parseInt, the converter's attributes.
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

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>UnityScript truthiness: null, false, 0 and "" are false; any other object is true.</summary>
        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool b) return b;
            if (value is string s) return s.Length > 0;
            if (IsNumber(value)) return Convert.ToDouble(value) != 0;
            return true;
        }

        /// <summary>UnityScript ==: numbers by value whatever their boxed type, others by Equals.</summary>
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            if (lhs == null || rhs == null) return false;
            if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            return lhs.Equals(rhs);
        }

        static bool IsNumber(object o)
        {
            return o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint || o is long || o is ulong || o is float || o is double || o is decimal;
        }
    }
}

namespace UnityScript.Lang
{
    /// <summary>UnityScript's dynamic array.</summary>
    [Serializable]
    public class Array : ArrayList
    {
        public int length { get { return Count; } }
        public int Push(object value) { return Add(value); }
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string value) { return int.Parse(value); }
    }
}
