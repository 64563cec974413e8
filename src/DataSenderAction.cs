/*
 * Action names as string constants, each equal to its own field name, for callers that pass an
 * action as text.
 */
using System;

[Serializable]
public class DataSenderAction {

	[NonSerialized] public static string ADD_TO_CART = "ADD_TO_CART";
	[NonSerialized] public static string SAVE_TO_LIBRARY = "SAVE_TO_LIBRARY";
	[NonSerialized] public static string SAVE_TO_CACHE = "SAVE_TO_CACHE";
	[NonSerialized] public static string UPDATE_TO_IMAGES = "UPDATE_TO_IMAGES";
}
