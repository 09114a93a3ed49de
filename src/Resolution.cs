/*
 * Static accessors that return Screen.width and Screen.height in pixels.
 */
using UnityEngine;

public class Resolution {

	public static int width {
		get { return Screen.width; }
	}
	public static int height {
		get { return Screen.height; }
	}

	/// <summary>
	/// スクリーンの描画サイズを設定する.
	/// モバイル専用.
	/// </summary>
	public static void SetScreenSize() {
	}
}
