using UnityEngine;
using NendUnityPlugin.AD;

/// <summary>
/// Static-only nend ad for the loading screen, with the game's own spot.
/// </summary>
public class AdGame : MonoBehaviour {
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
			_Banner = new NendAdBanner(Define.NEND_KEY_GAME, Define.NEND_ID_GAME);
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
