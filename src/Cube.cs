/*
 * Drives one rolling cube as a state machine: each state sets two delegates, _Update run every
 * frame and _Finish run when the state is left. Next chooses the following state from the gimmick
 * under _Pos. Moves advance _MoveDelta from 0 to 1, and then MoveEnd or CheckEnd commits the grid
 * step and calls Next. A ghost copy gets Ghost called right after Instantiate, before its Start
 * runs, so it skips the appear state and rolls at once. The goal state chains animator checks
 * through a second delegate, _UpdateGoal, ending in the clear UI and, on some clears, an ad popup.
 */
using UnityEngine;

public class Cube : MonoBehaviour
{
    #region FIELD
	/// <summary>
	/// Maps step progress 0..1 to the cube's world height during a roll; UpdateMove writes
	/// Curve.Evaluate(_MoveDelta) into position.y.
	/// </summary>
	public AnimationCurve Curve;

    /// <summary>
    /// No-op defaults let Update and Next call these before any state has set them.
    /// </summary>
    private System.Action _Update = () => { };
    private System.Action _Finish = () => { };

	/// <summary>
	/// Grid steps per second for rolling and conveyor sliding; at 3 one step takes about a third of
	/// a second.
	/// </summary>
	private static readonly float _Speed = 3f;
	/// <summary>
	/// Progress 0..1 of the current step, also reused as a seconds timer by the fall and stamp
	/// states; MoveEnd and CheckEnd reset it to 0 before Next, which the following state relies on.
	/// </summary>
	private float _MoveDelta;

    private Transform _RotRoot;
    private Transform _Mesh;
    private GameObject _Appear;

    /// <summary>
    /// One mark per face, found as mesh children mark0 to mark5.
    /// </summary>
    private CubeMark[] _Mark = new CubeMark[6];
    private CubeBomb _Bomb;

    private Animator _Animator;

    private Define.Direction _Dir;

    /// <summary>
    /// _PosOld is the tile just left; Next hands it to FloorFall after choosing the next state.
    /// </summary>
    private Position _PosOld = new Position();
    private Position _Pos = new Position();

    private bool _IsGhost;
    /// <summary>
    /// Set only by Ghost, so the ghost's first Next skips FloorFall on the tile where it was
    /// spawned.
    /// </summary>
    private bool _IsGhostCreated;

    /// <summary>
    /// World y below which a falling non-ghost cube reports failure.
    /// </summary>
    private static readonly float _FailedHeight = -5f;

    private static readonly float _AnimSecAppear = 1f;
    private float _Timer;

    private Vector3 _DirConveyor;

    private bool _IsViewFailedUI;

    private Position _PosFloorFall;

    private static readonly int   IntervalAd = 3;
    /// <summary>
    /// Static, so the count is shared by every cube and carries across stages; it starts at 2, so
    /// the first ad opens on the second counted clear and then on every third.
    /// </summary>
    private static int _IntervalAd = IntervalAd - 1;

    private System.Action _UpdateGoal;
    private Animator _EffectAnimator;
    private Animator _ClearAnim;
    private GameObject _EftKira;
    private AdPopup    _AdPopup;

    /// <summary>
    /// Axis in mesh-local space, so rotating _Mesh about it rolls toward _Dir whatever the mesh's
    /// current orientation.
    /// </summary>
    private Vector3 _RollAxis;
    private bool _IsSoundMove;

    private System.Action _UpdateStamp;
    private GameObject _StampGimmick;

    /// <summary>
    /// Destination from GetWarpPos; a negative X or Y means the warp fails.
    /// </summary>
    private Position _WarpPos;

    private System.Action _UpdateWarp;
    #endregion

    #region CLASS
    public class CubeMark
    {
        public GameObject Obj { get; set; }

        public bool Enable { get; set; }

        /// <summary>
        /// Once enabled a mark stays on; it switches on only while its face points within about 26
        /// degrees of world up (up.y &gt;= 0.9).
        /// </summary>
        public void Check()
        {
            if (Enable) { return; }

            if (Obj.transform.up.y >= 0.9f)
            {
                Enable = !Enable;
                
                Obj.SetActive(Enable);
            }
        }
    }

