// Stand-in for the game's native phone plug-in (dialogs, review pages, shares, saving to the gallery):
// prints each; an alert stays pending until Answer (the host's "alert N"), which sends the answer to the
// object and method the alert named.
using System;
using UnityEngine;

public static class Plugins
{
	static string _AlertObject, _AlertMethod;

	public static bool IsAlertOpen { get { return _AlertObject != null; } }

	public static void ShowAlert(string title, string message, string cancel, string decide, string obj, string method)
	{
		_AlertObject = obj;
		_AlertMethod = method;
		Console.WriteLine("[dialog] " + message.Replace("\n", " ") + "  [0: " + decide + "]" + (cancel != null ? " [1: " + cancel + "]" : ""));
	}

	/// <summary>Answers the open alert with button n.</summary>
	public static bool Answer(int n)
	{
		if (!IsAlertOpen) return false;
		var target = GameObject.Find(_AlertObject);
		var method = _AlertMethod;
		_AlertObject = _AlertMethod = null;
		if (target != null) target.SendMessage(method, n.ToString());
		return true;
	}

	public static void ShowReviewAndPlusOne(string message, string yes, string no)
	{
		Console.WriteLine("[dialog] review: " + message.Replace("\n", " ") + "  [" + yes + "] [" + no + "]");
	}
	public static void ShowReviewPage(string appId) { Console.WriteLine("[store] review page of " + appId); }
	public static void ShareLine(string text, string path) { Console.WriteLine("[share] LINE: " + text + " " + path); }
	public static void ShareInstagram(string text, string path) { Console.WriteLine("[share] Instagram: " + text.Replace("\n", " ") + " " + path); }
	public static void SaveImage(string path) { Console.WriteLine("[gallery] saved " + path); }
	public static float GetDensity() { return 1; }
	public static float GetScreenScale() { return 1; }
}
