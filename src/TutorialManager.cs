/*
 * Plays the TutorialCommand steps on stage 1 as a per-frame state machine. ExecCommand reads the
 * entry at _Progress, performs its immediate effect and installs a completion check in _Result.
 * Update polls that check every frame and calls ExecCommand again once it returns true, so steps
 * whose check is always true advance at one per frame. Other scripts report player actions by
 * setting IsEndAction, which ExecCommand clears at the start of every step, and they ask
 * IsActiveButton and IsTapButton which input the current step allows.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : Singleton<TutorialManager> {

	/// <summary>
	/// Index of the next entry to run, not the current one, because ExecCommand post-increments it.
	/// </summary>
	int							_Progress;					// 進行度
	TutorialCommand.Button		_Button = TutorialCommand.Button.None;	// 有効なボタン
	TutorialCommand.Cmd			_Cmd;					// コマンド
	object						_Param;					// パラメタ
	System.Action				_Update;				// コマンド処理
	System.Func<bool>			_Result;				// コマンドが終了したか
	float						_Timer;					// タイマー
	GameObject					_TapNavi;

	public bool IsTutorial { get; set; }
	public bool IsEndAction { get; set; }
	/// <summary>
	/// 現在のコマンドを取得
	/// </summary>
	public TutorialCommand.Cmd CurrentCmd
	{ 
		get { return _Cmd; }
	}

	/// <summary>
	///  現在のコマンドのパラメタを取得
	/// </summary>
	public object CurrentParam
	{ 
		get { return _Param; }
	}

	// Use this for initialization
	void Start ()
	{
		// The tutorial runs only on stage number 1; on any other stage Run does nothing.
		if (StageManager.Instance.StageNo == 1){
			IsTutorial = true;
		} else {
			IsTutorial = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(_Update != null) _Update();
		// Runs after _Update in the same frame, so a check sees whatever the update did.
		if(_Result != null && _Result())
		{
			ExecCommand();
		}
	}

	/// <summary>
	/// チュートリアル開始
	/// </summary>
	public void Run()
	{
		if(!IsTutorial) return;
		UIManager.Instance.ShowTutorial();
		StartCoroutine(StartCommand());
	}

	/// <summary>
	/// チュートリアルのコマンド開始
	/// </summary>
	/// <returns>The command.</returns>
	IEnumerator StartCommand()
	{
		// The first command runs at the end of the current frame rather than inside Run.
		yield return new WaitForEndOfFrame();
		ExecCommand();
	}

	/// <summary>
	/// 現在のコマンド実行
	/// NOTE:次のコマンドへ進む時にこのメソッドを使う
	/// </summary>
	void ExecCommand()
	{
		TutorialCommand.Data data;
		try
		{
			// Past the last entry the indexer throws; the catch resets progress and clears both
			// delegates, so Update stops advancing and the tutorial is over.
			data = TutorialCommand.Command(_Progress++);
		}
		catch
		{
			_Progress = 0;
			_Update = null;
			_Result = null;
			return;
		}

		_Cmd = data.Command;
		_Param = data.Param;

		_Result = null;
		_Update = null;

		// Cleared before every step so that an action reported during an earlier step cannot
		// complete this one.
		IsEndAction = false;
		
		switch (_Cmd) {
		case TutorialCommand.Cmd.TextTap:
			if (_Param != null) {
				UIManager.Instance.TutorialText.Show(TutorialMessage.Message((int)_Param), true);
			}
			// Completes once TutorialText reports a tap after the message is fully shown; a tap
			// before that only skips the typing.
			_Result = ()=>{
				return UIManager.Instance.TutorialText.IsTap;
			};
			break;
		case TutorialCommand.Cmd.Text:
			UIManager.Instance.TutorialText.Show(TutorialMessage.Message((int)_Param));
			_Result = ()=>{
				return UIManager.Instance.TutorialText.IsFinishMessage;
			};
			break;
		case TutorialCommand.Cmd.TextHide:
			UIManager.Instance.TutorialText.Hide();
			_Result = ()=>{
				return true;
			};
			break;
		case TutorialCommand.Cmd.TapButton:
			_Result = ()=>{
				return IsEndAction;
			};
			break;
		case TutorialCommand.Cmd.StartCube:
			UIManager.Instance.TutorialText.Hide();
			_Result = ()=>{
				return true;
			};
			break;
		case TutorialCommand.Cmd.TapPanel:
			_Result = ()=>{
				return IsEndAction;
			};
			break;
		case TutorialCommand.Cmd.Wait:
			// Example: with Param 0.5 and frames of about 1/60 s, the check returns true at around
			// the 30th frame.
			_Timer = 0.0f;
			_Result = ()=>{
				_Timer += Time.deltaTime;
				var time = (float)_Param;
				if(_Timer >= time) {
					return true;
				}
				return false;
			};
			break;
		case TutorialCommand.Cmd.ButtonOn:
			_Button = (TutorialCommand.Button)_Param;
			_Result = ()=>{
				return true;
			};
			break;
		case TutorialCommand.Cmd.ButtonOff:
			_Button = TutorialCommand.Button.None;
			_Result = ()=>{
				return true;
			};
			break;
		case TutorialCommand.Cmd.TapNaviOn:
			var naviNo = (int)_Param;
			// The prefab path is the constant followed by the number, so 3 gives
			// PATH_PREFAB_TUTORIAL_NAVI + "3". SetParent with false keeps the prefab's local
			// layout under Canvas/Panel.
			GameObject res = (GameObject)Resources.Load(Define.PATH_PREFAB_TUTORIAL_NAVI + naviNo);
			GameObject target = GameObject.Find("Canvas/Panel");
			_TapNavi = GameObject.Instantiate(res);
			_TapNavi.transform.SetParent(target.transform, false);
			_Result = ()=>{
				return true;
			};
			break;
		case TutorialCommand.Cmd.TapNaviOff:
			// Destroys only the object created by the latest TapNaviOn.
			GameObject.DestroyObject(_TapNavi);
			_Result = ()=>{
				return true;
			};
			break;
		case TutorialCommand.Cmd.PutParts:
			UIManager.Instance.TutorialText.Hide();
			_Result = ()=>{
				return IsEndAction;
			};					
			break;
		case TutorialCommand.Cmd.TapArrow:
			_Result = ()=>{
				return IsEndAction;
			};			
			break;
		case TutorialCommand.Cmd.DecideParts:
			_Result = ()=>{
				return IsEndAction;
			};			
			break;
		case TutorialCommand.Cmd.TextTapOnly:
			_Timer = 0.0f;
			// Clears any earlier tap and forces the arrow on, then waits for both a finished
			// message and a new tap.
			UIManager.Instance.TutorialText.IsTap = false;
			UIManager.Instance.TutorialText.SetArrow();

			_Result = ()=>{
				return (UIManager.Instance.TutorialText.IsFinishMessage && UIManager.Instance.TutorialText.IsTap);
			};
			break;
		case TutorialCommand.Cmd.ActClosePanel:
			_Result = ()=>{
				return true;
			};
			break;
		case TutorialCommand.Cmd.WaitClear:
			_Result = ()=>{
				return IsEndAction;
			};
			break;
		case TutorialCommand.Cmd.WaitFailed:
			_Timer = 0.0f;
			_Result = ()=>{
				// The timer runs only after a failure sets IsEndAction (UIManager.OnFailed does
				// this during the tutorial), so the Param seconds are counted from the failure.
				if(IsEndAction)
				{
					_Timer += Time.deltaTime;
					var time = (float)_Param;
					if(_Timer >= time) {
						return true;
					}
				}

				return false;
			};
			break;
		case TutorialCommand.Cmd.FontSize:
			UIManager.Instance.TutorialText.SetFontSize((int)_Param);
			_Result = ()=>{
				return true;
			};
			break;
		case TutorialCommand.Cmd.Reset:
			
			// Hands off to UIManager.TutorialStop, which calls the start button's OnRetry.
			UIManager.Instance.TutorialStop();
			_Result = ()=>{
				return true;
			};
			break;
		}
	}

	/// <summary>
	/// ボタンが有効かどうか
	/// </summary>
	/// <returns><c>true</c> アクティブ状態<c>false</c> Else. 非アクティブなら<c>false</c></returns>
	/// <param name="button">Button.</param>
	public bool IsActiveButton(TutorialCommand.Button button)
	{
		// Outside the tutorial every button is active. Inside it, only the button set by ButtonOn
		// is active, and none is after ButtonOff.
		if(!IsTutorial) return true;
		if(_Button == button) return true;
		return false;
	}

	/// <summary>
	/// 指定されたボタンが押されたか
	/// </summary>
	/// <returns><c>true</c>, if button tapped was ised, <c>false</c> otherwise.</returns>
	/// <param name="button">Button.</param>
	public bool IsTapButton(TutorialCommand.Button button)
	{
		if(!IsTutorial) return false;
		// True only while the step is TapButton and its Param names this button; the cast happens
		// only after the command check, when Param is a Button.
		if(CurrentCmd != TutorialCommand.Cmd.TapButton) return false;
		if((TutorialCommand.Button)CurrentParam != button) return false;
		return true;
	}
}
