/*
 * String constants for the outside, inside, front and back sides, each equal to its own field
 * name.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ShoeData {

	[NonSerialized] public static string OUTSIDE = "OUTSIDE";
	[NonSerialized] public static string INSIDE = "INSIDE";

    [NonSerialized]
    public static string FRONT = "FRONT";
    [NonSerialized] public static string BACK = "BACK";
}
