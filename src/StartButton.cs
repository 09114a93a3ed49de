/*
 * Toggles one play control between start and stop. Starting spawns the box prefab and sets
 * GameManager.IsAction. Stopping resets the panels, restores the stage with its placed panels,
 * clears IsAction and may show an interstitial ad.
 */
using UnityEngine;

public class StartButton : MonoBehaviour
{
	public GameObject ButtonStart;
	public GameObject ButtonStop;

	/// <summary>
	/// True while a run is in progress, that is, while the stop button is showing.
	/// </summary>
	private bool _IsStart;

	// リトライ時にインステ広告を表示しない.
	private bool _IsDisableInst;

	void Start()
	{
		EnableStart( true );
	}
	
	void Update()
	{
	}

	/// タップ.
	public void OnTap()
	{
		// チュートリアル中は指示されるまでスタートさせない.
		if( !_IsStart && !Singleton< TutorialManager >.Instance.IsActiveButton( TutorialCommand.Button.Start ) )
		{
			return;
		}

		// Flips the state: when idle, EnableStart(false) sets _IsStart to true and shows the stop
		// button; when running, EnableStart(true) returns to idle.
		EnableStart( _IsStart );

		if( _IsStart )
		{
			// 箱プレハブ.
			GameObject prefabBox     = (GameObject) Resources.Load( Define.PATH_PREFAB_BOX );
			// 箱.
			Instantiate( prefabBox, Vector3.zero, Quaternion.identity );

			Singleton< GameManager >.Instance.IsAction = true;

			if( Singleton< TutorialManager >.Instance.IsTapButton( TutorialCommand.Button.Start ) )
			{
				Singleton< TutorialManager >.Instance.IsEndAction = true;
			}
			Singleton< SoundManager >.Instance.PlaySe( SoundManager.Se.Decide );
		}
		else
		{
			Singleton< PanelManager >.Instance.Reset();
			Singleton< StageManager >.Instance.Restore();

			Singleton< GameManager >.Instance.IsAction = false;
			Singleton< SoundManager >.Instance.PlaySe( SoundManager.Se.Cancel );

			if( !_IsDisableInst )
			{
				AdInterstitial.Show( AdInterstitial.Type.Admob );
			}
		}
	}

	/// スタートできるように.
	private void EnableStart( bool enable )
	{
		_IsStart = !enable;
		// スタート.
		ButtonStart.SetActive( !_IsStart );
		// ストップ.
		ButtonStop.SetActive( _IsStart );

		// チュートリアルはストップボタンを押せさせない.
		if( Singleton< TutorialManager >.Instance.IsTutorial )
		{
			ButtonStop.GetComponent< UnityEngine.UI.Button >().interactable = false;
		}
	}

	/// リトライ
	public void OnRetry()
	{
		if( _IsStart )
		{
			// Retry stops the run through OnTap with the ad suppressed, then clears the flag.
			_IsDisableInst = true;
			OnTap();
			_IsDisableInst = false;
		}
	}

}
