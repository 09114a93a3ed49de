/*
 * Sizes, positions and drives a 300x250 rectangle ad through the static ADGRectangleSDK settings,
 * which the first Show sets once. Setup scales the ad to fit a 750-unit slot of the design height
 * and centers it vertically with a top margin. Show applies that margin again each time, Hide
 * starts the next load before hiding, and the failure handlers retry loading up to a limit.
 */
using UnityEngine;

public class AdRectangleADG : MonoBehaviour {
	//========================================================================
	//  DEFINE
	//========================================================================
	public enum AdType {//広告タイプ
		Common	= 0,//通常
		Max		= 1,//クリエイティブ	
	}


	//========================================================================
	//  PRIVATE DATA MEMBERS
	//========================================================================
	private static readonly int		Width				= 300;
	private static readonly int		Height				= 250;
	/// <summary>
	/// Height of the slot kept for the ad, in design units measured against
	/// Define.BASE_SCREEN_HEIGHT.
	/// </summary>
	private static readonly int		BaseHeight			= 750; 

	private static bool				_Init				= false;
	private static int				_ErrorCount			= 0;
	private static int				_CenterOffset		= 0;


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
	static void Setup(AdType type) {
		if (_Init) return;

		_Init = true;

		float	dpi		= Utility.GetDensity ();
		// Screen height relative to the design height, e.g. 3840 on the 1920 base gives 2.
		float	base_x	= Resolution.height / Define.BASE_SCREEN_HEIGHT;
		float	air_y	= BaseHeight * base_x;
		float	adg_y	= Height * dpi;
		// Scale is slot pixels over ad pixels: with base_x 1 and density 4, 750 / 1000 gives 0.75,
		// so the ad is set to 225x187.
		float	scale	= air_y / adg_y;
		// Capping at 1 keeps the ad from being enlarged on large screens.
		scale			= Mathf.Min (scale, 1);//1を超えないようにする

		// Top margin that centers the unscaled ad vertically, e.g. 3840*0.5 - 250*2*0.5 = 1670.
		_CenterOffset	= (int)(Resolution.height * 0.5f - Height * dpi * 0.5f);

		//広告の設定
		ADGRectangleSDK.IOSLocationID		= Define.ADG_RECT_ID;
		ADGRectangleSDK.AndroidLocationID	= Define.ADG_RECT_ID;
		ADGRectangleSDK.AdType				= "FREE";
		ADGRectangleSDK.Horizontal			= "CENTER";
		ADGRectangleSDK.Vertical			= "TOP";
		ADGRectangleSDK.Width				= (int)(Width * scale);
		ADGRectangleSDK.Height				= (int)(Height * scale);
		ADGRectangleSDK.Scale				= scale;
		ADGRectangleSDK.IsIOSEasyPosition	= true;
		ADGRectangleSDK.MessageObjName		= "Ad";
		ADGRectangleSDK.Margin				= new int[]{ 0, _CenterOffset, 0, 0};
		//広告取得開始
		ADGRectangleSDK.initADG();
	}

	//広告の表示
	public static void Show(AdType type) {
		if(Utility.IsIphone4()) return;

		Setup(type);
		_ErrorCount	= 0;
		//広告を表示
		ADGRectangleSDK.showADG();
		ADGRectangleSDK.changeMarginADG(new int[]{0, _CenterOffset, 0, 0});
	}
	
	//広告を非表示
	public static void Hide() {
		//広告をロード
		ADGRectangleSDK.loadADG();
		//広告を非表示
		ADGRectangleSDK.hideADG();
	}

	//失敗したらそのまま止まる
	void ADGFailedToReceiveAd(string msg) {
		_ErrorCount++;
		// Failures 1 to 4 reload; the fifth hides the ad until Show resets the count.
		if(_ErrorCount < 5) {
			//広告をロード
			ADGRectangleSDK.loadADG();
		} else {
			//広告を非表示
			ADGRectangleSDK.hideADG();
		}
	}
	void ADGExceedErrorLimit(string msg) {
	}
	void ADGReceiveAd(string msg) {
	}
	void ADGReceiveFiller(string msg) {
		// A filler response counts as a failure, so it uses the same five-try limit.
		ADGFailedToReceiveAd(msg);
	}
}
