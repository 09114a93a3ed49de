/*
 * Plays background music and sound effects from AudioSource components on the "bgm" and "se"
 * children of one persistent object. PlayBgm and StopBgm only choose a track and set a fade state.
 * UpdateBgm then recomputes that track's volume every frame from BgmCurve, the default volume and
 * BgmConfigVolume. Start sets BgmConfigVolume to 1 or 0 from the saved sound setting.
 */
using System.Collections.Generic;
using UnityEngine;
using Parse;

public class SoundManager : Singleton<SoundManager>
{
	private enum VolumeFade
	{
		None,
		In,
		Out,
	};

	/// <summary>
	/// Values index _Bgm directly, so the AudioSource components on "bgm" must be ordered Top then
	/// Game; None is never played.
	/// </summary>
	public enum Bgm
	{
		Top,
		Game,
		None,
	}

	/// <summary>
	/// Each value indexes _Se, so the AudioSource components on "se" must follow this order.
	/// </summary>
	public enum Se
	{
		SelectObject,
		PutObject,
		Goal,
		Clear,
		Failed,
		Cancel,
		Decide,
		Start,
		CubeRoll,
	}

	public AnimationCurve BgmCurve;

	/** フェード時間 */
	private float _BgmFadeTime;
	/** フェード状態 */
	private VolumeFade _BgmVolFade;

	/** BGMフェードカーブタイマー */
	private float _BgmCurveTimer;

	/** 現在再生中のBGM */
	private AudioSource _CurrentBgm;

	private readonly string NameBgmObj = "bgm";
	private readonly string NameSeObj = "se";

	private List<AudioSource> _Bgm = new List<AudioSource>();
	private List<AudioSource> _Se = new List<AudioSource>();

	private float _DefaultBgmVolume = 1.0f;

	/** 再生中のBGM */
	private int _PlayingBgm = (int) Bgm.None;

	public float BgmConfigVolume
	{
		get;
		set;
	}

	public Bgm PlayingBgm
	{
		get
		{
			return (Bgm) _PlayingBgm;
		}
	}

	void Awake()
	{
		// シーンを切り替えても残るようにする.
		if( Instance != this )
		{
			// A copy created by a later scene removes itself before reading any children, so only
			// the first instance keeps its sources.
			Destroy( gameObject );
			return;
		}

		DontDestroyOnLoad( gameObject );

		// BGMをオブジェクトから取得する.
		Transform bgm = transform.FindChild( NameBgmObj );
		AudioSource[] a = bgm.GetComponents< AudioSource >();
		foreach( AudioSource a2 in a )
		{
			_Bgm.Add( a2 );
		}

		// SEをオブジェクトから取得する.
		Transform se = transform.FindChild( NameSeObj );
		a = se.GetComponents< AudioSource >();
		foreach( AudioSource a2 in a )
		{
			_Se.Add( a2 );
		}
	}

	void Start()
	{
		// 音設定
		BgmConfigVolume = (Singleton< SaveManager >.Instance.Config.IsSound)? 1.0f: 0.0f;
	}

	void Update()
	{
		// BGM.
		UpdateBgm();
		// SE.
		UpdateSe();
	}

	/// BGMを再生.
	/// @param bgm BGM番号
	/// @param time フェード時間
	public void PlayBgm( Bgm bgm, float time )
	{
		if( bgm == Bgm.None )
		{
			return;
		}

		// 現在BGMを再生中なら、スルーする.
		if( _PlayingBgm == (int) bgm )
		{
			return;
		}

		// 再生中のBGM.
		if( _CurrentBgm != null )
		{
			// 再生中のBGMがあれば一旦停止する.
			_CurrentBgm.Stop();
		}

		// 指定したBGMを再生する.
		_PlayingBgm = (int) bgm;
		_CurrentBgm = _Bgm[ _PlayingBgm ];
		_CurrentBgm.Play();

		// フェードしながら流すか.
		if( time > 0.0f )
		{
			_CurrentBgm.volume = 0.0f;
			_BgmCurveTimer = 0.0f;
			_BgmVolFade = VolumeFade.In;
			_BgmFadeTime = time;
		}
		// 音量設定で再生.
		else
		{
			_BgmVolFade = VolumeFade.None;
			_CurrentBgm.volume = _DefaultBgmVolume * BgmConfigVolume;
		}
	}

