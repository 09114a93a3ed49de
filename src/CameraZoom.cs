/*
 * Pinch zoom for the orthographic camera, run as a two-state machine. When two touches arrive, it
 * records their distance and the world point under their midpoint. On each pinch frame it divides
 * the size by the distance ratio and shifts the camera so that point stays under the fingers,
 * within CameraMove's clamp limits.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
	private enum PINCH_STATUS
	{
		NONE = -1,
		UP = 0,
		PINCH,
	}
	
	/// <summary>
	/// Starts as UP, the enum's zero value, since the field has no initializer.
	/// </summary>
	private PINCH_STATUS 	_PinchStatus;
	private PINCH_STATUS	_PinchStatusNext	= PINCH_STATUS.NONE;
	private float			_PinchLength;
	private Vector2			_CenterPos;

	private Camera			_Camera;


	void Start () {
		_Camera				= GetComponent<Camera> ();
	}

	void Update () {
		if (TutorialManager.Instance.IsTutorial) return;
		if (UIManager.Instance.IsPopup || UIManager.Instance.IsButtonControl || !GameManager.Instance.IsLoaded) return;

		switch (_PinchStatus) {
		case PINCH_STATUS.UP:
			if (Input.touchCount > 1) {
				Touch t0 = Input.GetTouch(0);
				Touch t1 = Input.GetTouch(1);
				_PinchLength	= Vector2.Distance(t0.position, t1.position);
				_CenterPos		= (t0.position + t1.position) * 0.5f; 
				_CenterPos		= convertCenter(_CenterPos);
				_PinchStatusNext	= PINCH_STATUS.PINCH;
			}
			break;
		case PINCH_STATUS.PINCH:
			if (Input.touchCount < 2) {
				_PinchStatusNext	= PINCH_STATUS.UP;
			}
			break;
		}

		// Applies the change queued above; on the first pinch frame the distance is unchanged, so
		// the ratio is 1 and nothing zooms.
		while (_PinchStatusNext != PINCH_STATUS.NONE) {
			_PinchStatus		= _PinchStatusNext;
			_PinchStatusNext	= PINCH_STATUS.NONE;
		}
		switch (_PinchStatus) {
		case PINCH_STATUS.PINCH:
			float	pinch			= Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
			float	pinchRate		= pinch / _PinchLength;
			float	oldZoomSize		= _Camera.orthographicSize;
			// Spreading the fingers from 200 to 250 pixels gives ratio 1.25, taking size 10 to 8,
			// a zoom in.
			_Camera.orthographicSize	/= pinchRate;
			_Camera.orthographicSize	= CameraMove.ClampOrthographicSize(_Camera.orthographicSize);
			// Storing the new distance makes each frame's ratio relative to the frame before.
			_PinchLength		= pinch;

			if (oldZoomSize != _Camera.orthographicSize) {
				//中心に向かってカメラを動かす
				Vector2	newCenter	= (Input.GetTouch(0).position + Input.GetTouch(1).position) * 0.5f;
				newCenter			= convertCenter(newCenter);
				newCenter			-= _CenterPos;
				Vector3	cameraMove = new Vector3(newCenter.x, newCenter.y, 0);
				transform.position	-= cameraMove;
				transform.localPosition = CameraMove.ClampPos (transform.localPosition, _Camera.orthographicSize);
			}
			break;
		}
	}

	//スクリーン座標をワールド座標に変換
	Vector2 convertCenter(Vector2 po) {
		Vector3	worldcenterpos	= _Camera.ScreenToWorldPoint (new Vector3 (po.x, po.y, 0));
		return new Vector2 (worldcenterpos.x, worldcenterpos.y);
	}
}
