// Stand-ins for the analytics SDKs (GoogleAnalyticsV4, Partytrack, IGAW): nothing is sent, each call that
// logs something is printed.
using System;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public static GoogleAnalyticsV4 instance;
	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	public void StartSession() { }
	public void StopSession() { }
	public void LogScreen(string title) { Console.WriteLine("[analytics] screen " + title); }
	public void LogEvent(string category, string action, string label, long value)
	{
		Console.WriteLine("[analytics] event " + category + " / " + action + " / " + label + " / " + value);
	}
	public void LogSocial(string network, string action) { Console.WriteLine("[analytics] social " + network + " " + action); }
}

public static class Partytrack
{
	/// <summary>
	/// appId and appKey are ignored and only a line is printed, whereas the real SDK starts
	/// tracking with them.
	/// </summary>
	public static void start(int appId, string appKey) { Console.WriteLine("[analytics] Partytrack started"); }
}

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static void InitPlugin() { }
		public static class Common
		{
			public static void startApplication() { Console.WriteLine("[analytics] IGAW application started"); }
			public static void startSession() { }
		}
	}
}
