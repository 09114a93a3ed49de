using UnityEngine;
using System;

/// <summary>
/// 落下床板.
/// </summary>
public class FloorFall : MonoBehaviour {
	/// <summary>
	/// Units per second, downward.
	/// </summary>
	private static readonly float _SpeedFloorFall = -3f;			///< 床板の落下速度
	/// <summary>
	/// Does nothing until the fall starts, so Update costs nothing before it.
	/// </summary>
	private System.Action _Update = () => { };        ///< 更新
	/// <summary>
	/// 位置.
	/// </summary>
	public Position Pos { get; set; }

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update() {
		_Update();
	}

	/// <summary>
	/// フォールの更新.
	/// </summary>
	private void UpdateFall() {
		transform.Translate(0, _SpeedFloorFall * Time.deltaTime, 0 );
		// Below -10 the floor is out of view, so it is turned off and stops updating.
		if( transform.position.y < -10f ) {
			gameObject.SetActive(false);
			_Update = () => {};
		}
	}

	/// <summary>
	/// Sends the message fall.
	/// </summary>
	private void SendMessageFall() {
		// Called by StageManager.FloorFall through SendMessage("SendMessageFall").
		_Update = UpdateFall;
	}
}
