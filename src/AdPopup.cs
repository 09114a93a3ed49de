using UnityEngine;

/// <summary>
/// 広告ポップアップ. Opened by the cube on every third clear; the cube waits while it is active.
/// </summary>
public class AdPopup : PopupBase {

	public bool IsActive { get { return UI.activeSelf; } }

	public override void OnOpen() {
		base.OnOpen();
		AdRectangle.Show();
		// No interstitial follows a popup ad; UIManager.OnClear reads and resets this.
		Singleton<UIManager>.Instance.IsPopupAd = true;
	}

	public override void OnClose() {
		base.OnClose();
		AdRectangle.Hide();
	}
}
