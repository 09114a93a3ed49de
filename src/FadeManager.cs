using UnityEngine;

/// <summary>
/// フェードおよび画面遷移.
/// </summary>
public class FadeManager : Singleton<FadeManager> {

	/// <summary>
	/// フェードの種類
	/// </summary>
	public enum Fade {
		/// <summary>
		/// None means nothing is drawn; once a fade in finishes the state stays FadeIn, so a fully
		/// clear texture is still drawn.
		/// </summary>
		None=0,			/// フェードしていない
		FadeIn,			/// フェードイン
		FadeOut,		/// フェードアウト
		Max				/// 総数
	};

	/// <summary>
	/// フェード用ブラックテクスチャー.
	/// </summary>
	private Texture2D Texture;
	/// <summary>
	/// 黒テクスチャーの現在の透過アルファ値.
	/// </summary>
	private float FadeAlpha;
	/// <summary>
	/// フェード中であるかどうか.
	/// </summary>
	private bool IsFading;
	/// <summary>
	/// フェードの状態.
	/// </summary>
	private Fade FadeState;
	/// <summary>
	///  フェードにかける時間.
	/// </summary>
	private float FadeSecMax;
	/// <summary>
	/// フェード経過時間.
	/// </summary>
	private float FadeSec;
	/// <summary>
	/// 終了時のコールバック.
	/// </summary>
	private System.Action OnFinished;

	/// <summary>
	/// 遷移可能であるかを示す.
	/// </summary>
	public bool IsTransition { get; set; }

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Awake() {
		// 重複したインスタンスがあれば自らを破棄
		if( this != Singleton<FadeManager>.Instance ) {
			// Keeps the first instance when a scene brings another copy, so fade state survives
			// scene loads.
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);
		// テクスチャー生成
		Texture = new Texture2D (1, 1, TextureFormat.ARGB32, false);
		// 画像(テクスチャー)を白にする
		Texture.SetPixel (0, 0, Color.white);
		// テクスチャーに対する書き込み処理を反映する
		Texture.Apply ();

		// Transitions are allowed until a BlackOut starts, and are allowed again only when a
		// BlackIn finishes.
		IsTransition = true;
	}

	public void OnGUI() {
		if( FadeState == Fade.None ) {
			return;
		}
		// 指定した透過率でテクスチャーを描く
		GUI.color = new Color (0.0f, 0.0f, 0.0f, FadeAlpha);
		// アルファ値の更新が無くてもテクスチャーを描き続ける
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), Texture);
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public void Update() {
		// FadeSec/FadeSecMax moves from 0 to 1, for example 0.25 s into 0.5 s gives alpha 0.5 on
		// fade out.
		switch( FadeState ) {
		case Fade.FadeIn:
			FadeSec += Time.deltaTime;
			FadeAlpha = Mathf.Lerp( 1.0f, 0.0f, FadeSec / FadeSecMax );
			break;
		case Fade.FadeOut:
			FadeSec += Time.deltaTime;
			FadeAlpha = Mathf.Lerp( 0.0f, 1.0f, FadeSec / FadeSecMax );
			break;
		}
		// With sec 0 the ratio is infinite or NaN; Lerp clamps it, and this check finishes the
		// fade on the first frame.
		if( FadeSec < FadeSecMax ) {
			return;
		}
		IsFading = false;
		if (FadeState == Fade.FadeIn) {
			IsTransition = true;
		}

		// Cleared after the call so the callback runs only once, even though Update keeps reaching
		// this point.
		if( OnFinished != null ) {
			OnFinished ();
			OnFinished = null;
		}
	}

	/// <summary>
	/// フェード中であるか.
	/// </summary>
	/// <returns><c>true</c>, フェード中, <c>false</c> フェードしていない</returns>
	public bool IsFade() {
		return IsFading;
	}

	/// <summary>
	/// フェードの状態を取得.
	/// </summary>
	/// <returns>フェードの状態</returns>
	public Fade GetFade() {
		return FadeState;
	}

	/// <summary>
	/// ブラックイン.
	/// </summary>
	/// <param name="sec">かかる時間(秒).</param>
	/// <param name="func">終了時のコールバック.</param>
	public void BlackIn( float sec, System.Action func=null ) {
		// Starting a new fade replaces any pending callback, and the replaced one never runs.
		FadeState = Fade.FadeIn;
		FadeSec = 0.0f;
		FadeSecMax = sec;
		OnFinished = func;
		IsFading = true;
	}

	/// <summary>
	/// ブラックアウト.
	/// </summary>
	/// <param name="sec">かかる時間(秒).</param>
	/// <param name="func">終了時のコールバック.</param>
	public void BlackOut( float sec, System.Action func=null ) {
		FadeState = Fade.FadeOut;
		FadeSec = 0.0f;
		FadeSecMax = sec;
		OnFinished = func;
		IsFading = true;
		// Blocks ReturnStageSelect and NextStage until a later BlackIn finishes.
		IsTransition = false;
	}
}