    public class CubeBomb
    {
        public GameObject Obj { get; set; }

        /// <summary>
        /// True when the bomb face points down (up.y &lt;= -0.9), that is, lies on the floor.
        /// </summary>
        public bool Contact()
        {
            if (Obj.transform.up.y <= -0.9f)
            {
                return true;
            }
            return false;
        }
    }
    #endregion

    #region MAIN
    /// <summary>
    /// Ghosts already have _Pos and _Dir from Ghost and roll immediately; other cubes take their
    /// start from StageManager and play the appear state first.
    /// </summary>
    private void Start()
    {
        _RotRoot = transform.FindChild("rot");
        _Mesh = _RotRoot.FindChild("mesh");

        _Appear = _RotRoot.FindChild("mc_face_appearance").gameObject;

        for (int i = 0; i < _Mark.Length; i++)
        {
            _Mark[i] = new CubeMark();
            _Mark[i].Obj = _Mesh.FindChild(string.Format("mark{0}", i)).gameObject;
        }

        _Bomb = new CubeBomb();
        _Bomb.Obj = _Mesh.FindChild("bomb").gameObject;

        _Animator = GetComponent<Animator>();

        if (Singleton<StageManager>.Instance.IsBombCube)
        {
            _Bomb.Obj.SetActive(true);
        }

        if (_IsGhost)
        {
            InitMove();
        }
        else
        {
            InitStart();
        }
    }

	void Update ()
    {
        _Update();
	}

	/// <summary>
	/// Commits a finished roll: e.g. at (2,3) moving Right, _PosOld becomes (2,3) and _Pos (3,3).
	/// Pos.Y maps to world z.
	/// </summary>
	private void MoveEnd()
	{
		if (_MoveDelta >= 1f)
		{
			_MoveDelta = 0;

			_PosOld = _Pos.Clone();

			switch (_Dir)
			{
				case Define.Direction.Up:			_Pos.Y++;	break;
				case Define.Direction.Down:			_Pos.Y--;	break;
				case Define.Direction.Right:		_Pos.X++;	break;
				case Define.Direction.Left:			_Pos.X--;	break;
			}

			Next();
		}
	}

	private void Next()
	{
		// Must run before the gimmick lookup: FinishConveyor moves _Pos onto the next tile,
		// FinishStamp removes the stamp object, and FinishFloorFall drops its saved tile.
		_Finish();

		switch (Singleton<StageManager>.Instance.GetGimmick(_Pos))
		{
			case Define.Gimmick.TurnRight:				InitTurnRight();	break;

            case Define.Gimmick.ArrowUp:
            case Define.Gimmick.ArrowRight:
            case Define.Gimmick.ArrowDown:
            case Define.Gimmick.ArrowLeft:              InitArrow();        break;

            // A ghost, or a cube with unstamped faces on a stamp stage, rolls over the goal
            // instead of finishing.
            case Define.Gimmick.Goal:
            if (!_IsGhost && CheckStamp())
            {
                InitGoal();
            }
            else
            {
                InitMove();
            }                                       break;

            case Define.Gimmick.DontPut:                InitMove();         break;

            case Define.Gimmick.Normal:                 InitMove();         break;

			case Define.Gimmick.Transparent:			InitFall();		    break;

            case Define.Gimmick.Switch:                 InitSwitch();       break;

            case Define.Gimmick.ConveyorUp:
            case Define.Gimmick.ConveyorRight:
            case Define.Gimmick.ConveyorDown:
            case Define.Gimmick.ConveyorLeft:           InitConveyor();     break;

            case Define.Gimmick.Warp:                   InitWarp();         break;

            case Define.Gimmick.GhostUp:
			case Define.Gimmick.GhostRight:
			case Define.Gimmick.GhostDown:
			case Define.Gimmick.GhostLeft:				InitGhost();		break;

            case Define.Gimmick.Stamp:                  InitStamp();        break;

            case Define.Gimmick.StartUp:
			case Define.Gimmick.StartRight:
			case Define.Gimmick.StartDown:
            case Define.Gimmick.StartLeft:
            case Define.Gimmick.StartBombUp:
            case Define.Gimmick.StartBombRight:
            case Define.Gimmick.StartBombDown:
            case Define.Gimmick.StartBombLeft:          InitMove();	        break;

			// An empty cell and a Transparent tile both start a fall that never hands control
			// back.
			case Define.Gimmick.None:					InitFall();		    break;
        
			case Define.Gimmick.Fall:					InitFloorFall();    break;
		}

        if (_IsGhostCreated) 
        {
            _IsGhostCreated = false;
        }
        else
        {
            Singleton<StageManager>.Instance.FloorFall(_PosOld);
        }

        if (!_IsGhost && Singleton<StageManager>.Instance.IsBombCube)
        {
            // With no floor the cube falls instead, so the bomb only fails on a tile.
            if (Singleton<StageManager>.Instance.GetGimmick(_Pos) != Define.Gimmick.None && _Bomb.Contact())
            {
                // Destroy takes effect after this frame, so Failed still runs from this object.
                Destroy(gameObject);

                Failed();
            }
        }
    }

