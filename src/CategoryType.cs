/*
 * String codes for product categories, kept in public static fields so callers pass and compare
 * them as plain text.
 */
using System;


[Serializable]
public class CategoryType {

    /// <summary>
    /// The values are strings, so they must be compared with string equality, not as numbers or by
    /// numeric order.
    /// </summary>
    [NonSerialized] public static string SHOE = "2";
    [NonSerialized] public static string JEANS = "4";
    [NonSerialized] public static string PHONE_SHELL = "8";
    [NonSerialized] public static string SWEATER = "16";
    [NonSerialized] public static string THREE_C = "32";
    [NonSerialized] public static string MEN_SWEAR = "10212";
    [NonSerialized] public static string SHIRT = "10213";
    [NonSerialized] public static string PILLOW = "10217";
    [NonSerialized] public static string TOWELS = "10218";
    [NonSerialized] public static string HAT = "10219";
    [NonSerialized] public static string BOX = "10229";
    [NonSerialized] public static string BAG = "10231";
    [NonSerialized] public static string CUP = "10242";
    
}
