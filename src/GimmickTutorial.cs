/*
 * A popup that opens only for the stages listed in Define.GimmickTutorialStageNo. It shows the
 * matching explanation text and loops a frame animation loaded from Resources. It opens only once
 * GameManager reports that the hint has been created.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ギミックチュートリアル.
/// </summary>
public class GimmickTutorial : PopupBase {
	public Image	ImageAnim;			///< アニメ画像
	public Text 	TextGimmick;		///< チュートリアルの解説テキスト

	private int _Index;									///< 画像番号
	private float _Timer;								///< アニメーション用タイマー
	private readonly float _Interval = 0.2f;			///< 送り時間

	private List<Sprite> _Image = new List<Sprite>();	///< 画像リスト

	void Start () {
		_Index = 0;
		_Timer = 0;

		for (int i = 0; i < Define.GimmickTutorialStageNo.Length; i++) {
			if( Define.GimmickTutorialStageNo[i] == StageManager.Instance.StageNo ) {
				TextGimmick.text = Define.GimmickTutorialText[i];
				StartCoroutine (WaitOpen ());

				// The array index cast to Define.GimmickTutorial becomes the folder name, so index
				// 3 loads UI/tutorial/Switch/0, /1, and so on; loading stops at the first missing
				// frame or after 50.
				string _ImageName = ((Define.GimmickTutorial)i).ToString ();
				for (int j = 0; j < 50; j++) {

					Texture2D _Texture = Resources.Load<Texture2D> (string.Format (Define.PATH_GIMMICK_TUTORIAL, _ImageName, j));
					if (_Texture == null) {
						break;
					}
					Sprite _Sprite = Sprite.Create (_Texture, new Rect (0f, 0f, _Texture.width, _Texture.height), new Vector2 (0.5f, 0.5f));
					_Image.Add (_Sprite);
					if (j == 0) {
						ImageAnim.sprite = _Sprite;
					}
				}
				break;
			}
		}
	}

	void Update () {
		if (_Image.Count > 0) {
			_Timer += Time.deltaTime;
			if (_Timer >= _Interval) {
				_Timer = 0f;
				_Index++;
				if( _Index >= _Image.Count ) {
					_Index = 0;
				}
				// 最後は止めとく
				if (_Index == _Image.Count - 1) {
					// Landing on the last frame sets the timer to -0.6, so that frame holds for
					// 0.6 + 0.2 = 0.8 s before wrapping to frame 0.
					_Timer = -_Interval * 3f;
				}
				ImageAnim.sprite = _Image [_Index];
			}
		}
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public void OnDestroy() {
		StopAllCoroutines();
	}

	/// <summary>
	/// Ons the close.
	/// </summary>
	public override void OnClose() {
		base.OnClose();
		_Image.Clear();
		SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
	}

	/// <summary>
	/// Polls every frame, so the popup stays closed until Hint finishes its capture and sets
	/// IsCreatedHint.
	/// </summary>
	IEnumerator WaitOpen() {
		while (!GameManager.Instance.IsCreatedHint) {
			yield return new WaitForEndOfFrame ();
		}
		OnOpen ();
	}
}
