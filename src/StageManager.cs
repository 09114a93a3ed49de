/*
 * Builds and runs the puzzle floor for one stage: it loads the stage asset, keeps several
 * Define.Gimmick grids indexed [y, x], and spawns prefab objects for them under "stage/set".
 * _StageSource is the loaded layout, _PutSource holds panels the player placed (Invalid meaning
 * none), _HintSource holds the hint panels, and _Stage is the live grid that gameplay reads and
 * changes. Awake runs InitStage, InitPutPanel and CreateStage in that order, and ResetStage
 * repeats that sequence. Restore skips InitPutPanel and overlays _PutSource, so placed panels come
 * back.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageManager : Singleton< StageManager >
{
	/// <summary>
	/// Static so that a value set before the scene loads survives into Awake; -1 keeps the StageNo
	/// set on the component.
	/// </summary>
	public static int StageNoNext = -1;

	public int StageNo;
	public bool IsStamp { get; set; }
	public bool IsBombCube { get; set; }

	private Define.Gimmick[,] _StageSource;
	private Define.Gimmick[,] _PutSource;
	private Define.Gimmick[,] _HintSource;
	private Define.Gimmick[,] _Stage;

	private List< SwitchData > _Switch;

	private List< TransparentData > _Transparent;

	/// <summary>
	/// Returns a copy, so callers cannot change the loaded layout.
	/// </summary>
	public Define.Gimmick[,] StageSource { get { return (Define.Gimmick[,]) _StageSource.Clone(); } }

	/// <summary>
	/// Per-switch state; Switch turns one on per call and then checks whether all of them are on.
	/// </summary>
	class SwitchData
	{
		public SwitchData( int x, int y )
		{
			IsOn = false;
			Pos = new Position( x, y );
		}

		public bool IsOn { get; set; }
		public Position Pos { get; set; }
		public Animator Anim { get; set; }
	}

	class TransparentData
	{
		private GameObject _Object;

		public TransparentData( GameObject obj, Position pos )
		{
			Pos = pos;

			_Object = obj;
		}

		public Position Pos { get; set; }

		/// <summary>
		/// Hides the transparent-floor object; Switch turns the real floor tile on separately.
		/// </summary>
		public void Appear()
		{
			_Object.SetActive( false );
		}
	}

	void Awake()
	{
		if( StageNoNext != -1 )
		{
			StageNo = StageNoNext;
		}

		// ステージ情報初期化.
		_StageSource = new Define.Gimmick[ Define.FLOOR_Y, Define.FLOOR_X ];
		_HintSource = new Define.Gimmick[ Define.FLOOR_Y, Define.FLOOR_X ];
		
		for( int y = 0; y < Define.FLOOR_Y; y++ )
		{
			for( int x = 0; x < Define.FLOOR_X; x++ )
			{
				_StageSource[ y, x ] = Define.Gimmick.Normal;
				_HintSource[ y, x ] = Define.Gimmick.Invalid;
			}
		}

		// ステージデータロード.
		StageAsset asset = Resources.Load< StageAsset >( string.Format( "Stage/stage{0}", StageNo ) );
		if( asset != null )
		{
			for( int y = 0; y < Define.FLOOR_Y; y++ )
			{
				for( int x = 0; x < Define.FLOOR_X; x++ )
				{
					// Floor is a flat row-major array; for example, cell x 3, y 2 reads index 2 *
					// FLOOR_X + 3.
					_StageSource[ y, x ] = asset.Data.Floor[ y * Define.FLOOR_X + x ].Type;
				}
			}
			// スタンプか否か.
			IsStamp = ( asset.Data.Panel[ (int)( Define.Panel.Stamp ) ].num > 0 );
			// CreateStage overrides this flag from whichever start variant the layout contains.
			IsBombCube = asset.Data.IsBombCube;
			Singleton< PanelManager >.Instance.Panel = (StageAsset.PanelData[]) asset.Data.Panel.Clone();
		}
		else
		{
			// A missing asset falls back to stage 0. StageNo is reset as well, so the play counter
			// and the label refer to the stage actually shown.
			StageNo = 0;
			asset = Resources.Load< StageAsset >( string.Format( "Stage/stage{0}", StageNo ) );
			for( int y = 0; y < Define.FLOOR_Y; y++ )
			{
				for( int x = 0; x < Define.FLOOR_X; x++ )
				{
					_StageSource[ y, x ] = asset.Data.Floor[ y * Define.FLOOR_X + x ].Type;
				}
			}
			// スタンプか否か.
			IsStamp = ( asset.Data.Panel[ (int)( Define.Panel.Stamp ) ].num > 0 );
			IsBombCube = asset.Data.IsBombCube;
			Singleton< PanelManager >.Instance.Panel = (StageAsset.PanelData[]) asset.Data.Panel.Clone();
		}

		// ヒントデータ.
		foreach( StageAsset.HintData d in asset.Data.Hint )
		{
			_HintSource[ d.Pos.Y, d.Pos.X ] = d.Type;
		}

		// ステージ生成.
		InitStage();

		// パネル配置
		InitPutPanel();

		// 作成.
		CreateStage();
	}

	void Start()
	{
		// Counts one play for this stage each time the stage scene starts.
		if( Singleton< StageDatabase >.Instance != null )
		{
			Singleton< StageDatabase >.Instance.AddPlay( StageNo );
		}

		AdInterstitial.ResetCount();
	}

	void Update()
	{
	}

	// 指定した位置のギミック.
	public Define.Gimmick GetGimmick( Position pos )
	{
		// Reads the live grid, so placed panels and dropped floors show up here. Out-of-range
		// positions read as None, the same as a hole.
		if( pos.IsValid() )
		{
			return _Stage[ pos.Y, pos.X ];
		}
		return Define.Gimmick.None;
	}

	// 指定した位置の床が、落ちる床か.
	public bool IsFallFloor( Position pos )
	{
		if( pos.IsValid() )
		{
			// Reads the source layout, so a Fall cell stays true even after a panel is placed on
			// it or the floor has dropped.
			return ( _StageSource[ pos.Y, pos.X ] == Define.Gimmick.Fall );
		}
		return false;
	}

	// 指定した位置にパネルが置かれているか.
	public bool IsPutPanel( Position pos )
	{
		// No bounds check is made, so pos must lie inside the grid. Start, Goal, Switch and
		// DontPut cells are not counted as panels.
		switch( _Stage[ pos.Y, pos.X ] )
		{
			case Define.Gimmick.ConveyorUp:
			case Define.Gimmick.ConveyorRight:
			case Define.Gimmick.ConveyorDown:
			case Define.Gimmick.ConveyorLeft:
			case Define.Gimmick.ArrowUp:
			case Define.Gimmick.ArrowRight:
			case Define.Gimmick.ArrowDown:
			case Define.Gimmick.ArrowLeft:
			case Define.Gimmick.Warp:
			case Define.Gimmick.TurnRight:
			case Define.Gimmick.GhostUp:
			case Define.Gimmick.GhostRight:
			case Define.Gimmick.GhostDown:
			case Define.Gimmick.GhostLeft:
			case Define.Gimmick.Stamp:
				return true;
		}

		return false;
	}

	// ステージ初期化.
	public void InitStage()
	{
		// 床.
		for( int y = 0; y < Define.FLOOR_Y; y++ )
		{
			// Re-enables every floor tile, because CreateStage hides the tiles under None, Fall
			// and Transparent cells.
			for( int x = 0; x < Define.FLOOR_X; x++ )
			{
				GameObject o = GetFloorObject( new Position( x, y ) );
				o.SetActive( true );
			}
		}

		// 削除
		GameObject root = GameObject.Find( "stage/set" );
		// Destroy is deferred to the end of the frame, so the child count and the indices stay
		// stable while this loop runs.
		for( int i = 0; i < root.transform.childCount; i++ )
		{
			GameObject.DestroyObject( root.transform.GetChild( i ).gameObject );
		}

		// キューブ削除.
		GameObject[] cubes = GameObject.FindGameObjectsWithTag( Define.Tag.Cube.ToString() );
		foreach( GameObject cube in cubes )
		{
			GameObject.DestroyObject( cube );
		}

		// スイッチ初期化.
		_Switch = new List< SwitchData >();
		_Transparent = new List< TransparentData >();
	}

	// 置けるパネルの配置初期化.
	private void InitPutPanel()
	{
		_PutSource = new Define.Gimmick[ Define.FLOOR_Y, Define.FLOOR_X ];

		// パネル配置情報初期化.
		for( int y = 0; y < Define.FLOOR_Y; y++ )
		{
			for( int x = 0; x < Define.FLOOR_X; x++ )
			{
				// Invalid marks an empty cell, which CreateStage skips when this grid is used as
				// an overlay. Every floor tile also returns to its unput state.
				_PutSource[ y, x ] = Define.Gimmick.Invalid;

				ChangeFloorState(
					new Position( x, y ),
					false
				);
			}
		}
	}

	// ステージオブジェクトおよび内部データ生成.
	private void CreateStage( Define.Gimmick[,] src = null )
	{
		// _Stage always starts as a copy of the source layout.
		_Stage = (Define.Gimmick[,]) _StageSource.Clone();

		// All spawned objects are parented here so that InitStage can clear them in one pass.
		GameObject Root = GameObject.Find( "stage/set" );

		GameObject prStart     = (GameObject) Resources.Load( Define.PATH_PREFAB_START );
		GameObject prGoal      = (GameObject) Resources.Load( Define.PATH_PREFAB_GOAL );
		GameObject prGoalStamp = (GameObject) Resources.Load( Define.PATH_PREFAB_GOAL_STAMP );
		GameObject prArrow     = (GameObject) Resources.Load( Define.PATH_PREFAB_ARROW );
		GameObject prConveyor  = (GameObject) Resources.Load( Define.PATH_PREFAB_CONVEYOR );
		GameObject prTurnRight = (GameObject) Resources.Load( Define.PATH_PREFAB_TURN_RIGHT );
		GameObject prSwitch    = (GameObject) Resources.Load( Define.PATH_PREFAB_SWITCH );
		GameObject prWarp      = (GameObject) Resources.Load( Define.PATH_PREFAB_WARP );
		GameObject prDontPut   = (GameObject) Resources.Load( Define.PATH_PREFAB_DONTPUT );
		GameObject prGhost     = (GameObject) Resources.Load( Define.PATH_PREFAB_GHOST );
		GameObject prStamp     = (GameObject) Resources.Load( Define.PATH_PREFAB_STAMP );
		GameObject prFall      = (GameObject) Resources.Load( Define.PATH_PREFAB_FALL );
		GameObject prTransparent = (GameObject) Resources.Load( Define.PATH_PREFAB_TRANSPARENT );

		for( int y = 0; y < Define.FLOOR_Y; y++ )
		{
			for( int x = 0; x < Define.FLOOR_X; x++ )
			{
				// 置いたパネルの場合は、入れ替える.
				if( src != null )
				{
					// Invalid overlay cells are skipped entirely: nothing is spawned and the floor
					// keeps its earlier state. Any other value replaces the source value in
					// _Stage, so the result is the source overlaid with src alone.
					if( src[ y, x ] == Define.Gimmick.Invalid )
					{
						continue;
					}
					_Stage[ y, x ] = src[ y, x ];
				}

				Position charaPos = new Position( x, y );

				GameObject o = GetFloorObject( charaPos );
				// Grid x maps to world x and grid y to world z, one unit per cell; FloorFall
				// depends on this when it matches objects by position.
				Vector3 pos = new Vector3( x, 0.0f, y );

				switch( _Stage[ y, x ] )
				{
					// 右回転.
					case Define.Gimmick.TurnRight:
					{
						GameObject o2 = Instantiate( prTurnRight, pos, Quaternion.identity );
						o2.transform.parent = Root.transform;
						Singleton< PanelManager >.Instance.PutObject( (int) Define.Panel.TurnRight, charaPos, o2 );
						ChangeFloorState( o, true );
						break;
					}
					// 矢印.
					case Define.Gimmick.ArrowUp:
					case Define.Gimmick.ArrowRight:
					case Define.Gimmick.ArrowDown:
					case Define.Gimmick.ArrowLeft:
					{
						GameObject o2 = Instantiate( prArrow, pos, Quaternion.identity );
						o2.transform.parent = Root.transform;
						// The rotation is the offset from ArrowUp times 90 degrees about Y, so the
						// four Arrow values must stay consecutive; for example, an offset of 2
						// turns the object 180 degrees. Conveyor, Ghost and Start cells use the
						// same scheme.
						o2.transform.GetChild(0).rotation = Quaternion.AngleAxis( ( (int) _Stage[ y, x ] - (int) Define.Gimmick.ArrowUp ) * 90.0f, Vector3.up );
						// Layout and overlay panels are handed to PanelManager.PutObject along
						// with their panel type, cell and spawned object.
						Singleton< PanelManager >.Instance.PutObject( (int) Define.Panel.Arrow, charaPos, o2 );
						ChangeFloorState( o, true );
						break;
					}
					// ゴール.
					case Define.Gimmick.Goal:
					{
						GameObject o2;
						if( IsStamp )
						{
							o2 = Instantiate( prGoalStamp, pos, Quaternion.identity );
						}
						else
						{
							o2 = Instantiate( prGoal, pos, Quaternion.identity );
						}
						o2.transform.parent = Root.transform;
						ChangeFloorState( o, true );
						break;
					}
					// 置けないパネル.
					case Define.Gimmick.DontPut:
					{
						GameObject o2 = Instantiate( prDontPut, pos, Quaternion.identity );
						o2.transform.parent = Root.transform;
						ChangeFloorState( o, true );
						break;
					}
					// 普通.
					case Define.Gimmick.Normal:
					{
						break;
					}
					// 透明床.
					case Define.Gimmick.Transparent:
					{
						// The real tile is hidden and the transparent object is recorded, so
						// Switch can swap them back once every switch is on.
						o.SetActive( false );
						GameObject o2 = Instantiate( prTransparent, pos, Quaternion.identity );
						o2.transform.parent = Root.transform;
						_Transparent.Add( new TransparentData( o2, new Position( x, y ) ) );
						break;
					}
					// スイッチ床.
					case Define.Gimmick.Switch:
					{
						GameObject o2 = Instantiate( prSwitch, pos, Quaternion.identity );
						o2.transform.parent = Root.transform;
						var sw = new SwitchData( x, y );
						// The Animator sits two levels down in the switch prefab; Switch drives
						// its "IsOn" bool.
						sw.Anim = o2.transform.GetChild(0).GetChild(0).GetComponent< Animator >();
						_Switch.Add( sw );
						ChangeFloorState( o, true );
						break;
					}
					// コンベア.
					case Define.Gimmick.ConveyorUp:
					case Define.Gimmick.ConveyorRight:
					case Define.Gimmick.ConveyorDown:
					case Define.Gimmick.ConveyorLeft:
					{
						GameObject o2 = Instantiate( prConveyor, pos, Quaternion.identity );
						o2.transform.parent = Root.transform;
						o2.transform.GetChild(0).rotation = Quaternion.AngleAxis( ( (int) _Stage[ y, x ] - (int) Define.Gimmick.ConveyorUp ) * 90.0f, Vector3.up );
						Singleton< PanelManager >.Instance.PutObject( (int) Define.Panel.Conveyor, charaPos, o2 );
						ChangeFloorState( o, true );
						break;
					}
					// ワープ.
					case Define.Gimmick.Warp:
					{
						GameObject o2 = Instantiate( prWarp, pos, Quaternion.identity );
						o2.transform.parent = Root.transform;
						Singleton< PanelManager >.Instance.PutObject( (int) Define.Panel.Warp, charaPos, o2 );
						ChangeFloorState( o, true );
						break;
					}
					// ゴースト.
					case Define.Gimmick.GhostUp:
					case Define.Gimmick.GhostRight:
					case Define.Gimmick.GhostDown:
					case Define.Gimmick.GhostLeft:
					{
						GameObject o2 = Instantiate( prGhost, pos, Quaternion.identity );
						o2.transform.parent = Root.transform;
						o2.transform.GetChild(0).rotation = Quaternion.AngleAxis( ( (int) _Stage[ y, x ] - (int) Define.Gimmick.GhostUp ) * 90.0f, Vector3.up );
						Singleton< PanelManager >.Instance.PutObject( (int) Define.Panel.Ghost, charaPos, o2 );
						ChangeFloorState( o, true );
						break;
					}
					// スタンプ.
					case Define.Gimmick.Stamp:
					{
						GameObject o2 = Instantiate( prStamp, pos, Quaternion.identity );
						o2.transform.parent = Root.transform;
						Singleton< PanelManager >.Instance.PutObject( (int) Define.Panel.Stamp, charaPos, o2 );
						ChangeFloorState( o, true );
						break;
					}
					// スタート.
					case Define.Gimmick.StartUp:
					case Define.Gimmick.StartRight:
					case Define.Gimmick.StartDown:
					case Define.Gimmick.StartLeft:
					{
						// Overrides the asset's IsBombCube, so the start variant in the layout
						// decides whether the cube is a bomb.
						IsBombCube = false;
						GameObject o2 = Instantiate( prStart, pos, Quaternion.identity );
						o2.transform.parent = Root.transform;
						o2.transform.GetChild(0).rotation = Quaternion.AngleAxis( ( (int) _Stage[ y, x ] - (int) Define.Gimmick.StartUp ) * 90.0f, Vector3.up );
						ChangeFloorState( o, true );
						break;
					}
					// スタート(爆弾).
					case Define.Gimmick.StartBombUp:
					case Define.Gimmick.StartBombRight:
					case Define.Gimmick.StartBombDown:
					case Define.Gimmick.StartBombLeft:
					{
						IsBombCube = true;
						GameObject o2 = Instantiate( prStart, pos, Quaternion.identity );
						o2.transform.parent = Root.transform;
						o2.transform.GetChild(0).rotation = Quaternion.AngleAxis( ( (int) _Stage[ y, x ] - (int) Define.Gimmick.StartBombUp ) * 90.0f, Vector3.up );
						ChangeFloorState( o, true );
						break;
					}
					case Define.Gimmick.None:
					{
						// None is a hole: the tile is hidden and nothing is spawned.
						o.SetActive( false );
						break;
					}
					case Define.Gimmick.Fall:
					{
						o.SetActive( false );
						GameObject o2 = Instantiate( prFall, pos, Quaternion.identity );
						o2.transform.parent = Root.transform;
						// The stored position lets FloorFall find this object again when the floor
						// drops.
						o2.GetComponent< FloorFall >().Pos = new Position( x, y );
						break;
					}
					case Define.Gimmick.Invalid:
					{
						break;
					}
				}
			}
		}
	}

	// 座標の指定で床のオブジェクトを取得.
	private GameObject GetFloorObject( Position pos )
	{
		// Finds the tile by the scene path stage/floor/f{Y}/floor{X}, so the hierarchy names must
		// follow that pattern.
		GameObject o = GameObject.Find( "stage/floor/f" + pos.Y + "/floor" + pos.X );

		return o;
	}

	// スイッチパネル.
	public void Switch( Position pos )
	{
		// スイッチ更新.
		foreach( SwitchData s in _Switch )
		{
			// Only the first switch at pos that is still off turns on; a switch that is already on
			// is not toggled back.
			if( s.IsOn == false && s.Pos == pos )
			{
				s.IsOn = true;
				s.Anim.SetBool( "IsOn", true );
				break;
			}
		}

		// スイッチが全部押されていたら.
		foreach( SwitchData s in _Switch )
		{
			// With no switches at all, this check passes and the transparent floors appear.
			if( s.IsOn == false )
			{
				// そうでなければ終了.
				return;
			}
		}

		// 透明床.
		foreach( TransparentData d in _Transparent )
		{
			Position p = d.Pos;

			// Cells already turned to Normal are skipped, so calls made after all switches are on
			// change nothing.
			if( _Stage[ p.Y, p.X ] != Define.Gimmick.Transparent )
			{
				continue;
			}

			_Stage[ p.Y, p.X ] = Define.Gimmick.Normal;
			GameObject o = GetFloorObject( p );
			o.SetActive( true );
			d.Appear();
		}
	}

	// スタート位置を取得.
	public void GetStart( out Position pos, out Define.Direction dir )
	{
		pos = new Position();
		dir = Define.Direction.Up;

		for( int y = 0; y < Define.FLOOR_Y; y++ )
		{
			for( int x = 0; x < Define.FLOOR_X; x++ )
			{
				// The break leaves only the switch, so scanning continues and the last start cell
				// in row-major order wins. With no start cell, pos keeps its default value and dir
				// stays Up.
				switch( _Stage[ y, x ] )
				{
					case Define.Gimmick.StartUp:
					case Define.Gimmick.StartRight:
					case Define.Gimmick.StartDown:
					case Define.Gimmick.StartLeft:
					{
						pos.X = x;
						pos.Y = y;
						dir = (Define.Direction) ( _Stage[ y, x ] - Define.Gimmick.StartUp );
						break;
					}
					case Define.Gimmick.StartBombUp:
					case Define.Gimmick.StartBombRight:
					case Define.Gimmick.StartBombDown:
					case Define.Gimmick.StartBombLeft:
					{
						pos.X = x;
						pos.Y = y;
						dir = (Define.Direction) ( _Stage[ y, x ] - Define.Gimmick.StartBombUp );
						break;
					}
				}
			}

		}
	}

	// ワープの場所を取得
	// @return 何も無ければ x,y=-1
	public Position GetWarpPos( Position pos )
	{
		var wp = new Position( -1, -1 );

		for( int y = 0; y < Define.FLOOR_Y; y++ )
		{
			for( int x = 0; x < Define.FLOOR_X; x++ )
			{
				if( _Stage[ y, x ] == Define.Gimmick.Warp )
				{
					// The break leaves only the inner loop, so each later row holding another warp
					// overwrites wp. With exactly two warps, this returns the other one.
					if( pos.X != x || pos.Y != y )
					{
						wp.X = x;
						wp.Y = y;
						break;
					}
				}
			}
		}

		return wp;
	}

	// ゴーストの向きを取得.
	public Define.Direction GetDirGhost( Position pos )
	{
		// The result only has meaning when the cell holds a Ghost value; the offset from GhostUp
		// gives the direction.
		return (Define.Direction) ( _Stage[ pos.Y, pos.X ] - Define.Gimmick.GhostUp );
	}

	// 落ちる床.
	public void FloorFall( Position pos )
	{
		// 既に消えている床.
		if( _Stage[ pos.Y, pos.X ] == Define.Gimmick.Fall )
		{
			// A cell whose live value is Fall drops now: its FloorFall object is told to fall, and
			// the cell becomes None, which GetGimmick reports as a hole.
			GameObject[] floors = GameObject.FindGameObjectsWithTag( Define.Tag.FloorFall.ToString() );
			foreach( GameObject floor in floors )
			{
				if( floor.GetComponent< FloorFall >().Pos == pos )
				{
					floor.SendMessage( "SendMessageFall" );
					_Stage[ pos.Y, pos.X ] = Define.Gimmick.None;
					break;
				}
			}
		}
		else if( _Stage[ pos.Y, pos.X ] != Define.Gimmick.None && _StageSource[ pos.Y, pos.X ] == Define.Gimmick.Fall )
		{
			// A Fall cell covered by a panel first loses the panel. The cell reverts to Fall and
			// the first object at that spot not tagged FloorFall is hidden, so the next call drops
			// the floor itself. Positions are truncated to ints to match grid cells.
			_Stage[ pos.Y, pos.X ] = Define.Gimmick.Fall;
			GameObject root = GameObject.Find( "stage/set" );
			for( int i = 0; i < root.transform.childCount; i++ )
			{
				Transform child = root.transform.GetChild( i );
				Vector3 pos2 = child.position;
				if( (int) pos2.x == pos.X && (int) pos2.z == pos.Y )
				{
					if( !child.gameObject.tag.Equals( Define.Tag.FloorFall.ToString() ) )
					{
						child.gameObject.SetActive( false );
						break;
					}
				}
			}
		}
	}

	public void ResetStage()
	{
		// Full rebuild that also clears the placed panels.
		InitStage();
		InitPutPanel();
		CreateStage();
	}

	// パネルの状態を復元.
	public void Restore()
	{
		// Rebuilds the layout and then overlays _PutSource, which InitStage leaves intact, so
		// placed panels reappear.
		InitStage();
		CreateStage();
		CreateStage( _PutSource );
	}

	// パネルを置けるか.
	public bool CanPutPanel( Position pos )
	{
		if( pos.IsValid() )
		{
			// Panels go only on plain or falling floor in the live grid, so occupied cells, holes
			// and special cells refuse them.
			switch( _Stage[ pos.Y, pos.X ] )
			{
				// 置ける床材.
				case Define.Gimmick.Fall:
				case Define.Gimmick.Normal:
					return true;
			}
		}

		return false;
	}

	// 指定位置にパネルを置く.
	public void PutPanel( Define.Gimmick type, Position pos )
	{
		// Recorded in both grids: _Stage for play now, and _PutSource so that Restore can bring
		// the panel back. No bounds check is made.
		_PutSource[ pos.Y, pos.X ] = type;
		_Stage[ pos.Y, pos.X ] = type;
		ChangeFloorState( pos, true );
	}

	// 置いたパネルを削除.
	public void RemovePanel( Position pos )
	{
		// The cell returns to its loaded value and the overlay entry returns to Invalid.
		_Stage[ pos.Y, pos.X ] = _StageSource[ pos.Y, pos.X ];
		_PutSource[ pos.Y, pos.X ] = Define.Gimmick.Invalid;
		ChangeFloorState( pos, false );
	}

	// 床の状態を変更.
	public void ChangeFloorState( Position pos, bool put )
	{
		var floor = GetFloorObject( pos );
		floor.GetComponent< Floor >().OnPutParts( put );
	}

	public void ChangeFloorState( GameObject obj, bool put )
	{
		obj.GetComponent< Floor >().OnPutParts( put );
	}

	public void CreateHint()
	{
		// Adds hint panels on top of the current objects without clearing them; _Stage becomes the
		// source overlaid with the hints only.
		CreateStage( _HintSource );
	}
	
}
