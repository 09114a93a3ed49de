/*
 * Pans an orthographic camera by single-touch drag and sets its starting position and zoom from
 * the stage layout. OnGUI sorts touches into drags and taps, and raycasts stop panning for touches
 * that begin on panel UI. Update moves the camera from where the drag began by the pointer offset.
 * The pinch zoom also uses ClampPos and ClampOrthographicSize, so both share the same limits.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {
	//=========================================================================
	//  DEFINE
	//=========================================================================
	private static readonly float ZoomInMinX		= -7.5f;
	/// <summary>
	/// The pan limits move from these zoomed-in values to the ZoomOut ones as the orthographic size
	/// grows from ZoomSizeMin to ZoomSizeMax.
	/// </summary>
	private static readonly float ZoomInMaxX		= +7.5f;
	private static readonly float ZoomInMinY		= -3.0f;
	private static readonly float ZoomInMaxY		= +1.5f;

	private static readonly float ZoomOutMinX		= -2.3f;
	private static readonly float ZoomOutMaxX		= +2.3f;
	private static readonly float ZoomOutMinY		= -3.0f;
	private static readonly float ZoomOutMaxY		= +1.5f;

	private static readonly float ZoomSizeMin		= 5.0f;
	private static readonly float ZoomSizeMax		= 14.0f;

	private static readonly float MoveSpeedMin		= 0.0065f;
	/// <summary>
	/// Pan speed per screen pixel, scaled by screen width and raised with zoom, so a drag covers
	/// more world space when zoomed out.
	/// </summary>
	private static readonly float MoveSpeedMax		= 0.010f;


	//=========================================================================
	//  PRIVATE DATA MEMBERS
	//=========================================================================
	Camera						_Camera;

	Vector3						_PosDown;
	Vector3						_PosMouse;

	bool						_IsDraggingOld;
	bool						_IsDragging;
	/// <summary>
	/// Set once a touch has dragged, so its release is not taken as a tap.
	/// </summary>
	bool						_IsDragged;
	/// <summary>
	/// Set when a touch starts on blocking UI and held until release, which stops panning for that
	/// touch.
	/// </summary>
	bool						_IsDisableArea;


	//=========================================================================
	//  MAIN STREAM
	//=========================================================================


	//=========================================================================
	//  MAIN FUNCTIONAL PART
	//=========================================================================

	// Use this for initialization
	void Start () {
		_Camera				= GetComponent<Camera>();

		InitCameraPosition ();
	}
	
	// Update is called once per frame
	void Update () {
		if (_IsDraggingOld != _IsDragging && _IsDragging) {
			// On the first dragging frame, the camera and pointer positions are saved as the
			// anchor for the whole drag.
			_PosDown			= transform.localPosition;
			_PosMouse			= Input.mousePosition;
		}
		
		_IsDraggingOld		= _IsDragging;
		if (_IsDragging) {
			float				rate			= Mathf.InverseLerp (ZoomSizeMin, ZoomSizeMax, _Camera.orthographicSize);

			//Widthの比率に変換
			float				base_x			= Resolution.width / Define.BASE_SCREEN_WIDTH;
			
			float				speed			= Mathf.Lerp(MoveSpeedMin * base_x, MoveSpeedMax * base_x, rate);
			// The pointer offset is subtracted, so the view follows the finger: moving it right
			// moves the camera left.
			Vector3				pos				= _PosDown + (_PosMouse - Input.mousePosition) * speed;
			transform.localPosition			= ClampPos	(pos, _Camera.orthographicSize);
		}
	}

	void OnGUI() {
		if (TutorialManager.Instance.IsTutorial) return;
		// While popups, button control or loading block input, drag state is cleared so an old
		// drag cannot resume.
		if (UIManager.Instance.IsPopup || UIManager.Instance.IsButtonControl || !GameManager.Instance.IsLoaded) {
			_IsDragging	= false;
			_IsDragged	= false;
			return;
		}
		//入力判定開始
		if (Input.GetMouseButtonDown (0)) {
			Ray ray		= Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit	= new RaycastHit ();
			// A first hit on the panel UI blocks panning for the whole touch; a tap dummy blocks it
			// only while a panel is being selected.
			if (Physics.Raycast (ray, out hit, Mathf.Infinity, (int)Define.Layout.PanelUI)) {
				_IsDisableArea				= true;
			} else {
				if (Physics.Raycast (ray, out hit, Mathf.Infinity, (int)Define.Layout.TapDummy)) {
					if (PanelManager.Instance.IsSelecting) {
						_IsDisableArea				= true;
					}
				}
			}
			return;
		} else if (Input.GetMouseButton (0)) {
			//タッチ中
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit ();
			if (Physics.Raycast (ray, out hit, Mathf.Infinity, (int)Define.Layout.PanelArea)) {
				if(!_IsDisableArea) {
					// Touching the panel area marks the camera as being controlled, unless this
					// touch began on blocking UI.
					PanelManager.Instance.IsControlCamera	= true;
				}
			}
			if (_IsDisableArea)
				return;
		} else if (Input.GetMouseButtonUp (0)) {
			//タッチ終了
			_IsDisableArea	= false;
		}

		//２タッチまでは関知しない
		if (Input.touchCount == 1) {
			if (Event.current.type == EventType.MouseDrag) {
				_IsDragging = true;
				_IsDragged	= true;
			} else {
				_IsDragging = false;
				if(Event.current.type == EventType.MouseUp) {
					if (!_IsDragged) {
						// A release with no drag in between counts as a tap.
						Tap(Input.mousePosition);
					} else {
						_IsDragged	= false;
					}
				}
			}
		}
		else if (Input.touchCount == 2) {
			_IsDragging	= false;
			_IsDragged	= false;
		}
	}

	void Tap(Vector3 pos) {
	}


	public static Vector3 ClampPos(Vector3 pos, float size){
		// Example: size 9.5 gives rate 0.5, so x is clamped to ±4.9, while y stays in -3 to 1.5
		// because both y pairs are equal; z is always reset to 0.
		float		rate		= Mathf.InverseLerp(ZoomSizeMin, ZoomSizeMax, size);
		float		x_max		= Mathf.Lerp(ZoomInMaxX, ZoomOutMaxX, rate);
		float		x_min		= Mathf.Lerp(ZoomInMinX, ZoomOutMinX, rate);
		float		y_max		= Mathf.Lerp(ZoomInMaxY, ZoomOutMaxY, rate);
		float		y_min		= Mathf.Lerp(ZoomInMinY, ZoomOutMinY, rate);

		pos.x					= Mathf.Clamp(pos.x, x_min, x_max);
		pos.y					= Mathf.Clamp(pos.y, y_min, y_max);
		pos.z					= 0;
		return pos;
	}
	public static float ClampOrthographicSize(float size){
		return Mathf.Clamp(size, ZoomSizeMin, ZoomSizeMax);		
	}


	//カメラ初期座標と最適なズーム調整
	void		InitCameraPosition			() {
		//ステージ真ん中の座標を求める
		int		min_c	= 0;
		// These stay 0 when no cell holds a gimmick, which puts the camera at x 0 with the
		// smallest zoom.
		int		min_l	= 0;
		int		max_c	= 0;
		int		max_l	= 0;
		Define.Gimmick[,]	stage	= StageManager.Instance.StageSource;
		// Screen x follows column minus row, so the stage's right end on screen is the last match
		// here: the cell with the smallest row and, within it, the largest column.
		for(int l = Define.FLOOR_Y - 1; l >= 0; --l) {
			for(int c = 0; c < Define.FLOOR_X; ++c) {
				if(stage[l, c] > Define.Gimmick.None) {
					min_c	= c;
					min_l	= l;
				}
			}
		}
		// The stage's left end on screen is the last match here: the cell with the largest row and,
		// within it, the smallest column.
		for(int l = 0; l < Define.FLOOR_Y; ++l) {
			for(int c = Define.FLOOR_X - 1; c >= 0 ; --c) {
				if(stage[l, c] > Define.Gimmick.None) {
					max_c	= c;
					max_l	= l;
				}
			}
		}
		//中心の座標を求める
		float	center_c	= (min_c + max_c) * 0.5f;
		float	center_l	= (min_l + max_l) * 0.5f;

		//距離からカメラズームを決める
		float	distance	= Vector2.Distance(new Vector2(min_c, min_l), new Vector2(max_c, max_l));
		float	rate		= Mathf.InverseLerp(1, 8, distance);
		// The distance between the end cells maps to sizes 5 to 7: distance 4.5 gives rate 0.5 and
		// size 6.
		float	size		= Mathf.Lerp(ZoomSizeMin, 7f, rate);
		_Camera.orthographicSize	= ClampOrthographicSize(size);

		//カメラのビュー平面で中心座標が画面の中心になっていたカメラを移動量
		//この平面は、カメラと座標は(0, -2, 0)離れて、角度が(45, 0, 0)のカメラから見た座標をx=4.0で交差した座標を(0, 0)としたもの
		center_c	= center_c - 4f - (center_l - 4f);
		
		//返還したカメラのビュー平面での座標を3次元に戻す(0.7:定数)
		transform.localPosition	= ClampPos(new Vector3(center_c * 0.7f, -2f), _Camera.orthographicSize);
	}
}
