/*
 * Builds a jar:file URL to the assets folder inside the archive at Application.dataPath.
 */
using UnityEngine;

public class PlatformDifference
{
    public static string streamingAssetsUrl = "jar:file://" + Application.dataPath + "!/assets";
}
