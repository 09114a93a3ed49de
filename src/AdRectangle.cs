/*
 * Keeps one shared medium-rectangle banner centered on screen. The first Show call creates it and
 * sends the first request, and later calls reuse it. Show resets the failure count and reveals the
 * banner; Hide hides it and at once requests a new ad for the next Show.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdRectangle : MonoBehaviour {
	//=========================================================================
	//  PRIVATE DATA MEMBERS
	//=========================================================================
	private static bool					_Init						= false;


	private static BannerView			_Rectangle;
	private static AdRequest			_Request;
	private static int					_ErrorCount;


	//=========================================================================
	//  MAIN STREAM
	//=========================================================================


	//=========================================================================
	//  MAIN FUNCTIONAL PART
	//=========================================================================
	void Start() {
	}
	void Update() {
	}

	// 初期化
	static void Setup() {
		if (_Init) return;

		_Init = true;

		// BannerView オブジェクトの作成
		_Rectangle = new BannerView(Define.ADMOB_RECTANGLE_ID, AdSize.MediumRectangle, AdPosition.Center, 0, 0);

		// AdRequest オブジェクトの作成
		_Request = new AdRequest.Builder()
			.AddTestDevice("TEST_DEVICE_ID_1")
			.AddTestDevice("TEST_DEVICE_ID_2")
			.Build();


		//エラーイベント
		_Rectangle.OnAdFailedToLoad += (sender, args) => {
			// Failures 1 to 4 each retry the same request; the fifth hides the banner until Show
			// resets the count.
			_ErrorCount++;
			if(_ErrorCount < 5) {
				_Rectangle.LoadAd (_Request);
			} else {
				_Rectangle.Hide ();
			}
		};

		// バナーの読み込みリクエスト
		_Rectangle.LoadAd(_Request);
	}

	//表示
	public static void Show() {
		// Where Utility.IsIphone4 is true, nothing is created or shown.
		if(Utility.IsIphone4()) return;

		Setup();

		_ErrorCount = 0;

		if(_Rectangle != null) {
			_Rectangle.Show ();
		}
	}

	//非表示
	public static void Hide() {
		if (_Rectangle != null) {
			_Rectangle.Hide ();
			// Reloading right after hiding lets the next Show display a new ad.
			_Rectangle.LoadAd (_Request);
		}
	}
}