    /// <summary>
    /// Like MoveEnd but does not step _Pos along _Dir; the conveyor's _Finish does that inside
    /// Next.
    /// </summary>
    private void CheckEnd()
    {
		if (_MoveDelta >= 1f)
        {
			_MoveDelta = 0;

			_PosOld = _Pos.Clone();

            Next();
        }
    }
    #endregion

    #region EXTERNAL
    /// <summary>
    /// Must be called before Start, since Start reads _IsGhost to choose its first state.
    /// </summary>
    public void Ghost(Position pos, Define.Direction dir)
    {
        _IsGhost = true;

        _IsGhostCreated = true;

        _Pos = pos.Clone();

        _Dir = dir;
    }
    #endregion

    #region INTERNAL
    /// <summary>
    /// True on stages without stamps; on stamp stages, only when all six marks are enabled.
    /// </summary>
    private bool CheckStamp()
    {
        bool checkStamp = true;

        if (Singleton<StageManager>.Instance.IsStamp)
        {
            foreach (CubeMark mark in _Mark)
            {
                if (!mark.Enable) { checkStamp = false; break; }
            }
        }
        return checkStamp;
    }

    /// <summary>
    /// Shakes the main camera for 0.1 and shows the failure UI from the shake's callback.
    /// </summary>
    private void Failed()
    {
        GameObject obj = GameObject.FindGameObjectWithTag(Define.Tag.MainCamera.ToString());
        CameraShake shake = (CameraShake)obj.GetComponent(typeof(CameraShake));
        shake.Shake(0.1F, () =>
        {
            Singleton<UIManager>.Instance.OnFailed();
        });
    }
    #endregion

    #region SUB
    #region arrow
    /// <summary>
    /// Only changes _Dir; the roll starts next frame when UpdateArrow calls InitMove, which reads
    /// _Dir.
    /// </summary>
    private void InitArrow()
    {
        _Update = UpdateArrow;
        _Finish = FinishArrow;

        switch (Singleton<StageManager>.Instance.GetGimmick(_Pos))
        {
            case Define.Gimmick.ArrowUp:    _Dir = Define.Direction.Up;     break;
            case Define.Gimmick.ArrowRight: _Dir = Define.Direction.Right;  break;
            case Define.Gimmick.ArrowDown:  _Dir = Define.Direction.Down;   break;
            case Define.Gimmick.ArrowLeft:  _Dir = Define.Direction.Left;   break;
        }
    }

    private void UpdateArrow()
    {
        InitMove();
    }

    private void FinishArrow()
    {

    }
    #endregion

    #region conveyor
    /// <summary>
    /// Conveyor directions map grid Up/Down to world forward/back, matching Pos.Y on the z axis.
    /// </summary>
    private void InitConveyor()
    {
        _Update = UpdateConveyor;
        _Finish = FinishConveyor;

        switch (Singleton<StageManager>.Instance.GetGimmick(_Pos))
		{
			case Define.Gimmick.ConveyorUp:		_DirConveyor = Vector3.forward;		break;
			case Define.Gimmick.ConveyorRight:	_DirConveyor = Vector3.right;		break;
			case Define.Gimmick.ConveyorDown:	_DirConveyor = Vector3.back;		break;
			case Define.Gimmick.ConveyorLeft:	_DirConveyor = Vector3.left;		break;
        }            
    }

