/*
 * Finds the failure, clear, loading, tutorial text and start button components on the Canvas and
 * fronts them for other scripts. During the tutorial, a failure is reported to TutorialManager
 * instead of opening the failure dialog, and interstitial ads are held back. Native alerts are
 * shown through Plugins and answered by SendMessageAlert, which runs the stored decide or cancel
 * callback.
 */
using UnityEngine;
using NendUnityPlugin.AD;

public class UIManager : Singleton<UIManager>
{
	/// <summary>
	/// The getter reads the applied state but the setter writes only the request; Update copies the
	/// request over, so a new value is seen on the next frame.
	/// </summary>
	public bool IsPopup{ 									// ポップアップオープン状態
		get { return _IsPopup; }
		set { _ReqPopup = value; }
	}

	public bool IsButtonControl{ get; set; }						// 連続新宿の制御状態
	public bool IsShowAlert { get; private set; }

	bool						_IsPopup;
	bool						_ReqPopup;
	Failed						_Failed;						// 失敗ダイアログ
	Clear						_Clear;							// ゲームクリア
	Loading						_Loading;						// ローディング
	TutorialText				_TutorialText;					// チュートリアル用テキスト
	StartButton					_StartButton;					// スタートボタン
	System.Action				_Decide;						// 選択肢選択したコールバック(決定)
	System.Action				_Cancel;						// 選択肢選択したコールバック(キャンセル)

	public TutorialText	TutorialText{ get { return _TutorialText; } }

	public bool IsPopupAd { get; set; }

	void Start()
	{
		_IsPopup = false;
		_ReqPopup = false;
		IsButtonControl = false;

		var canvas = GameObject.Find("Canvas");
		_Failed = canvas.GetComponent<Failed>();
		_Clear = canvas.GetComponent<Clear>();
		_Loading = canvas.GetComponent<Loading>();
		_TutorialText = canvas.GetComponent<TutorialText>();
		_StartButton = canvas.GetComponent<StartButton>();
	}

	void Update()
	{
		if(_IsPopup != _ReqPopup)
		{
			_IsPopup = _ReqPopup;
		}

		if(Input.GetMouseButtonUp(0))
		{
			// Any mouse or touch release clears the button-control flag.
			IsButtonControl = false;
		}
	}

	/// <summary>
	/// 失敗を表示する
	/// </summary>
	public void OnFailed()
	{
		if(TutorialManager.Instance.IsTutorial)
		{
			TutorialManager.Instance.IsEndAction = true;
		}
		else
		{
			_Failed.OnOpen();
		}

		SoundManager.Instance.PlaySe(SoundManager.Se.Failed);

		if(!TutorialManager.Instance.IsTutorial && NendAdInterstitial.Instance != null)
		{
			AdInterstitial.Show(AdInterstitial.Type.Admob);
		}
	}

	/// <summary>
	/// ゲームクリアを表示する
	/// </summary>
	public void OnClear()
	{
		_Clear.OnOpen();

		SoundManager.Instance.PlaySe(SoundManager.Se.Clear);

		if(!TutorialManager.Instance.IsTutorial && !this.IsShowAlert && !this.IsPopupAd)
		{
			// The ad is shown 0.9 s later through a Timer object. IsPopupAd is cleared afterwards,
			// so it holds back the ad for one clear only.
			Utility.SetTimer(0.9f, ()=>{
				AdInterstitial.Show(AdInterstitial.Type.Default);
			});
		}
		
		this.IsPopupAd = false;
	}

	/// <summary>
	/// Loading.
	/// </summary>
	public void OnLoading()
	{
		_Loading.OnStart();
	}

	/// <summary>
	/// チュートリアルを表示する
	/// </summary>
	public void ShowTutorial()
	{
		_TutorialText.Object.SetActive(true);
	}

	/// <summary>
	/// チュートリアルを停止する
	/// </summary>
	public void TutorialStop()
	{
		_StartButton.OnRetry();
	}

	/// <summary>
	/// アラート表示
	/// </summary>
	/// <param name="msg">Message.</param>
	/// <param name="decide">Decide.</param>
	/// <param name="cancel">Cancel.</param>
	/// <param name="cb_decide">Cb decide.</param>
	/// <param name="cb_cancel">Cb cancel.</param>
	public void ShowAlert(string msg, string decide, string cancel = null, System.Action cb_decide = null, System.Action cb_cancel = null)
	{
		this.IsShowAlert = true;
		_Decide = cb_decide;
		_Cancel = cb_cancel;

		// Cancel is passed before decide. The last two arguments name the object and the method,
		// SendMessageAlert, that receive the answer.
		Plugins.ShowAlert(null, msg, cancel, decide, "Manager", "SendMessageAlert");
	}

	/// <summary>
	/// アラートコールバック
	/// </summary>
	/// <param name="id">Identifier.</param>
	private void SendMessageAlert(string id)
	{
		this.IsShowAlert = false;
		switch(id)
		{
		// "0" runs the decide callback and "1" runs the cancel callback; any other id only clears
		// IsShowAlert.
		case "0":
			if(_Decide != null) _Decide();
			break;
		case "1":
			if(_Cancel != null) _Cancel();
			break;
		}
	}
}
