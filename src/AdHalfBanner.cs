using UnityEngine;
using NendUnityPlugin.AD;

/// <summary>
/// Static-only nend banner shown beside the AdMob banner in the game.
/// </summary>
public class AdHalfBanner : MonoBehaviour {
	//=========================================================================
	//  PRIVATE DATA MEMBERS
	//=========================================================================
	private static NendAdBanner			_Banner;


	//=========================================================================
	//  MAIN FUNCTIONAL PART
	//=========================================================================
	//表示
	public static void Show() {
		// 初期化
		if (_Banner == null) {
			_Banner = new NendAdBanner(Define.NEND_KEY, Define.NEND_ID);
		}
		_Banner.Show();
	}

	//非表示
	public static void Hide() {
		if (_Banner != null) {
			_Banner.Hide();
		}
	}
}