    /// <summary>
    /// Slides without rolling; the clamp makes the steps sum to exactly 1. E.g. at 0.95 with a 0.05
    /// s frame: min(1.1, 1) = 1, so d = 0.05.
    /// </summary>
    private void UpdateConveyor()
    {
		float before = _MoveDelta;

		_MoveDelta = Mathf.Min(_MoveDelta + Time.deltaTime * _Speed, 1f);

		float d = _MoveDelta - before;

        transform.Translate(_DirConveyor * d);

        CheckEnd();
    }

    /// <summary>
    /// Runs from Next while _Pos is still the conveyor tile, so it reads that tile's direction and
    /// advances one cell.
    /// </summary>
    private void FinishConveyor()
    {
        switch (Singleton<StageManager>.Instance.GetGimmick(_Pos))
		{
			case Define.Gimmick.ConveyorUp:		_Pos.Y++;		break;
			case Define.Gimmick.ConveyorRight:	_Pos.X++;		break;
			case Define.Gimmick.ConveyorDown:	_Pos.Y--;		break;
			case Define.Gimmick.ConveyorLeft:	_Pos.X--;		break;
		}
    }
    #endregion

    #region fall
    private void InitFall()
    {
        _Update = UpdateFall;
        _Finish = FinishFall;

        _IsViewFailedUI = false;
    }

    /// <summary>
    /// _MoveDelta grows by the frame time and is also the drop per frame, so the fall speeds up;
    /// after 0.5 s the cube sinks 0.5 units each frame. The flag limits failure to one report, and
    /// ghosts never report.
    /// </summary>
    private void UpdateFall()
    {
        _MoveDelta = _MoveDelta + Time.deltaTime;

        transform.Translate(0, -_MoveDelta,0);

        if (_IsViewFailedUI == false)
        {
            if (transform.position.y < _FailedHeight && _IsGhost == false)
            {
                _IsViewFailedUI = true;
                
                Failed();
            }
        }
    }

    private void FinishFall()
    {

    }
    #endregion

    #region floorfall
    /// <summary>
    /// Keeps rolling with the current _RollAxis by calling UpdateMove directly instead of InitMove;
    /// only the sound flag is reset, and the tile is saved for FinishFloorFall.
    /// </summary>
    private void InitFloorFall()
    {
        _Update = UpdateFloorFall;
        _Finish = FinishFloorFall;

        _PosFloorFall = _Pos.Clone();

        _IsSoundMove = false;
    }

    private void UpdateFloorFall()
    {
        UpdateMove();
    }

    private void FinishFloorFall()
    {
        Singleton<StageManager>.Instance.FloorFall(_PosFloorFall);
    }
    #endregion

    #region ghost
    /// <summary>
    /// Only a real cube spawns a ghost, on the same tile, with its direction from GetDirGhost and
    /// the ghost material on its mesh; a ghost reaching a ghost tile spawns nothing.
    /// </summary>
    private void InitGhost()
    {
        _Update = UpdateGhost;
        _Finish = FinishGhost;

        if (!_IsGhost)
        {
            GameObject goBox = Resources.Load<GameObject>(Define.PATH_PREFAB_BOX);
            GameObject go = Instantiate(goBox, new Vector3(_Pos.X, 0, _Pos.Y), Quaternion.identity);
            go.GetComponent<Cube>().Ghost(_Pos, Singleton<StageManager>.Instance.GetDirGhost(_Pos));

            Material goMat = Resources.Load<Material>(Define.PATH_MAT_CUBE_GHOST);
            Transform rootRot = go.transform.FindChild("rot");
            Transform mesh = rootRot.FindChild("mesh");
            MeshRenderer meshRenderer = mesh.GetComponent<MeshRenderer>();
            meshRenderer.material = goMat;
        }
    }

    private void UpdateGhost()
    {
        InitMove();
    }

    private void FinishGhost()
    {

    }
    #endregion