	/// BGM停止.
	/// @param time フェード時間
	public void StopBgm( float time )
	{
		// 再生中のBGMをなしにする.
		_PlayingBgm = (int) Bgm.None;

		// サウンド設定がONか.
		if( Singleton< SaveManager >.Instance.Config.IsSound )
		{
			// フェードしながら止める.
			if( time > 0.0f )
			{
				// _PlayingBgm is already None here, so a PlayBgm of any track, even the one fading
				// out, starts it at once and cuts the fade short.
				_BgmCurveTimer = 0.0f;
				_BgmVolFade = VolumeFade.Out;
				_BgmFadeTime = time;
			}
			// 即停止.
			else
			{
				_CurrentBgm.Stop();
			}
		}
		// 音が出ていないので即停止.
		else
		{
			_CurrentBgm.Stop();
		}
	}

	/// BGM一時停止.
	public void PauseBgm()
	{
		if( _PlayingBgm == (int) Bgm.None )
		{
			return;
		}

		_CurrentBgm.Pause();
	}
	
	/// BGM再開.
	public void ResumeBgm()
	{
		if( _PlayingBgm == (int) Bgm.None )
		{
			return;
		}

		_CurrentBgm.UnPause();
	}

	/// SEを再生.
	/// @param type SE番号
	public void PlaySe( Se type )
	{
		if( !Singleton< SaveManager >.Instance.Config.IsSound )
		{
			return;
		}

		try
		{
			// Any exception from the index or from Play is swallowed, so a value with no matching
			// AudioSource plays nothing.
			_Se[ (int) type ].Play();
		}
		catch
		{
		}
	}

	/// BGM更新.
	private void UpdateBgm()
	{
		// BGMがセットされていない.
		if( !_CurrentBgm )
		{
			return;
		}

		float newVol = 0.0f;

		switch( _BgmVolFade )
		{
			// フェードイン.
			case VolumeFade.In:
			{
				// 上昇値を算出.
				float rate = 1.0f / _BgmFadeTime;
				// The timer advances by deltaTime divided by the fade time. For example, a 2
				// second fade at 60 fps adds about 0.0083 per frame and reaches 1 after 120
				// frames, where it is clamped and the fade ends.
				_BgmCurveTimer += Time.deltaTime * rate;

				// 最大値を超えないように
				if( _BgmCurveTimer >= 1.0f )
				{
					_BgmCurveTimer = 1.0f;
					_BgmVolFade = VolumeFade.None;
				}

				float t = BgmCurve.Evaluate( _BgmCurveTimer );
				newVol = t * _DefaultBgmVolume;
				break;
			}
			// フェードアウト.
			case VolumeFade.Out:
			{
				// 下降値を算出.
				float rate = 1.0f / _BgmFadeTime;
				_BgmCurveTimer += Time.deltaTime * rate;

				// 0以下にはならない.
				if( _BgmCurveTimer >= 1.0f )
				{
					_BgmCurveTimer = 1.0f;

					_BgmVolFade = VolumeFade.None;
					_CurrentBgm.Stop();
				}

				float t = BgmCurve.Evaluate( 1.0f - _BgmCurveTimer );
				newVol = t * _DefaultBgmVolume;
				break;
			}
			// 該当なし.
			default:
			{
				// With no fade, a playing track gets the default volume and a stopped one gets 0,
				// so a change to BgmConfigVolume takes effect on the next frame.
				if(_CurrentBgm.isPlaying)
				{
					newVol = _DefaultBgmVolume;
				}
				break;
			}
		}

		// 設定音量も適用させる.
		_CurrentBgm.volume = newVol * BgmConfigVolume;
	}

	/// SE更新.
	private void UpdateSe()
	{
	}

}
