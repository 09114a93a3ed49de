// Stand-ins for the ad SDKs (Google Mobile Ads, nend, ADG, Adstir video reward): no network here, so each
// prints what it is asked to show or hide. The Adstir video loads at once and, when shown, plays for three
// seconds of frame time, then reports complete and close through the callbacks that were set.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		readonly string _Name;
		AdSize(string name) { _Name = name; }
		public static readonly AdSize Banner = new AdSize("banner");
		public static readonly AdSize MediumRectangle = new AdSize("rectangle");
		public override string ToString() { return _Name; }
	}

	public enum AdPosition { Top, Bottom, Center, Custom }

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string id) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class BannerView
	{
		readonly string _What;
		/// <summary>Nothing is loaded from a network here, so a load never fails.</summary>
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }
		public BannerView(string id, AdSize size, AdPosition position, int x, int y)
		{
			_What = "AdMob " + size + " " + id + " at " + position + (position == AdPosition.Custom ? " (" + x + ", " + y + ")" : "");
		}
		public void LoadAd(AdRequest request) { }
		public void Show() { Console.WriteLine("[ad] show " + _What); }
		public void Hide() { Console.WriteLine("[ad] hide " + _What); }
	}

	public class InterstitialAd
	{
		readonly string _Id;
		public InterstitialAd(string id) { _Id = id; }
		public void LoadAd(AdRequest request) { }
		public void Show() { Console.WriteLine("[ad] show AdMob interstitial " + _Id); }
	}
}

namespace NendUnityPlugin.AD
{
	public class NendAdInterstitial
	{
		public static readonly NendAdInterstitial Instance = new NendAdInterstitial();
		string _Spot;
		public void Load(string apiKey, string spotId) { _Spot = spotId; }
		public void Show() { Console.WriteLine("[ad] show nend interstitial " + _Spot); }
	}

	public class NendAdBanner
	{
		readonly string _Spot;
		public NendAdBanner(string apiKey, string spotId) { _Spot = spotId; }
		public void Show() { Console.WriteLine("[ad] show nend banner " + _Spot); }
		public void Hide() { Console.WriteLine("[ad] hide nend banner " + _Spot); }
	}
}

public static class ADGRectangleSDK
{
	public static string IOSLocationID, AndroidLocationID, AdType, Horizontal, Vertical, MessageObjName;
	public static int Width, Height;
	public static float Scale;
	public static bool IsIOSEasyPosition;
	public static int[] Margin;
	public static void initADG() { }
	public static void loadADG() { }
	public static void showADG() { Console.WriteLine("[ad] show ADG rectangle " + AndroidLocationID + " " + Width + "x" + Height); }
	public static void hideADG() { Console.WriteLine("[ad] hide ADG rectangle " + AndroidLocationID); }
	public static void changeMarginADG(int[] margin) { Margin = margin; }
}

public static class AdstirVideoReward
{
	public static Action<int> OnLoad, OnFailToLoad, OnComplete, OnCancel, OnClose, OnStart;
	public static void SetMediaUserID(string id) { }
	public static void Init(string mediaId, int[] spots) { }
	public static void Load(int spot) { OnLoad?.Invoke(spot); }
	public static void Show(int spot)
	{
		Console.WriteLine("[ad] Adstir video " + spot + " starts");
		OnStart?.Invoke(spot);
		Engine.After(3f, () =>
		{
			Console.WriteLine("[ad] Adstir video " + spot + " complete");
			OnComplete?.Invoke(spot);
			OnClose?.Invoke(spot);
		});
	}
}
