/*
 * Handles placing puzzle panels on stage cells by tap and drag, and removing placed ones. A
 * swappable _Update delegate holds the current mode. UpdateReplace taps placed panels off,
 * UpdatePut drags a preview onto a free cell and drops it, UpdateArrow asks for a direction for
 * arrow, conveyor and ghost panels, and UpdateCubeAction idles while the action runs. Panel[i].num
 * is the remaining count of each panel kind: PutObject lowers it and records the placement in
 * _PutList, while RemoveObject and RemoveAll raise it again and run the stored removal callback.
 * OnPanel starts a placement and OnCancel ends it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// パネル管理処理
/// </summary>
public class PanelManager : Singleton<PanelManager>
{
    /// <summary>
    /// パネルデータ
    /// </summary>
    public StageAsset.PanelData[] Panel { get; set; }

    /// <summary>
    /// 選択されているパネル
    /// </summary>
    public int IndexSelected { get; set; }

    /// <summary>
    /// 選択しているかのフラグ
    /// </summary>
    public bool IsSelecting { get { return IndexSelected != -1; } }

    /// <summary>
    /// パネル配置時のコールバック
    /// </summary>
    private event System.Action _PutCallback;

    /// <summary>
    /// パネル取り除き時のコールバック
    /// </summary>
    private event System.Action _RemoveCallback;

    /// <summary>
    /// 選択中のオブジェクト
    /// </summary>
    private GameObject _SelectingObject;

    /// <summary>
    /// パネルの矢印オブジェクト
    /// </summary>
    private GameObject _PanelArrow;

    /// <summary>
    /// 更新処理
    /// </summary>
    private System.Action _Update;

    /// <summary>
    /// 矢印を入力し始めた場合のインデックス
    /// </summary>
    private int _IndexArrowInputDown;

    /// <summary>
    /// 選択しているオブジェクトの座標
    /// </summary>
    private Position _SelectingObjectPos;

    /// <summary>
    /// 矢印キャンセルの判定用
    /// </summary>
    private Vector3 _ArrowCancelOldPos;

    /// <summary>
    /// 矢印キャンセルの判定用
    /// </summary>
    private float _ArrowCancelDistance;

    /// <summary>
    /// 設置済みのオブジェクトリスト
    /// </summary>
    private List<PutData> _PutList = new List<PutData>();

    /// <summary>
    /// カメラを操作しているかのフラグ
    /// </summary>
    public bool IsControlCamera { get; set; }

    /// <summary>
    /// 開始処理
    /// </summary>
    void Start()
    {
        // CreateDummyObject must run first because it looks up _PanelArrow, which Reset then
        // hides.
        CreateDummyObject();
        Reset();
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        if (UIManager.Instance.IsPopup)
        {
            // ポップアップ表示中は操作不可
            return;
        }

        _Update();

        // カメラ操作時は配置出来ないように
        if (IsControlCamera && Input.GetMouseButtonUp(0))
        {
            // The camera flag is cleared on mouse release only after _Update has run, so UpdatePut
            // still ignores that release frame.
            IsControlCamera = false;
        }
    }

    /// <summary>
    /// リセット
    /// </summary>
    public void Reset()
    {
        RemoveAll();

        // Callbacks from an earlier selection are dropped so they cannot fire after a reset.
        _PutCallback = null;
        _RemoveCallback = null;

        // 十字カーソルの初期化
        IndexSelected = -1;
        _SelectingObject = null;
        _SelectingObjectPos = null;

        // The mode follows the game state: tap-to-remove while idle, a waiting mode while the
        // action runs.
        if (!GameManager.Instance.IsAction)
        {
            _Update = UpdateReplace;
        }
        else
        {
            _Update = UpdateCubeAction;
        }

        // 矢印パネル非表示
        _PanelArrow.SetActive(false);
    }

    /// <summary>
    /// ダミーオブジェクト配置
    /// </summary>
    private void CreateDummyObject()
    {
        // One tap dummy is cloned for each cell that has a gimmick and is parented under
        // stage/set_dummy.
        GameObject setDummy = GameObject.Find("stage/set_dummy");
        GameObject objDummy = Resources.Load<GameObject>("Prefab/tap_dummy");

        // i walks rows along world z and j walks columns along x, so cell Position(j, i) sits at
        // world (j, 0, i); for example, column 2, row 4 is at (2, 0, 4).
        for (int i = 0; i < Define.FLOOR_Y; i++)
        {
            for (int j = 0; j < Define.FLOOR_X; j++)
            {
                // Cells with no gimmick get no tap dummy, so the raycast finds nothing to hit
                // there.
                if (StageManager.Instance.GetGimmick(new Position(j, i)) == Define.Gimmick.None)
                {
                    continue;
                }

                // ギミックがあると配置してくる
                GameObject dummyClone = Instantiate(objDummy, new Vector3(j, 0, i), Quaternion.identity);
                dummyClone.transform.parent = setDummy.transform;
            }
        }

        // パネルの矢印
        _PanelArrow = GameObject.Find("stage/panel_arrow");
        // The arrow set is hidden as a whole while each child arrow is switched on, so showing the
        // parent later shows all of its arrows.
        _PanelArrow.SetActive(false);
        for (int i = 0; i < _PanelArrow.transform.childCount; i++)
        {
            _PanelArrow.transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// パネルを選んだ時
    /// </summary>
    /// <param name="index">インデックス</param>
    /// <param name="cb_add">パネルを置いたときのコールバック</param>
    /// <param name="cb_remove">パネル取り除いたときのコールバック</param>
    public void OnPanel(int index, System.Action cb_add, System.Action cb_remove)
    {
        // 選んたのを的確に
        IndexSelected = index;

        // 選択したパネルをを配置可能にする
        CreatePutObject();

        // コールバック設定
        _PutCallback = cb_add;
        // Callbacks are stored after the preview is made; PutDecide passes them back in when more
        // panels of this kind remain.
        _RemoveCallback = cb_remove;
    }

    /// <summary>
    /// 選択を解除
    /// </summary>
    public void OnCancel()
    {
        // Destroys only the unplaced preview; placed panels stay in _PutList.
        DestroyObject(_SelectingObject);
        IndexSelected = -1;
        _SelectingObject = null;
        _Update = UpdateReplace;

        // 矢印パネルを非表示に
        _PanelArrow.SetActive(false);

        // スロットを戻す
        if(_RemoveCallback != null)
        {
            // Lets the caller restore its slot; both callbacks are then dropped so a later
            // placement cannot call them.
            _RemoveCallback();
        }

        _PutCallback = null;
        _RemoveCallback = null;

        if(GameManager.Instance.IsAction)
        {
            _Update = UpdateCubeAction;
        }

        // フロアを元に戻す
        RestoreFloorState();
    }

    /// <summary>
    /// パネル配置オブジェクトの作成
    /// </summary>
    private void CreatePutObject()
    {
        // セットしているパネルを追加する親オブジェクト
        GameObject setPanel = GameObject.Find("stage/set");

        // 選択したパネルのオブジェクトをセットする
        GameObject objPanel = null;
        // IndexSelected serves both as the Panel array index and as a Define.Panel value, so the
        // two orders must match.
        switch ((Define.Panel)IndexSelected)
        {
            case Define.Panel.Arrow:
                objPanel = Resources.Load<GameObject>(Define.PATH_PREFAB_ARROW);
                break;
            case Define.Panel.Conveyor:
                objPanel = Resources.Load<GameObject>(Define.PATH_PREFAB_CONVEYOR);
                break;
            case Define.Panel.Warp:
                objPanel = Resources.Load<GameObject>(Define.PATH_PREFAB_WARP);
                break;
            case Define.Panel.TurnRight:
                objPanel = Resources.Load<GameObject>(Define.PATH_PREFAB_TURN_RIGHT);
                break;
            case Define.Panel.Ghost:
                objPanel = Resources.Load<GameObject>(Define.PATH_PREFAB_GHOST);
                break;
            case Define.Panel.Stamp:
                objPanel = Resources.Load<GameObject>(Define.PATH_PREFAB_STAMP);
                break;
        }

        // The preview starts inactive and is shown only once the pointer is over a cell that
        // accepts it.
        _SelectingObject = Instantiate(objPanel);
        _SelectingObject.transform.parent = setPanel.transform;
        _SelectingObject.SetActive(false);

        // 更新を配置する処理に
        _Update = UpdatePut;
    }

    /// <summary>
    /// 配置時処理
    /// </summary>
    private void UpdatePut()
    {
        // Starting the action cancels a pending placement and returns the panel to its slot
        // through OnCancel.
        if (GameManager.Instance.IsAction)
        {
            OnCancel();
            return;
        }

        // Nothing is placed while the camera is being moved or a UI button is being pressed.
        if (IsControlCamera)
        {
            return;
        }

        if (UIManager.Instance.IsButtonControl)
        {
            return;
        }

        // A second finger means pinch or pan, so the preview is hidden and its cell restored
        // until one finger is left.
        if (Input.touchCount >= 2)
        {
            // 2本指で操作中
            _SelectingObject.SetActive(false);
            RestoreFloorState();
            _PanelArrow.SetActive(false);
            return;
        }

        // マウス位置
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();

        // 選択パネルの配置
        System.Action putSelectCommon = () =>
        {
            // putSelectCommon runs on release. Directional panels move to UpdateArrow to pick a
            // direction, and the other kinds are placed at once through PutDecide.
            if (_SelectingObject != null && _SelectingObject.activeSelf)
            {
                Define.Gimmick gimmick = Define.Gimmick.Invalid;

                switch ((Define.Panel)IndexSelected)
                {
                    case Define.Panel.Arrow:
                    case Define.Panel.Conveyor:
                    case Define.Panel.Ghost:
                        _Update = UpdateArrow;
                        SetTutorialArrowMaterial();
                        SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
                        break;
                    case Define.Panel.Stamp:
                        gimmick = Define.Gimmick.Stamp;
                        break;
                    case Define.Panel.TurnRight:
                        gimmick = Define.Gimmick.TurnRight;
                        break;
                    case Define.Panel.Warp:
                        gimmick = Define.Gimmick.Warp;
                        break;
                }
                
                // Invalid here means a direction is still pending, so the cell highlight is kept
                // if the preview is still on that cell and cleared otherwise.
                if (gimmick != Define.Gimmick.Invalid)
                {
                    PutDecide(gimmick);
                }
                else
                {
                    // フロアの状態を戻す
                    Position p = new Position((int)_SelectingObject.transform.position.x, (int)_SelectingObject.transform.position.z);
                    if (p != _SelectingObjectPos)
                    {
                        RestoreFloorState();
                        _SelectingObjectPos = null;
                    }
                }
            }
            else
            {
                // A missing or hidden preview is destroyed and the tracked cell forgotten.
                DestroyObject(_SelectingObject);
                _SelectingObject = null;
                _SelectingObjectPos = null;
            }
        };

        // マウス位置からレイが出てヒットしたら
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, (int)Define.Layout.PanelArea))
        {
            // The cell is read from the hit object's position cast to ints; for example, x 3.0 and
            // z 5.0 give (3, 5).
            GameObject hitObj = hit.collider.gameObject;
            Position pos = new Position((int)hitObj.transform.position.x, (int)hitObj.transform.position.z);
            if (hitObj.name.Equals("GamePanel"))
            {
                // 矢印までだと判定したくないのでここで抜ける
                return;
            }

            if (TutorialManager.Instance.IsTutorial)
            {
                if (TutorialManager.Instance.CurrentCmd == TutorialCommand.Cmd.PutParts)
                {
                    // In the tutorial the current parameter is an int pair {x, y}, and only that
                    // cell takes the preview.
                    int[] param = (int[])TutorialManager.Instance.CurrentParam;
                    Position paramPos = new Position(param[0], param[1]);

                    if (pos == paramPos)
                    {
                        if (Input.GetMouseButtonUp(0))
                        {
                            // Releasing on the requested cell ends the tutorial step and places
                            // the panel there.
                            TutorialManager.Instance.IsEndAction = true;
                            _SelectingObject.SetActive(true);
                            _SelectingObject.transform.position = new Vector3(pos.X, 0, pos.Y);
                            putSelectCommon();
                        }
                        else if (Input.GetMouseButton(0))
                        {
                            // マウス位置の場所にオブジェクトをセット
                            _SelectingObject.SetActive(true);
                            _SelectingObject.transform.position = new Vector3(pos.X, 0, pos.Y);

                            if (pos != _SelectingObjectPos)
                            {
                                // フロアの状態を変更
                                StageManager.Instance.ChangeFloorState(pos, true);
                                // The new cell is marked first, then RestoreFloorState clears the
                                // previously tracked cell, and only then is the new cell stored.
                                // Storing it first would make the restore clear the new cell.
                                RestoreFloorState();
                                _SelectingObjectPos = pos.Clone();
                            }
                        }
                    }
                    else
                    {
                        // Off the tutorial cell the preview is hidden and nothing else is checked.
                        _SelectingObject.SetActive(false);
                        return;
                    }
                }
            }
            else
            {
                // On a free cell, holding moves the preview and highlight there, and releasing
                // places the panel.
                if (StageManager.Instance.CanPutPanel(pos))
                {
                    // パネルを配置できるなら
                    if (Input.GetMouseButton(0))
                    {
                        // マウス位置の場所にオブジェクトをセット
                        _SelectingObject.SetActive(true);
                        _SelectingObject.transform.position = new Vector3(pos.X, 0, pos.Y);

                        if (pos != _SelectingObjectPos)
                        {
                            // フロアの状態を変更
                            StageManager.Instance.ChangeFloorState(pos, true);
                            RestoreFloorState();

                            _SelectingObjectPos = pos.Clone();
                        }
                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        // マウス位置の場所にオブジェクトをセット
                        _SelectingObject.SetActive(true);
                        _SelectingObject.transform.position = new Vector3(pos.X, 0, pos.Y);

                        putSelectCommon();
                    }
                }
                else if (StageManager.Instance.IsPutPanel(pos))
                {
                    // パネルが配置されて居て何もしてないなら
                    if (_SelectingObject == null || _SelectingObject.activeSelf == false)
                    {
                        // クリックしたらパネルを取る
                        if (Input.GetMouseButtonUp(0))
                        {
                            // パネルを取り除く
                            StageManager.Instance.RemovePanel(pos);
                            // A tap with no visible preview on a placed panel removes it, and
                            // IndexSelected becomes that panel's index while _Update stays
                            // UpdatePut.
                            IndexSelected = RemoveObject(pos);

                            SoundManager.Instance.PlaySe(SoundManager.Se.Cancel);
                        }
                    }
                    else
                    {
                        // パネルが選択されていれば配置できる
                        if (Input.GetMouseButtonUp(0))
                        {
                            if (_SelectingObject != null && _SelectingObject.activeSelf)
                            {
                                putSelectCommon();
                            }
                        }
                    }
                }
                else
                {
                    // パネルが選択されていれば配置できる
                    if (Input.GetMouseButtonUp(0))
                    {
                        // Releasing over any other cell with a visible preview places the panel at
                        // the preview's last cell, not at the tapped one.
                        if (_SelectingObject != null && _SelectingObject.activeSelf)
                        {
                            putSelectCommon();
                        }
                    }
                }
            }
        }
        else
        {
            // 壁などの外に置けるなら
            if (Input.GetMouseButtonUp(0))
            {
                // Releasing off the panel area likewise drops the preview at its last valid cell.
                if (_SelectingObject != null && _SelectingObject.activeSelf)
                {
                    // パネルが選択されていれば配置できる
                    putSelectCommon();

                    // In the tutorial this drop also completes the current step.
                    if (TutorialManager.Instance.IsTutorial)
                    {
                        TutorialManager.Instance.IsEndAction = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the direction for an arrow, conveyor or ghost panel. Press and release must land on
    /// the same arrow, and a short tap elsewhere goes back to UpdatePut.
    /// </summary>
    private void UpdateArrow()
    {
        if (GameManager.Instance.IsAction)
        {
            OnCancel();
            return;
        }

        if (!_PanelArrow.activeSelf)
        {
            // On its first frame the arrow set is moved over the preview and keeps its own height.
            _PanelArrow.SetActive(true);
            Vector3 pos = _PanelArrow.transform.position;
            pos.x = _SelectingObject.transform.position.x;
            pos.z = _SelectingObject.transform.position.z;
            _PanelArrow.transform.position = pos;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();

        // Only colliders on the ArrowPanel layer count as arrow taps.
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, (int)Define.Layout.ArrowPanel))
        {
            if (Input.GetMouseButtonUp(0))
            {
                // The names up, right, down and left map to 0 to 3; any other name leaves -1,
                // which blocks placement.
                int dir = -1;
                switch (hit.collider.gameObject.name)
                {
                    case "up":
                        dir = 0;
                        break;
                    case "right":
                        dir = 1;
                        break;
                    case "down":
                        dir = 2;
                        break;
                    case "left":
                        dir = 3;
                        break;
                }

                Define.Gimmick gmk = Define.Gimmick.Invalid;
                switch ((Define.Panel)IndexSelected)
                {
                    case Define.Panel.Arrow:
                        // Gimmick values for each panel kind must be laid out as Up, Right, Down,
                        // Left in that order, so adding dir (0 to 3) selects the direction, e.g.
                        // ArrowUp + 2 gives the Down value.
                        gmk = Define.Gimmick.ArrowUp + dir;
                        break;
                    case Define.Panel.Conveyor:
                        gmk = Define.Gimmick.ConveyorUp + dir;
                        break;
                    case Define.Panel.Ghost:
                        gmk = Define.Gimmick.GhostUp + dir;
                        break;
                }

                if (TutorialManager.Instance.IsTutorial)
                {
                    // In the tutorial only the requested direction counts, and it is accepted on
                    // release without a matching press.
                    if (TutorialManager.Instance.CurrentCmd == TutorialCommand.Cmd.TapArrow && dir == (int)(Define.Direction)TutorialManager.Instance.CurrentParam)
                    {
                        TutorialManager.Instance.IsEndAction = true;
                        // Setting the press index here lets the check below pass in the same
                        // frame.
                        _IndexArrowInputDown = dir;
                    }
                    else
                    {
                        dir = -1;
                    }
                }
                

                // Confirms only when the release lands on the arrow that was pressed. The first
                // child is then turned dir times 90 degrees about the vertical axis; for example,
                // left (3) gives 270.
                if (dir >= 0 && _IndexArrowInputDown == dir)
                {
                    // 矢印オブジェクトを回転させる
                    _SelectingObject.transform.GetChild(0).rotation = Quaternion.AngleAxis(dir * 90, Vector3.up);

                    // 矢印を見えなくする
                    _PanelArrow.SetActive(false);

                    // 配置を最終決定
                    PutDecide(gmk);

                    _IndexArrowInputDown = -1;
                }
            }
            else if(Input.GetMouseButtonDown(0))
            {
                // A press records the arrow it started on, or -1 if it hit another object on that
                // layer.
                _IndexArrowInputDown = -1;
                switch (hit.collider.gameObject.name)
                {
                    case "up":
                        _IndexArrowInputDown = 0;
                        break;
                    case "right":
                        _IndexArrowInputDown = 1;
                        break;
                    case "down":
                        _IndexArrowInputDown = 2;
                        break;
                    case "left":
                        _IndexArrowInputDown = 3;
                        break;
                }
            }
        }
        else if (TutorialManager.Instance.IsTutorial)
        {
            // While no arrow is hit during the tutorial, the requested arrow is highlighted.
            if (TutorialManager.Instance.CurrentCmd == TutorialCommand.Cmd.TapArrow)
            {
                SetTutorialArrowMaterial((Define.Direction)TutorialManager.Instance.CurrentParam);
            }
        }
        else
        {
            // ドラック判定用途
            if (Input.GetMouseButtonDown(0))
            {
                // Pointer travel in pixels is summed while the button is held, and a release
                // counts as a tap only at 10 or less; for example, moves of 4 and 5 total 9.
                _ArrowCancelDistance = 0;
                _ArrowCancelOldPos = Input.mousePosition;
            }
            else if (Input.GetMouseButton(0))
            {
                _ArrowCancelDistance += Vector3.Distance(_ArrowCancelOldPos, Input.mousePosition);
                _ArrowCancelOldPos = Input.mousePosition;
            }
            else if (Input.GetMouseButtonUp(0) && _ArrowCancelDistance <= 10.0f)
            {
                // 矢印のオブジェクト以外を押したら矢印の選択を解除
                if (!Physics.Raycast(ray, out hit, float.PositiveInfinity, (int)Define.Layout.PanelUI))
                {
                    // A tap that misses the PanelUI layer leaves direction choice. The preview is
                    // hidden but neither placed nor destroyed, the mode returns to UpdatePut and
                    // the cell highlight is cleared.
                    _SelectingObject.SetActive(false);
                    _Update = UpdatePut;
                    _PanelArrow.SetActive(false);

                    // フロアの状態を戻す
                    RestoreFloorState();

                    SoundManager.Instance.PlaySe(SoundManager.Se.Cancel);
                }
            }
        }

        // マウス離したらなくす
        if (Input.GetMouseButtonUp(0))
        {
            // Clearing on every release means each confirmation needs a fresh press.
            _IndexArrowInputDown = -1;
        }
    }

    /// <summary>
    /// 設置時の共通処理
    /// </summary>
    /// <param name="type">ギミックタイプ</param>
    private void PutDecide(Define.Gimmick type)
    {
        // floorにオブジェクトの位置を知らせる
        Position pos = new Position((int)_SelectingObject.transform.position.x, (int)_SelectingObject.transform.position.z);
        // The stage learns the gimmick at the preview's cell before the placement is recorded and
        // the count lowered.
        StageManager.Instance.PutPanel(type, pos);

        // Scriptにオブジェクトをセット
        PutObject(IndexSelected, pos, _SelectingObject, _RemoveCallback);

        // コールバック呼び出し
        if (_PutCallback != null)
        {
            _PutCallback();
        }
        // With panels of this kind left, OnPanel makes a new preview with the same callbacks,
        // while the placed object stays in _PutList. For example, num 2 becomes 1 and selection
        // goes on, but num 1 becomes 0 and selection ends.
        if (Panel[IndexSelected].num > 0)
        {
            OnPanel(IndexSelected, _PutCallback, _RemoveCallback);
        }
        else
        {
            if (_RemoveCallback != null)
            {
                // With none left, the caller's removal callback runs and the manager returns to
                // tap-to-remove mode.
                _RemoveCallback();
            }

            _Update = UpdateReplace;
            IndexSelected = -1;
            _PutCallback = null;
            _RemoveCallback = null;
            _SelectingObject = null;
        }

        // フロアを元に戻す
        if (pos != _SelectingObjectPos)
        {
            // When the panel landed on the highlighted cell, the highlight is not cleared and only
            // the tracked position is forgotten.
            RestoreFloorState();
        }

        _SelectingObjectPos = null;

        // 決定音再生
        SoundManager.Instance.PlaySe(SoundManager.Se.PutObject);
    }

    /// <summary>
    /// 配置済みのオブジェクトを取除く処理
    /// </summary>
    private void UpdateReplace()
    {
        // Removal is disabled during the tutorial.
        if (TutorialManager.Instance.IsTutorial)
        {
            return;
        }

        if (GameManager.Instance.IsAction)
        {
            OnCancel();
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, (int)Define.Layout.PanelArea))
        {
            if (Input.GetMouseButtonUp(0))
            {
                GameObject hitObj = hit.collider.gameObject;
                if(hitObj.name.Equals("GamePanel"))
                {
                    return;
                }
                Position pos = new Position((int)hitObj.transform.position.x, (int)hitObj.transform.position.z);

                // Tapping a placed panel removes it from the stage and returns it to its count.
                if (StageManager.Instance.IsPutPanel(pos))
                {
                    // 選択を解除
                    StageManager.Instance.RemovePanel(pos);
                    IndexSelected = RemoveObject(pos);

                    SoundManager.Instance.PlaySe(SoundManager.Se.Cancel);
                }
            }
        }
    }

    /// <summary>
    /// キューブ動作時の動き
    /// </summary>
    private void UpdateCubeAction()
    {
        // Idles until the action ends, then switches back to tap-to-remove.
        if (!GameManager.Instance.IsAction)
        {
            _Update = UpdateReplace;
            return;
        }
    }

    /// <summary>
    /// チュートリアル中の矢印強調
    /// </summary>
    private void SetTutorialArrowMaterial(Define.Direction dir = Define.Direction.Max)
    {
        // The default Max matches no arrow, so every arrow gets the off material.
        if (!TutorialManager.Instance.IsTutorial)
        {
            return;
        }

        // loopDir starts at Up and steps once per name, so this list must follow the
        // Define.Direction order.
        string[] els = { "up", "right", "down", "left" };
        Define.Direction loopDir = Define.Direction.Up;
        foreach (var el in els)
        {
            // Each arrow is found by its child name under the arrow set.
            Transform trans = _PanelArrow.transform.FindChild(el);

            if (loopDir == dir)
            {
                // 何か押されたらオブジェクトを光らす
                string matOnStr = Define.PATH_MAT_ARROW_ON.Substring(Define.PATH_MAT_ARROW_ON.LastIndexOf("/") + 1);
                // The file name after the last slash of the material path is searched for in the
                // current material name, so a material is loaded and assigned only when a
                // different one is in place.
                if (trans.GetComponent<MeshRenderer>().material.name.IndexOf(matOnStr) < 0)
                {
                    Material matCode = Resources.Load<Material>(Define.PATH_MAT_ARROW_ON);
                    trans.GetComponent<MeshRenderer>().material = matCode;
                }
            }
            else
            {
                string matOffStr = Define.PATH_MAT_ARROW_OFF.Substring(Define.PATH_MAT_ARROW_OFF.LastIndexOf("/") + 1);
                if (trans.GetComponent<MeshRenderer>().material.name.IndexOf(matOffStr) < 0)
                {
                    Material matCode = Resources.Load<Material>(Define.PATH_MAT_ARROW_OFF);
                    trans.GetComponent<MeshRenderer>().material = matCode;
                }
            }

            loopDir += 1;
        }
    }

    /// <summary>
    /// フロアの状態を戻す
    /// </summary>
    private void RestoreFloorState()
    {
        // Does nothing when no cell is tracked; otherwise it unmarks that cell and forgets it.
        if (_SelectingObjectPos != null)
        {
            StageManager.Instance.ChangeFloorState(_SelectingObjectPos, false);
            _SelectingObjectPos = null;
        }
    }

    /// <summary>
    /// 設置したオブジェクトを登録
    /// </summary>
    /// <param name="index">パネルインデックス(PanelData配列)</param>
    /// <param name="pos">座標</param>
    /// <param name="obj">ゲームオブジェクト</param>
    public void PutObject(int index, Position pos, GameObject obj, System.Action cb = null)
    {
        // Lowers the remaining count of the kind and records the object so that removal can give
        // it back.
        Panel[index].num--;
        _PutList.Add(new PutData(index, pos, obj, cb));
    }

    /// <summary>
    /// 設置したオブジェクトを取り除く
    /// </summary>
    /// <param name="pos">座標</param>
    /// <returns>PanelDataのインデックス</returns>
    private int RemoveObject(Position pos)
    {
        // The first placement recorded at this position is taken.
        IEnumerable<PutData> query = _PutList.Where(q => q.Pos == pos);
        PutData putData = query.First();
        int index = -1;

        if (putData != null)
        {
            // Gives the panel back to its count, runs its removal callback and destroys the
            // object. The returned kind index becomes the selection in both callers.
            Panel[putData.IndexPanel].num++;
            if (putData.RemoveCallback != null)
            {
                putData.RemoveCallback();
            }

            index = putData.IndexPanel;

            // オブジェクト破棄
            DestroyObject(putData.Obj);

            // リストから削除
            _PutList.Remove(putData);
            putData = null;
        }

        return index;
    }

    /// <summary>
    /// 設置したオブジェクトを全て取り除く
    /// </summary>
    private void RemoveAll()
    {
        // Every placement is undone in turn, and the list is replaced afterwards rather than
        // changed inside the loop.
        foreach (var put in _PutList)
        {
            Panel[put.IndexPanel].num++;
            if (put.RemoveCallback != null)
            {
                put.RemoveCallback();
            }

            if (put.Obj != null)
            {
                // オブジェクト破棄
                DestroyObject(put.Obj);
            }
        }

        _PutList = new List<PutData>();
    }

    /// <summary>
    /// 設置したパネル情報
    /// </summary>
    private class PutData
    {
        /// <summary>
        /// Record of one placement: the panel kind's index, its cell, the spawned object and the
        /// callback to run when it is removed.
        /// </summary>
        public PutData(int index, Position pos, GameObject obj, System.Action cb)
        {
            IndexPanel = index;
            Pos = pos;
            Obj = obj;
            RemoveCallback = cb;
        }

        /// <summary>
        /// パネルインデックス(PanelData配列)
        /// </summary>
        public int IndexPanel { get; set; }

        /// <summary>
        /// 座標
        /// </summary>
        public Position Pos { get; set; }

        /// <summary>
        /// ゲームオブジェクト
        /// </summary>
        public GameObject Obj { get; set; }

        /// <summary>
        /// パネル取り除き時のコールバック
        /// </summary>
        public System.Action RemoveCallback { get; set; }
    }
}
