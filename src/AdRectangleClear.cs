/*
 * Uses the same lazy, shared medium-rectangle banner as the centered one, but at a custom position
 * whose y is _Offset passed through Utility.ScalingHeight. The clear popup shows it on open and
 * hides it on every exit. Hide also sends a new request so the next Show has fresh content.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdRectangleClear : MonoBehaviour {
	//=========================================================================
	//  PRIVATE DATA MEMBERS
	//=========================================================================
	private static bool					_Init						= false;

	/// <summary>
	/// Vertical offset passed to Utility.ScalingHeight for the banner's custom y position.
	/// </summary>
	private static readonly int			_Offset						= 290;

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
		_Rectangle = new BannerView(Define.ADMOB_RECTANGLE_ID, AdSize.MediumRectangle, AdPosition.Custom, 0, Utility.ScalingHeight(_Offset));
		
		// AdRequest オブジェクトの作成
		_Request = new AdRequest.Builder()
			.AddTestDevice("TEST_DEVICE_ID_1")
			.AddTestDevice("TEST_DEVICE_ID_2")
				.Build();
		
		
		//エラーイベント
		_Rectangle.OnAdFailedToLoad += (sender, args) => {
			_ErrorCount++;
			// The fifth failure in a row hides the banner instead of retrying; Show resets the
			// count.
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
		// Skips creation and display entirely where Utility.IsIphone4 is true.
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
			_Rectangle.LoadAd (_Request);
		}
	}
}
