using UnityEngine;
using GoogleMobileAds.Api;
using NendUnityPlugin.AD;

/// <summary>
/// Static-only interstitials: AdMob or nend, held back while IsDisable is set (a video is playing).
/// </summary>
public class AdInterstitial : MonoBehaviour {
	//=========================================================================
	//  DEFINE
	//=========================================================================
	public enum Type {//広告タイプ
		Admob,//AdMob
		Default,//nend
	}


	//=========================================================================
	//  PRIVATE DATA MEMBERS
	//=========================================================================
	private static InterstitialAd		_Admob;
	private static bool					_IsNendLoad;
	/// <summary>
	/// Interstitials shown since the stage was loaded.
	/// </summary>
	private static int					_Count;

	public static bool					IsDisable { get; set; }


	//=========================================================================
	//  MAIN FUNCTIONAL PART
	//=========================================================================
	// ステージ開始時にカウントを戻す
	public static void ResetCount() {
		_Count = 0;
	}

	//表示
	public static void Show(Type type) {
		if (IsDisable) return;

		_Count++;
		switch (type) {
		case Type.Admob:
			// 初期化
			if (_Admob == null) {
				_Admob = new InterstitialAd(Define.ADMOB_INST_ID);
				_Admob.LoadAd(new AdRequest.Builder().Build());
			}
			_Admob.Show();
			break;
		case Type.Default:
			if (!_IsNendLoad) {
				_IsNendLoad = true;
				NendAdInterstitial.Instance.Load(Define.NEND_KEY, Define.NEND_ID);
			}
			NendAdInterstitial.Instance.Show();
			break;
		}
	}
}
