using UnityEngine;
using System;

/// <summary>
/// ユーティリティ
/// </summary>
public class Utility
{
	private static System.Random _Random = new System.Random();
	private static float? _Density = null;
	private static float? _ScreenScale = null;

	static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0);

	/// <summary>
	/// スケーリング幅に変換
	/// </summary>
	/// <returns>The scaling width.</returns>
	/// <param name="w">The width.</param>
	public static int ScalingWidth(int w)
	{
		// BASE_SCREEN_WIDTH is a float, so the ratio keeps its fraction.
		float scale = Resolution.width / Define.BASE_SCREEN_WIDTH;
		return (int)(scale * w);
	}
	
	/// <summary>
	/// スケーリング高さに変換
	/// </summary>
	/// <returns>The scaling height.</returns>
	/// <param name="h">The height.</param>
	public static int ScalingHeight(int h)
	{
		float scale = Resolution.height / Define.BASE_SCREEN_HEIGHT;
		return (int)(scale * h);
	}
	
	/// <summary>
	/// スケーリング高さを変換
	/// </summary>
	/// <returns>The scaling height.</returns>
	/// <param name="h">The height.</param>
	/// <param name="p">P.</param>
	public static int ScalingHeight(int h, int p)
	{
		// h is taken as a screen height and scaled against the design height.
		float scale = h / Define.BASE_SCREEN_HEIGHT;
		return (int)(scale * p);
	}

	/// <summary>
	/// アスペクト比から求めたスケーリング
	/// </summary>
	/// <returns>The scaling height aspect.</returns>
	/// <param name="y">The height.</param>
	public static float ScalingHeightAspect(float y)
	{
		// This scales y by the ratio between the device aspect and the base aspect; if the device
		// is taller than the base, y comes out larger.
		var otherAspect = Define.BASE_SCREEN_HEIGHT / Define.BASE_SCREEN_WIDTH;
		var myAspect = (float)Resolution.height / (float)Resolution.width;
		var scalingBanner = (y / otherAspect);
		
		return scalingBanner * myAspect;
	}
	
	/// <summary>
	/// ネイティブの画面幅を取得
	/// </summary>
	/// <returns>The native width.</returns>
	public static int GetNativeWidth()
	{
		return (int)(Resolution.width / GetDensity());
	}
	
	/// <summary>
	/// ネイティブの画面高さを取得
	/// </summary>
	/// <returns>The native height.</returns>
	public static int GetNativeHeight()
	{
		return (int)(Resolution.height / GetDensity());
	}

	/// <summary>
	/// 画面サイズとアスペクト比のスケーリング率を求める
	/// 求めた値をCamera.fieldOfViewへ与える
	/// </summary>
	/// <returns>The aspect scale.</returns>
	public static float GetAspectScale()
	{
		// Base aspect divided by device aspect: a screen taller than the base gives a value below
		// 1.
		float aspectH = Define.BASE_SCREEN_HEIGHT / Define.BASE_SCREEN_WIDTH;
		float aspectG = (float)Resolution.height / (float)Resolution.width;
	
		return aspectH / aspectG;
	}

	/// <summary>
	/// 処理なし
	/// </summary>
	/// <returns>The nothing.</returns>
	public static void Nothing()
	{
	}

	/// <summary>
	/// iOSの画素密度を取得する
	/// </summary>
	/// <returns>The density.</returns>
	public static float GetDensity()
	{
		// The native density is read once and cached for the rest of the run.
		if(_Density == null) _Density = Plugins.GetDensity();
		
		return (float)_Density;
	}

	/// <summary>
	/// リーナブルスクリーンでの縮尺を取得する
	/// </summary>
	/// <returns>The screen scale ratio.</returns>
	public static float GetScreenScale()
	{
		if(_ScreenScale == null) _ScreenScale = Plugins.GetScreenScale();
		return (float)_ScreenScale;
	}

	/// <summary>
	/// 乱数を取得
	/// </summary>
	/// <returns>The random.</returns>
	/// <param name="end">End.</param>
	public static int GetRandom(int end)
	{
		// Returns 0 up to end - 1; a negative end throws.
		return _Random.Next(end);
	}

	/// <summary>
	/// 乱数を取得
	/// </summary>
	/// <returns>The random.</returns>
	/// <param name="start">Start.</param>
	/// <param name="end">End.</param>
	public static int GetRandom(int start, int end)
	{
		// start is included and end is not; if end equals start, start is returned.
		return _Random.Next(start, end);
	}

	/// <summary>
	/// タイマー設定
	/// </summary>
	/// <param name="sec">Sec.</param>
	/// <param name="cb">Cb.</param>
	public static void SetTimer(float sec, System.Action cb)
	{
		// The timer object sits in the current scene, so a scene load before it fires destroys it
		// and the callback never runs.
		var obj = new GameObject();
		var tm = obj.AddComponent<Timer>();
		tm.Set(sec, cb);
	}

	/// <summary>
	/// UNIXタイムフォーマットをミリ秒で取得
	/// </summary>
	/// <returns>The milliseconds.</returns>
	/// <param name="time">Time.</param>
	public static long UnixMilliseconds(DateTime time)
	{
		// The time is converted to UTC before subtracting the epoch, so local times give the same
		// result as UTC ones.
		var utc0 = time.ToUniversalTime();
		return (long)(utc0 - UNIX_EPOCH).TotalMilliseconds;
	}

	/// <summary>
	/// iphone5かどうか
	/// </summary>
	/// <returns><c>true</c> iphone5<c>false</c> Else. iphone5ではない</returns>
	public static bool IsIphone5()
	{
		if(Resolution.width == 640 && Resolution.height == 1136) return true;
		return false;
	}

	public static bool IsIphone4()
	{
		if(Resolution.width == 640 && Resolution.height == 960) return true;
		return false;
	}

	/// <summary>
	/// プラットフォームにあったパスの取得
	/// </summary>
	/// <returns>The path.</returns>
	/// <param name="path">Path.</param>
	public static string GetPath(string path) {
		return Application.persistentDataPath + "/" + path;
	}

	/// <summary>
	/// 解析_アプリスタート
	/// </summary>
	public static void AnalyticsStart()
	{
		if(GoogleAnalyticsV4.instance != null)
		{
			GoogleAnalyticsV4.instance.StartSession();
			GoogleAnalyticsV4.instance.LogScreen("start");
			GoogleAnalyticsV4.instance.StopSession();
		}
	}

	public static void AnalyticsEvent(string category, string action, string label = "", long value = 0)
	{
		if (GoogleAnalyticsV4.instance != null)
		{
			GoogleAnalyticsV4.instance.StartSession();
			GoogleAnalyticsV4.instance.LogEvent(category, action, label, value);
			GoogleAnalyticsV4.instance.StopSession();			
		}
	}

	/// <summary>
	/// 指定された方向から右方向に回転させた方向を取得
	/// </summary>
	/// <returns>The left right direction.</returns>
	/// <param name="dir">Dir.</param>
	public static Define.Direction TurnRightDirection(Define.Direction dir)
	{
		// Any value not listed falls back to Down.
		var retDir = Define.Direction.Down;
		switch(dir)
		{
		case Define.Direction.Down: 	retDir = Define.Direction.Left; 	break;
		case Define.Direction.Up: 		retDir = Define.Direction.Right; 	break;
		case Define.Direction.Right: 	retDir = Define.Direction.Down; 	break;
		case Define.Direction.Left: 	retDir = Define.Direction.Up; 		break;
		}

		return retDir;
	}
}
