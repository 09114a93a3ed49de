using UnityEngine;

/// <summary>
/// ゲーム失敗
/// </summary>
public class Failed : PopupBase {
	/// <summary>
	/// Read from the same GameObject in Start, so this popup needs a StartButton component there.
	/// </summary>
	private StartButton	_StartButton;	///< スタートボタン

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		_StartButton = GetComponent<StartButton>();
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update () {
	}

	/// <summary>
	/// Ons the open.
	/// </summary>
	public override void OnOpen() {
		base.OnOpen();
		AdRectangle.Show();
	}

	/// <summary>
	/// Ons the close.
	/// </summary>
	public override void OnClose() {
		base.OnClose();
		// Closing the failure popup restarts the stage in every case.
		_StartButton.OnRetry();
		AdRectangle.Hide();
	}
}
