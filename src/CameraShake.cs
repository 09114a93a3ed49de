using UnityEngine;

/// <summary>
/// Jitters the position for a short time, then restores it and calls the callback.
/// </summary>
public class CameraShake : MonoBehaviour {
	private float		_LifeTime;
	private Vector3		_SavePosition;
	
	private float		_LowRangeX;
	private float		_MaxRangeX;
	private float		_LowRangeY;
	private float		_MaxRangeY;

	private static readonly float _Range = 0.1f;

	private System.Action	_Update;
	private System.Action	_Callback;


	void Start () {
		_LifeTime		= 0.0f;
		_Update			= Utility.Nothing;
	}
	
	void Update () {
		_Update ();

		//デバッグ用
		if (Input.GetKeyDown ("space")) {
			Shake(0.1f);
		}
	}

	void UpdateShake() {
		// A negative remaining time marks the end; it is checked on the frame after the time runs
		// out, so the restore waits one frame.
		if(_LifeTime < 0.0f) {
			//終了
			transform.position	= _SavePosition;
			_LifeTime			= 0.0f;
			_Update				= Utility.Nothing;
			if(_Callback != null) _Callback();
		}
		else if(_LifeTime > 0.0f) {
			_LifeTime -= Time.deltaTime;
			//揺らす
			float Posx	= Random.Range (_LowRangeX, _MaxRangeX);
			float Posy	= Random.Range (_LowRangeY, _MaxRangeY);
			transform.position = new Vector3(Posx, Posy, transform.position.z);
		}
	}

	//揺れを開始
	public void Shake(float time = 0.1f, System.Action cb = null) {
		_Update				= UpdateShake;
		// The restore point is taken only when no shake is running, so a Shake started mid-shake
		// keeps the position from before the first one.
		if(_LifeTime == 0.0f) {
			_SavePosition	= transform.position;
		}
		_LowRangeY			= _SavePosition.y - _Range;
		_MaxRangeY			= _SavePosition.y + _Range;
		_LowRangeX			= _SavePosition.x - _Range;
		_MaxRangeX			= _SavePosition.x + _Range;
		_LifeTime			= time;
		_Callback			= cb;
	}
}
