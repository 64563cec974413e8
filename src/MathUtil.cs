/*
 * Converts strings to and from %XX hex escapes with the Uri helpers.
 */
using System;
using System.Text;

public class MathUtil
{
    public MathUtil()
    {
    }

    public static string UnEscape(string str)
    {
        StringBuilder result = new StringBuilder();
        int max = str.Length;
        int pos = 0;
        // Each valid %XX triplet becomes one character and moves pos ahead by three, while any
        // other character is copied and moves pos by one.
        while (pos != max)
        {
            if (Uri.IsHexEncoding(str, pos))
            {
                result.Append(Uri.HexUnescape(str, ref pos));
            }
            else
            {
                result.Append(str[pos++]);
            }
        }
        return result.ToString();
    }

    public static string Escape(string str)
    {
        StringBuilder result = new StringBuilder();
        foreach (char chr in str)
        {
            // Letters, digits and - _ \ / . are kept, and anything else becomes %XX, so a space
            // becomes %20.
            result.Append((char.IsLetterOrDigit(chr) || chr == '-' || chr == '_' || chr == '\\' || chr == '/' || chr == '.') ? chr.ToString() : Uri.HexEscape(chr));
        }
        return result.ToString();
    }
}
