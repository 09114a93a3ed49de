using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// ゲーム管理.
/// </summary>
public class GameManager : Singleton<GameManager> {

	/// <summary>
	///ヒント作成済みかのフラグ.
	/// </summary>
	/// <value><c>true</c> if is created hint; otherwise, <c>false</c>.</value>
	public bool			IsCreatedHint { get; set; }
	public bool			IsLoaded {
		get; set;
	}

	public bool			IsGame {
		get; set;
	}

	public bool			IsAction {
		get; set;
	}

	public int ClearSec { get { return (int)_GameTime; } }

	private System.Action	_Update;				///< 更新
	private	float			_GameTime;				///< 経過時間

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		IsGame = false;
		IsCreatedHint = false;
		IsAction = false;
		IsLoaded = false;
		// Starts fully black with no transition, unless a fade carried over from the previous
		// scene is still running.
		if( !FadeManager.Instance.IsFade() ) {
			FadeManager.Instance.BlackOut(0f);
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// Order: wait for the hint snapshot, then loading, then the fade in, then play.
		_Update = UpdateWaitHint;

		// GA計測開始
		if (GoogleAnalyticsV4.instance != null) {
			GoogleAnalyticsV4.instance.StartSession ();
			GoogleAnalyticsV4.instance.LogScreen ("Game");
			// The stage number is also sent as the event value.
			GoogleAnalyticsV4.instance.LogEvent ("Play", string.Format ("Stage{0}", StageManager.Instance.StageNo), "", StageManager.Instance.StageNo);
			GoogleAnalyticsV4.instance.LogEvent ("Game", string.Format ("Stage{0}", StageManager.Instance.StageNo), "Play", 0);
			GoogleAnalyticsV4.instance.StopSession ();
		}
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update () {
		_Update();
	}

	/// <summary>
	/// ヒント生成待ち.
	/// </summary>
	void UpdateWaitHint() {
		if( !IsCreatedHint ) {
			return;
		}
		_Update = UpdateLoading;
		UIManager.Instance.OnLoading();
	}

	/// <summary>
	/// ローディング.
	/// </summary>
	void UpdateLoading() {
		if( !IsLoaded ) {
			return;
		}
		_Update = UpdateGame;
		// The game timer starts only after the fade in ends, so fade time is not counted in
		// ClearSec.
		FadeManager.Instance.BlackIn( 0.5f, () => {
			IsGame = true;
			_GameTime = 0;
			// 広告表示
			AdBanner.Show();
			AdHalfBanner.Show();
			// チュートリアル開始
			TutorialManager.Instance.Run();
		});
		SoundManager.Instance.PlayBgm (SoundManager.Bgm.Game, 0.5f);
	}

	/// <summary>
	/// ゲーム.
	/// </summary>
	void UpdateGame() {
		_GameTime += Time.deltaTime;
	}

	/// <summary>
	/// ステージ選択に戻る.
	/// </summary>
	public void ReturnStageSelect() {
		// Ignored while a fade out is running or a fade in has not finished, which stops repeated
		// scene loads.
		if( !FadeManager.Instance.IsTransition ) {
			return;
		}
		AdBanner.Hide();
		AdHalfBanner.Hide();
		FadeManager.Instance.BlackOut(0.5f, () => {
			SceneManager.LoadScene("select");
		});

		SoundManager.Instance.StopBgm(0.5f);
		SoundManager.Instance.PlaySe(SoundManager.Se.Cancel);
		// GA計測
		if( !SaveManager.Instance.Stage[StageManager.Instance.StageNo].IsClear ) {
			if (GoogleAnalyticsV4.instance != null) {
				GoogleAnalyticsV4.instance.LogEvent ("Retire", string.Format ("Stage{0}", StageManager.Instance.StageNo), "", 1);
				GoogleAnalyticsV4.instance.LogEvent ("Game", string.Format ("Stage{0}", StageManager.Instance.StageNo), "Retire", 1);
			}
		}
	}

	/// <summary>
	/// 次のステージ.
	/// </summary>
	public void NextStage() {
		if( !FadeManager.Instance.IsTransition ) {
			return;
		}
		// Changed before the fade; StageManager reads it when the next game scene loads.
		StageManager.StageNoNext ++;
		AdBanner.Hide();
		AdHalfBanner.Hide();
		FadeManager.Instance.BlackOut(0.5f, () => {
			SceneManager.LoadScene("game");
		});
		SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
	}
}
