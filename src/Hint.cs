/*
 * A popup that builds its hint picture by rendering Camera into an off-screen texture. If the
 * thumbnail folder exists it first saves a stage thumbnail. It then hides its own children, has
 * StageManager create the hint, renders again at a fixed orthographic size, restores the camera,
 * UI and stage, and crops a band into Image. Setting IsCreatedHint at the end releases GameManager
 * and GimmickTutorial, which wait on it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// ヒント.
/// </summary>
public class Hint : PopupBase {
	public Camera Camera;		///< 撮影用カメラ
	public Image Image;			///< ヒント画像

	void Start () {
		StartCoroutine (StartScreenShot ());
	}

	void Update () {
	}

	/// <summary>
	/// 撮影.
	/// </summary>
	public IEnumerator StartScreenShot() {
		yield return new WaitForEndOfFrame ();
		// カメラのターゲットテクスチャを生成.
		RenderTexture Renderer = new RenderTexture(Resolution.width, Resolution.height, 24);
		Renderer.enableRandomWrite = false;
		Camera.targetTexture = Renderer;
		RenderTexture.active = Renderer;

		// ディレクトリ確認
		if (System.IO.Directory.Exists (Define.DIC_THUMBNAIL)) {
			// ステージのサムネイルを保存する.
			Camera.Render ();
			Texture2D _Temp = new Texture2D( Resolution.width, Resolution.height, TextureFormat.RGB24, false );
			_Temp.ReadPixels (new Rect (0, 0, Resolution.width, Resolution.height), 0, 0);
			_Temp.Apply ();
			System.IO.File.WriteAllBytes (string.Format (Define.PATH_STAGE_THUMBNAIL, StageManager.Instance.StageNo), _Temp.EncodeToPNG ());
			Destroy (_Temp);
		}

		// フレームレート待ち終了時には、生成したキャンバスを非表示にする.
		yield return new WaitForEndOfFrame ();
		// Children stay hidden through the hint render, so they are absent from the captured
		// image.
		EnableUI (false);
		// ヒント生成
		StageManager.Instance.CreateHint ();

		yield return new WaitForEndOfFrame ();

		// マスのサイズに補正(キューブのサイズが反映された状態では無いため)
		float _Size = Camera.orthographicSize;
		Vector3 _Pos = Camera.transform.localPosition;
		// Size and position are saved just before this and restored after the render, so the
		// change never outlasts the capture.
		Camera.orthographicSize = 14;
		yield return new WaitForEndOfFrame ();

		// レンダリング開始.
		RenderTexture.active = Renderer;
		Camera.Render();
		Texture2D _Image = new Texture2D( Resolution.width, Resolution.height, TextureFormat.RGB24, false );
		_Image.ReadPixels (new Rect (0, 0, Resolution.width, Resolution.height), 0, 0);
		_Image.Apply ();

		// Sets the camera back to drawing to the screen, then releases the RenderTexture.
		Camera.targetTexture = null;
		RenderTexture.active = null;
		Destroy (Renderer);

		// 戻す
		Camera.orthographicSize = _Size;
		Camera.transform.localPosition = _Pos;
		EnableUI (true);

		// リセット
		StageManager.Instance.ResetStage ();
		PanelManager.Instance.Reset ();

		// 表示部分切り取り
		int _Height = Utility.ScalingHeight (900);
		int _OffsetY = Utility.ScalingHeight (170);
		// The rect's y is measured from the texture's bottom edge, and the band is centred in the
		// height left above the offset. If the height is 1920 and ScalingHeight returns its
		// argument, then (1920 - 170) / 2 - 450 = 425, and the band spans y 595 to 1495.
		int _PosY = ( Resolution.height - _OffsetY ) / 2 - _Height / 2;
		Image.sprite = Sprite.Create(_Image, new Rect(0, _PosY + _OffsetY, Resolution.width, _Height), new Vector2(0.5f, 0.5f));
		GameManager.Instance.IsCreatedHint = true;
	}

	/// <summary>
	/// UIの表示切替.
	/// </summary>
	/// <param name="enable">表示フラグ</param>
	private void EnableUI( bool enable ) {
		for (int i = 0; i < transform.childCount; i++) {
			Transform _Child = transform.GetChild (i);
			_Child.gameObject.SetActive (enable);
		}
	}

	/// <summary>
	/// Ons the close.
	/// </summary>
	public override void OnClose() {
		base.OnClose();
		SoundManager.Instance.PlaySe(SoundManager.Se.Cancel);
	}
}