    #region goal
    /// <summary>
    /// Caches the canvas clear animator and ad popup used by the later goal sub-states.
    /// </summary>
    private void InitGoal()
    {
        _Update = UpdateGoal;
        _Finish = FinishGoal;
        _UpdateGoal = UpdateGoalAnimation;

        _Animator.SetBool("IsGoal", true);

        GameObject uiCanvas = GameObject.Find("Canvas");

        _ClearAnim = uiCanvas.transform.FindChild("Panel/ClearAnim").GetComponent<Animator>();
        _AdPopup = uiCanvas.GetComponent<AdPopup>();
    } 

    private void UpdateGoal()
    {
        _UpdateGoal();
    }

    /// <summary>
    /// Waits until the "goal" state has fully played once, then spawns the clear and sparkle
    /// effects one unit above the tile and plays the goal sound.
    /// </summary>
    private void UpdateGoalAnimation()
    {
        AnimatorStateInfo stateInfo = _Animator.GetCurrentAnimatorStateInfo(0);

        if (stateInfo.IsName("goal"))
        {
            if (stateInfo.normalizedTime >= 1f)
            {
                _UpdateGoal = UpdateGoalEffect;

                _Animator.SetBool("IsWarpIn", false);

                GameObject goEffect = Resources.Load<GameObject>(Define.PATH_EFT_CLEAR);
                GameObject goEffectInstance = Instantiate(goEffect);
                goEffectInstance.transform.position = new Vector3(_Pos.X, 1.0f, _Pos.Y);

                _EffectAnimator = goEffectInstance.GetComponent<Animator>();

                goEffect = Resources.Load<GameObject>(Define.PATH_EFT_KIRA);        
                _EftKira = Instantiate(goEffect);
                _EftKira.transform.position = new Vector3(_Pos.X, 1.0f, _Pos.Y);

                Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Goal);
            }
        }
    }

    /// <summary>
    /// When the clear effect finishes, removes it and shows the clear panel with IsTap off.
    /// </summary>
    private void UpdateGoalEffect()
    {
        if (_EffectAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
        {
            _UpdateGoal = UpdateClearAnim;
            Destroy(_EffectAnimator.gameObject);
            _ClearAnim.gameObject.SetActive(true);

			_ClearAnim.SetBool("IsTap", false);
        }
    }


	/// <summary>
	/// Counts the clear only outside the tutorial; when the count reaches 0 it resets to 3 and
	/// shows the ad before tap input is allowed.
	/// </summary>
	private void UpdateClearAnim()
    {
		if (_ClearAnim.GetCurrentAnimatorStateInfo(0).IsName("Wait"))
        {
            if (!Singleton<TutorialManager>.Instance.IsTutorial)
            {
                _IntervalAd--;
            }

            if (_IntervalAd <= 0)
            {
                _IntervalAd = IntervalAd;
                _UpdateGoal = UpdateAd;
                _AdPopup.OnOpen();
            }
            else
            {
                _UpdateGoal = UpdateClearAnimTap;
                _ClearAnim.SetBool("IsTap", true);
            }
		}
    }

    /// <summary>
    /// Waits for the popup to close before enabling the tap prompt.
    /// </summary>
    private void UpdateAd()
    {
        if (_AdPopup.IsActive == false)
        {
            _UpdateGoal = UpdateClearAnimTap;
            _ClearAnim.SetBool("IsTap", true);
        }
    }

    /// <summary>
    /// A left mouse or touch release ends the goal and hands over to UIManager; the state then
    /// idles.
    /// </summary>
    private void UpdateClearAnimTap()
    {
        if (Input.GetMouseButtonUp(0))
        {
            _UpdateGoal = UpdateGoalFinish;
			_ClearAnim.gameObject.SetActive(false);
            Singleton<UIManager>.Instance.OnClear();
        }
    }

    private void UpdateGoalFinish()
    {
        
    }

    private void FinishGoal()
    {

    }
    #endregion

    #region move
    /// <summary>
    /// Picks the horizontal axis perpendicular to travel and converts it into mesh space; a Vector3
    /// becomes a direction with w = 0, so translation is ignored, and normalizing removes scale.
    /// </summary>
    private void InitMove()
    {
        _Update = UpdateMove;
        _Finish = FinishMove;

		_MoveDelta = 0f;

        switch (_Dir)
		{
            case Define.Direction.Up:    _RollAxis = _Mesh.worldToLocalMatrix * Vector3.right; break;
			case Define.Direction.Down:  _RollAxis = _Mesh.worldToLocalMatrix * Vector3.left;  break;
			case Define.Direction.Right: _RollAxis = _Mesh.worldToLocalMatrix * Vector3.back;  break;
			case Define.Direction.Left:  _RollAxis = _Mesh.worldToLocalMatrix * Vector3.forward;  break;
		}

		_RollAxis = _RollAxis.normalized;

        _IsSoundMove = false;
    }

    /// <summary>
    /// Each frame moves the fraction d of a step: the mesh turns d*90 degrees, and the root is
    /// briefly yawed by (int)_Dir*90 so Translate along local z heads the right way, then reset so
    /// mesh rotations stay independent of the root.
    /// </summary>
    private void UpdateMove()
    {
		float before = _MoveDelta;

		_MoveDelta = Mathf.Min(_MoveDelta + Time.deltaTime * _Speed, 1f);

		float evaluate = Curve.Evaluate(_MoveDelta);

		float d = _MoveDelta - before;

        _Mesh.localRotation *= Quaternion.AngleAxis(d * 90, _RollAxis);
        transform.localRotation = Quaternion.Euler(0, (int)_Dir * 90, 0);
        transform.Translate(0, 0, d);
        transform.localRotation = Quaternion.identity;

        Vector3 v = transform.position;
        v.y = evaluate;
        transform.position = v;

        // Runs before the sound check; when the step completes here, Next resets the sound flag
        // for the next roll.
        MoveEnd();

        if (_IsSoundMove == false && _MoveDelta >= 0.5f)
        {
            _IsSoundMove = true;
            Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.CubeRoll);
        }
    }

    private void FinishMove()
    {
    }
    #endregion
    #region stamp
    /// <summary>
    /// A ghost skips the stamp: _MoveDelta = 1 passes the 0.7 s check on its first frame, so it
    /// moves on at once.
    /// </summary>
    private void InitStamp()
    {
        _Update = UpdateStamp;
        _Finish = FinishStamp;

        _UpdateStamp = UpdateStampBefore;

        if (_IsGhost)
        {
            _UpdateStamp = UpdateStampAfter;
            _MoveDelta = 1f;
        }
        else
        {
            GameObject goStampGimmick = Resources.Load<GameObject>(Define.PATH_PREFAB_STAMP_GIMMICK);
            _StampGimmick = Instantiate(goStampGimmick, new Vector3(_Pos.X, 0, _Pos.Y), Quaternion.identity);

            _Animator.SetBool("IsStamp", true);
        }
    }

    private void UpdateStamp()
    {
        _UpdateStamp();
    }

    private void FinishStamp()
    {
        Destroy(_StampGimmick);
        _Animator.SetBool("IsStamp", false);
    }

    /// <summary>
    /// At 0.3 s, marks on faces now pointing up become enabled.
    /// </summary>
    private void UpdateStampBefore()
    {
        _MoveDelta += Time.deltaTime;
        if (_MoveDelta >= 0.3f)
        {
            foreach (CubeMark mark in _Mark)
            {
                mark.Check();
            }
            _UpdateStamp = UpdateStampAfter;
        }
    }

    /// <summary>
    /// _Finish is called by hand because InitMove replaces it, and Next would otherwise never
    /// remove the stamp object.
    /// </summary>
    private void UpdateStampAfter()
    {
        _MoveDelta += Time.deltaTime;
        if (_MoveDelta >= 0.7f)
        {
            _Finish();
            InitMove();
        }
    }
    #endregion

    #region start
    /// <summary>
    /// Shows only the appear object for _AnimSecAppear (1 s) at the start tile, then swaps to the
    /// mesh and rolls in the start direction.
    /// </summary>
    private void InitStart()
    {
        _Update = UpdateStart;
        _Finish = FinishStart;

        Singleton<StageManager>.Instance.GetStart(out _Pos, out _Dir);

        transform.position = new Vector3(_Pos.X, 0, _Pos.Y);

        _Appear.SetActive(true);
        _Mesh.gameObject.SetActive(false);

        _Timer = 0f;
    }

    private void UpdateStart()
    {
        _Timer += Time.deltaTime;
        if (_Timer >= _AnimSecAppear)
        {
            InitMove();
            _Appear.SetActive(false);
            _Mesh.gameObject.SetActive(true);
        }
    }

    private void FinishStart()
    {

    }
    #endregion

    #region switch
    private void InitSwitch()
    {
        _Update = UpdateSwitch;
        _Finish = FinishSwitch;
    }

    /// <summary>
    /// Triggers the switch once, on the first frame, then rolls on in the same direction.
    /// </summary>
    private void UpdateSwitch()
    {
        Singleton<StageManager>.Instance.Switch(_Pos);
        InitMove();
    }

    private void FinishSwitch()
    {
    }
    #endregion

    #region turn right
    private void InitTurnRight()
    {
        _Update = UpdateTurnRight;
        _Finish = FinishTurnRight;
    }

    /// <summary>
    /// Turns the rotation root 90 degrees over half a second (rate 2), then turns _Dir right and
    /// rolls; InitMove resets _MoveDelta.
    /// </summary>
    private void UpdateTurnRight()
    {
        var before = _MoveDelta;

        _MoveDelta = Mathf.Min(_MoveDelta + Time.deltaTime * 2f, 1f);

        var d = _MoveDelta - before;

        _RotRoot.rotation = Quaternion.Euler(0f, _RotRoot.localEulerAngles.y + d * 90f, 0f);

        if (_MoveDelta >= 1f)
        {
            _Dir = Utility.TurnRightDirection(_Dir);
            InitMove();
        }
    }

    private void FinishTurnRight()
    {

    }
    #endregion

    #region warp
    private void InitWarp()
    {
        _Update = UpdateWarp;
        _Finish = FinishWarp;

        _UpdateWarp = UpdateWarpBefore;

        _WarpPos = Singleton<StageManager>.Instance.GetWarpPos(_Pos);

        _Animator.SetBool("IsWarpIn", true);
        _Animator.SetBool("IsWarpOut", false);
    }

    private void UpdateWarp()
    {
        _UpdateWarp();
    }

    private void FinishWarp()
    {
    }

    /// <summary>
    /// After warp_in has fully played, either hides the cube and fails, or drops the entrance tile
    /// if it is a falling floor and jumps to the destination. The later FloorFall(_PosOld) in Next
    /// would name the destination instead, so the entrance tile is handled here.
    /// </summary>
    private void UpdateWarpBefore()
    {
        AnimatorStateInfo stateInfo = _Animator.GetCurrentAnimatorStateInfo(0);

        if (stateInfo.IsName("warp_in"))
        {
            if (stateInfo.normalizedTime >= 1f)
            {
                if (_WarpPos.X < 0 || _WarpPos.Y < 0)
                {
                    _UpdateWarp = UpdateWarpFaild;

                    _Mesh.gameObject.SetActive(false);

                    Failed();
                }
                else
                {
                    _UpdateWarp = UpdateWarpAfter;

                    if (Singleton<StageManager>.Instance.IsFallFloor(_Pos))
                    {
                        Singleton<StageManager>.Instance.FloorFall(_Pos);
                    }

                    _Pos = _WarpPos.Clone();

                    transform.position = new Vector3(_WarpPos.X, 0, _WarpPos.Y);
                    
                    _Animator.SetBool("IsWarpIn", false);
                    _Animator.SetBool("IsWarpOut", true);
                }
            }
        }
    }

    /// <summary>
    /// After warp_out ends, clears the sub-state and rolls on from the destination tile.
    /// </summary>
    private void UpdateWarpAfter()
    {
        AnimatorStateInfo stateInfo = _Animator.GetCurrentAnimatorStateInfo(0);

        if (stateInfo.IsName("warp_out"))
        {
            if (stateInfo.normalizedTime >= 1f)
            {
                _UpdateWarp = () => { };

                transform.position = new Vector3(_WarpPos.X, 0, _WarpPos.Y);

                InitMove();
		        _Animator.SetBool("IsWarpOut", false);
            }
        }
    }

    private void UpdateWarpFaild()
    {

    }
    #endregion
    #endregion
}
