/*
 * Stage-clear popup. On open it records the clear, logs first-clear analytics, decides whether
 * Next stays usable, and shows the clear-screen rectangle ad outside the tutorial; every way out
 * hides that ad. During the tutorial all sibling buttons start disabled, and Next is enabled again
 * only on the tutorial's NextWorld tap. The share buttons set the stage thumbnail path before
 * sharing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Clear : PopupBase {
	public Button			NextButton;
	public GameObject		Dummy;

	StartButton				_StartButton;
	Share					_Share;

	/// <summary>
	/// Limits the database clear count to one per popup instance, even if OnOpen runs again.
	/// </summary>
	bool					_IsPutDatabase	= false;


	//=========================================================================
	//  MAIN STREAM
	//=========================================================================


	//=========================================================================
	//  MAIN FUNCTIONAL PART
	//=========================================================================

	// Use this for initialization
	void Start () {
		_StartButton		= GetComponent<StartButton>();
		_Share				= GetComponent<Share> ();

		if (TutorialManager.Instance.IsTutorial) {
			Transform	parent		= NextButton.transform.parent;
			// Disables every Button among Next's siblings, Next included, until Update enables
			// Next again on the tutorial's NextWorld tap.
			for(int i = 0; i < parent.childCount; i++) {
				Transform	child	= parent.GetChild(i);
				Button		button	= child.GetComponent<Button>();
				if(button != null) {
					button.interactable	= false;
				}
			}
		}
	}

	void Update() {
		if (TutorialManager.Instance.IsTutorial) {
			if(TutorialManager.Instance.IsTapButton (TutorialCommand.Button.NextWorld)) {
				//フィルタをNextWorldで解除
				NextButton.interactable = true;
			}
		}
	}

	//ポッピング
	public override void OnOpen() {
		base.OnOpen();

		if (TutorialManager.Instance.IsTutorial && TutorialManager.Instance.CurrentCmd == TutorialCommand.Cmd.WaitClear) {
			// Tells the tutorial that the clear it was waiting for has happened.
			TutorialManager.Instance.IsEndAction	= true;
		}

		//最終ステージでは次へをfalse
		if (StageManager.Instance.StageNo >= Define.MAX_STAGE) {
			NextButton.interactable 	= false;
		}

		//全画面は消す。画面指定のものは出す
		if (TutorialManager.Instance.IsTutorial) {
			Dummy.SetActive (true);
		} else {
			AdRectangleClear.Show ();
		}

		// Read before ClearStage below, so analytics are logged only while the stage is not yet
		// marked clear.
		if(!SaveManager.Instance.Stage[StageManager.Instance.StageNo].IsClear){
			//クリアしたタイム格納する処理
			int		clear_time	= GameManager.Instance.ClearSec;
			
			//GoogleAnalytics
			if (GoogleAnalyticsV4.instance != null) {
				GoogleAnalyticsV4.instance.LogEvent ("Clear", string.Format ("Stage{0}", StageManager.Instance.StageNo), string.Empty, clear_time);
				GoogleAnalyticsV4.instance.LogEvent ("Game", string.Format ("Stage{0}", StageManager.Instance.StageNo), "Clear", 1);
			}
		}

		//タイムを保存して、ステージ解放を取得
		SaveManager.Instance.ClearStage(StageManager.Instance.StageNo);

		//次のステージが解放されてたら、NextButtonを有効に
		if(NextButton.interactable && !SaveManager.Instance.Stage[StageManager.Instance.StageNo + 1].IsReleased) {
			// Reached only while Next is still enabled, since && short-circuits; the MAX_STAGE
			// check above already disabled Next on the final stage, so the StageNo + 1 entry is
			// not read there.
			NextButton.interactable 	= false;
		}

		//ステージクリアを記録
		if (!_IsPutDatabase) {
			_IsPutDatabase			= true;
			if(StageDatabase.Instance != null) {
				StageDatabase.Instance.AddClear(StageManager.Instance.StageNo);
			}
		}
	}

	//ボタン用
	public void OnStageSelect() {
		GameManager.Instance.ReturnStageSelect();

		AdRectangleClear.Hide ();
	}


	//ポッピング解除
	public override void OnClose() {
		base.OnClose();
		_StartButton.OnRetry();

		AdRectangleClear.Hide ();
	}

	//ボタン用
	public void OnNext() {
		GameManager.Instance.NextStage();

		AdRectangleClear.Hide ();
	}


	public void OnTwitter() {
		string		text	= string.Format (Define.SHARE_TWITTER_COMMENT, string.Format(Define.SHARE_MESSAGE_CLEAR, StageManager.Instance.StageNo));
		SetThumbnailPath ();
		_Share.Twitter (text);
	}
	public void OnLine () {
		SetThumbnailPath ();
		_Share.Line ();
	}
	public void OnInstagram () {
		SetThumbnailPath ();
		_Share.Instagram ();
	}
	void SetThumbnailPath() {
		// The thumbnail path is built from the current stage number, and every share button sets
		// it before calling Share.
		_Share.Path = string.Format (Define.PATH_STAGE_THUMBNAIL, StageManager.Instance.StageNo);
	}
}
