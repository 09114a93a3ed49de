using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Static-only AdMob banner at the bottom of the screen, shown in the game and the stage select.
/// </summary>
public class AdBanner : MonoBehaviour {
	//=========================================================================
	//  PRIVATE DATA MEMBERS
	//=========================================================================
	private static bool					_Init						= false;

	private static BannerView			_Banner;


	//=========================================================================
	//  MAIN FUNCTIONAL PART
	//=========================================================================
	// 初期化
	static void Setup() {
		if (_Init) return;

		_Init = true;

		// BannerView オブジェクトの作成
		_Banner = new BannerView(Define.ADMOB_BANNER_ID, AdSize.Banner, AdPosition.Bottom, 0, 0);
		// バナーの読み込みリクエスト
		_Banner.LoadAd(new AdRequest.Builder().Build());
	}

	//表示
	public static void Show() {
		Setup();
		_Banner.Show();
	}

	//非表示
	public static void Hide() {
		if (_Banner != null) {
			_Banner.Hide();
		}
	}
}
