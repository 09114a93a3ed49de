/*
 * Runs the title screen: on start it fades in if the screen was left faded out, plays the title
 * music and logs the screen to analytics, and any mouse or touch release calls OnStart. OnStart
 * fades to black and, inside the fade's callback, loads the game scene at stage 1 until stage 1 is
 * cleared, otherwise the stage select scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Top : MonoBehaviour {

    void Awake()
    {
        
    }

	// Use this for initialization
	void Start ()
	{
		if (FadeManager.Instance.GetFade() == FadeManager.Fade.FadeOut){
			FadeManager.Instance.BlackIn(0.5f, ()=>{});
		}

		// サウンド初期化
		SoundManager.Instance.PlayBgm(SoundManager.Bgm.Top, 0.5f);
		
		// アナリティクス
		if(GoogleAnalyticsV4.instance != null)
		{
			GoogleAnalyticsV4.instance.StartSession();
			GoogleAnalyticsV4.instance.LogScreen("Top");
			GoogleAnalyticsV4.instance.StopSession();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonUp (0)){
			OnStart();
		}
	}

	/// <summary>
	/// ゲーム開始
	/// </summary>
	public void OnStart()
	{
		// When IsTransition is false this returns without fading, loading or playing the start
		// sound.
		if(FadeManager.Instance.IsTransition == false) return;
		FadeManager.Instance.BlackOut(0.5f, ()=>{
			if(SaveManager.Instance.Stage[1].IsClear == false)
			{
				StageManager.StageNoNext = 1;
                SceneManager.LoadScene("game");
            }
            else
            {
                SceneManager.LoadScene("select");
            }
		});

		SoundManager.Instance.PlaySe(SoundManager.Se.Start);
	}

	/// <summary>
	/// リリース開放時用メソッド
	/// </summary>
	public void OnOpenAllStage()
	{
		 // Stages are indexed from 1 up to and including MAX_STAGE, and the save is written once,
		 // after every flag is set.
		 for(int i = 1; i <= Define.MAX_STAGE; i++)
		 {
			  SaveManager.Instance.Stage[i].IsReleased = true;
		 }
		 SaveManager.Instance.Save();
	}

	/// <summary>
	/// レビューを開くメソッド
	/// </summary>
	public void OnOpenReview()
	{
		Plugins.ShowReviewAndPlusOne(Define.TEXT_REVIEW, Define.TEXT_REVIEW_YES, Define.TEXT_REVIEW_NO);
	}
}
