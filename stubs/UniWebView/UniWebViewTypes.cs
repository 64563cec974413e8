// Stand-in for the UniWebView plug-in's helper types: the message a page sends, insets, orientation,
// screen size.
using System.Collections.Generic;
using UnityEngine;

public class UniWebViewMessage
{
    public readonly string rawMessage;
    public readonly string path;
    /// <summary>The query's values as sent (not unescaped).</summary>
    public readonly Dictionary<string, string> args = new Dictionary<string, string>();

    /// <summary>Parses scheme://path?k=v&amp;k2=v2.</summary>
    public UniWebViewMessage(string rawMessage)
    {
        this.rawMessage = rawMessage;
        int scheme = rawMessage.IndexOf("://");
        string rest = scheme < 0 ? rawMessage : rawMessage.Substring(scheme + 3);
        int query = rest.IndexOf('?');
        path = (query < 0 ? rest : rest.Substring(0, query)).TrimEnd('/');
        if (query < 0) return;
        foreach (string pair in rest.Substring(query + 1).Split('&'))
        {
            int eq = pair.IndexOf('=');
            if (pair.Length > 0) args[eq < 0 ? pair : pair.Substring(0, eq)] = eq < 0 ? "" : pair.Substring(eq + 1);
        }
    }
}

public class UniWebViewEdgeInsets
{
    public int top, left, bottom, right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}

public enum UniWebViewOrientation { Portrait, LandScape }

public static class UniWebViewHelper
{
    public static int screenWidth { get { return Screen.width; } }
    public static int screenHeight { get { return Screen.height; } }
}
