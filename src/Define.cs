/*
 * Gathers the game's shared constants in one class: enums for directions, layer bits, tags,
 * gimmick cell kinds, tutorial topics and panel kinds, and static fields for save and thumbnail
 * paths, the reference screen size, stage and floor counts, share and dialog text, measurement and
 * ad identifiers, tips and Resources paths. It holds no logic; other classes read the fields.
 * Several arrays and enums only make sense together because they are indexed in the same order.
 */
using UnityEngine;

/// <summary>
/// 定数.
/// </summary>
public class Define {

	/// <summary>
	/// 向き.
	/// </summary>
	public enum Direction {
		/// <summary>
		/// Values run 0 to 3 in clockwise order, so (d + 1) % Max turns a direction right, and Max
		/// (4) can size per-direction arrays.
		/// </summary>
		Up,				// 上
		Right,			// 右
		Down,			// 下
		Left,			// 左
		Max,			// 上限
	};

	/// <summary>
	///  レイヤー定義.
	/// </summary>
	public enum Layout {
		/// <summary>
		/// Each value is a single bit, so members combine with | into a mask; bit 3 and bits 6 to 9
		/// have no member here.
		/// </summary>
		Default			= 0x1 << 0,				// デフォルト
		TransparentFX	= 0x1 << 1,				// 透明
		IgnoreReycast 	= 0x1 << 2,				// レイキャスト無視
		Water 		 	= 0x1 << 4,				// 水
		UI 			  	= 0x1 << 5,				// UI
		TapDummy 	 	= 0x1 << 10,			// タップ用ダミー
		ArrowPanel		= 0x1 << 11,			// アローパネルUI
		PanelUI			= 0x1 << 12,			// パネルUI
		/// <summary>
		/// Combines two layers: 0x1000 | 0x400 = 0x1400 (5120), so a mask built from it accepts
		/// hits on either PanelUI or TapDummy.
		/// </summary>
		PanelArea		= PanelUI | TapDummy,	// ドラッグの当たり判定
	}

	/// <summary>
	/// タグ定義.
	/// </summary>
	public enum Tag {
		Floor,					// フロアー
		FloorFall,				// 落ちるフロアー
		Cube,					// キューブ
		MainCamera,				// メインカメラ
	}

	/// <summary>
	/// ギミック.
	/// </summary>
	public enum Gimmick {
		/// <summary>
		/// Invalid sits below None so it can mark the absence of any cell kind; counting on from
		/// None gives StartUp 1, Goal 9, Normal 10, Warp 22 and Fall 29.
		/// </summary>
		Invalid = -1,			// 無効値
		None = 0,				// 無し
		/// <summary>
		/// The Start, StartBomb, Conveyor, Arrow and Ghost groups each list Up, Right, Down, Left
		/// in Direction's order, so a group's Up member plus (int)dir gives the matching member,
		/// e.g. StartUp (1) + Down (2) = StartDown (3).
		/// </summary>
		StartUp,				// 開始地点_上
		StartRight,				// 開始地点_右
		StartDown,				// 開始地点_下
		StartLeft,				// 開始地点_左
		StartBombUp,			// 開始地点＋ボム_上
		StartBombRight,			// 開始地点＋ボム_右
		StartBombDown,			// 開始地点＋ボム_下
		StartBombLeft,			// 開始地点＋ボム_左
		Goal,					// ゴール
		Normal,					// 置ける床板
		DontPut,				// 置けない床板
		Transparent,			// 透明床板
		Switch,					// スイッチ
		ConveyorUp,				// ベルトコンベアー(固定)上
		ConveyorRight,			// ベルトコンベアー(固定)右
		ConveyorDown,			// ベルトコンベアー(固定)下
		ConveyorLeft,			// ベルトコンベアー(固定)左
		ArrowUp,				// 矢印床板(可動)上
		ArrowRight,				// 矢印床板(可動)右
		ArrowDown,				// 矢印床板(可動)下
		ArrowLeft,				// 矢印床板(可動)左
		Warp,					// ワープ床板
		TurnRight,				// 90度右回転
		GhostUp,				// ゴースト分身生成（上）
		GhostRight,				// ゴースト分身生成（右）
		GhostDown,				// ゴースト分身生成（下）
		GhostLeft,				// ゴースト分身生成（左）
		Stamp,					// スタンプパネル
		Fall,					// 落下パネル
	};

	/// <summary>
	/// ギミックごとのチュートリアルを通知するかのフラグ.
	/// </summary>
	public enum GimmickTutorial {
		/// <summary>
		/// A member's position is the index into GimmickTutorialText and GimmickTutorialStageNo,
		/// and GimmickTutorial uses the member's name as the image folder, so inserting, reordering
		/// or renaming members shifts text, stage and images together; Max (8) equals each array's
		/// length.
		/// </summary>
		Slide,					// スライドマス(矢印)
		TurnRot,				// 90度右回転マス
		Warp,					// ワープマス
		Switch,					// スイッチマス
		Fall,					// フォールマス
		Ghost,					// ゴースト分身
		Stamp,					// スタンプ
		Bomb,					// ボムキューブ
		Max,					// 上限
	};

	/// <summary>
	/// 床パネルかを判定するオブジェクトのタグ名.
	/// </summary>
	public enum Panel {
		/// <summary>
		/// Max is 6, the count of panel kinds listed before it.
		/// </summary>
		Arrow,					// アロー
		Conveyor,				// ベルトコンベアー
		Warp,					// ワープ
		TurnRight,				// 右回転
		Ghost,					// ゴースト
		Stamp,					// スタンプ
		Max,					// 上限
	};

	///////////////////////////////////////////////////////////////////////////////////////
	///////////////////////////////////// 固　　定 ////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////////////////

	// パッケージ名.
	public static readonly string PACKAGE_NAME = "com.app.mcube";
	// アプリ名.
	public static readonly string APP_NAME = "MagicCube";
	// アプリID.
	public static readonly string APP_ID = "YOUR_APP_ID";
	// バージョン.
	public static readonly string VERSION = "1.0";
	// セーブファイル.
	public static readonly string SAVE_FILE = Application.persistentDataPath + "/savedata.bin";
	// スクリーンショット.
	public static readonly string PATH_FILE_SCREENSHOT = Application.persistentDataPath + "/ss.png";
	// サムネイルディレクトリ.
	public static string DIC_THUMBNAIL = Application.persistentDataPath + "/StageThumbnail";
	// ステージサムネイル.
	public static string PATH_STAGE_THUMBNAIL = DIC_THUMBNAIL + "/Stage{0}.png";
	// 基準画面幅.
	public static readonly float BASE_SCREEN_WIDTH = 1080f;
	// 基準画面高さ.
	public static readonly float BASE_SCREEN_HEIGHT = 1920f;
	// ステージ数.
	public static readonly int MAX_STAGE = 70;
	// X位置.
	public static readonly int FLOOR_X = 14;
	// Y位置.
	public static readonly int FLOOR_Y = 14;

	// ストアURL.
	public static readonly string STORE_PATH = "https://play.google.com/store/apps/details?id=" + PACKAGE_NAME;
	// シェア.
	public static readonly string SHARE_APP_NAME = "MagicCube";
	/// <summary>
	/// Static readonly fields initialize in textual order, so SHARE_APP_NAME, STORE_PATH,
	/// SHARE_HASH_TAG and SHARE_VINE_URL must stay above the composed comments that read them, or
	/// they would contribute empty text.
	/// </summary>
	public static readonly string SHARE_HASH_TAG = "#パズルゲーム  #MagicCube #CUBE";
	/// <summary>
	/// Each holds one {0} placeholder for string.Format; the hint and clear messages take it bare,
	/// while the screenshot message prefixes it with STAGE.
	/// </summary>
	public static readonly string SHARE_MESSAGE_HINT = "のステージ{0}に挑戦中！";
	public static readonly string SHARE_MESSAGE_SS = "のステージSTAGE{0}";
	public static readonly string SHARE_MESSAGE_CLEAR = "のステージ{0}クリア！";
	public static readonly string SHARE_VINE_URL = "https://video.example/v/sample";
	/// <summary>
	/// Built once at type initialization with only {0} left open; a brace later added to any joined
	/// part must be doubled, or string.Format on this text throws FormatException.
	/// </summary>
	public static readonly string SHARE_TWITTER_COMMENT = SHARE_APP_NAME + " {0} " + STORE_PATH + " " + SHARE_HASH_TAG + " " + SHARE_VINE_URL;
	/// <summary>
	/// Unlike the Twitter comment, the LINE and Instagram texts carry no placeholder, and the
	/// Instagram text puts the store path on its own line.
	/// </summary>
	public static readonly string SHARE_LINE_COMMENT = SHARE_APP_NAME + " " + STORE_PATH;
	public static readonly string SHARE_INSTAGRAM_COMMENT = APP_NAME + "\n" + STORE_PATH;

	// テキスト.
	public static readonly string STAGE_NO = "{0:00}";
	/// <summary>
	/// {0:00} pads an integer to at least two digits: 7 becomes "07", while 70 stays "70".
	/// </summary>
	public static readonly string STAGE_SELECT_NO = "{0:00}";
	public static readonly string STAGE_SELECT_CONFIRM = "STAGE{0:00}に挑戦しますか？";
	/// <summary>
	/// Two unpadded placeholders describe a range, e.g. 11 and 20 give "STAGE11～20" followed by the
	/// rest of the message.
	/// </summary>
	public static readonly string STAGE_RELEASE = "STAGE{0}～{1}が解放されました。";
	/// <summary>
	/// The \n splits each message over two lines of UI text.
	/// </summary>
	public static readonly string HINT_MESSAGE_SHARE = "動画を視聴するかシェアすると\nヒントを見る事ができます";
	public static readonly string HINT_MESSAGE = "動画を視聴すると\nヒントを見る事ができます";
	public static readonly string TEXT_RECOMAND_SHARE = "プレイありがとうございます！\n楽しさをSNSアイコンをタップして友達に広めよう！";
	public static readonly string TEXT_REVIEW = "プレイ頂きありがとうございます！\nよろしければg+1を押していただき\nレビューで応援コメントを頂けると嬉しいです！";
	public static readonly string TEXT_REVIEW_YES = "レビューで応援する";
	public static readonly string TEXT_REVIEW_NO = "断る";

	// 計測・広告.
	public static readonly int PARTY_TRACK_ID = 0;
	public static readonly string PARTY_TRACK_KEY = "YOUR_PARTY_TRACK_KEY";
	public static readonly string ADG_ID = "YOUR_ADG_ID";
	public static readonly string ADG_RECT_ID = "YOUR_ADG_RECT_ID";
	public static readonly string NEND_KEY = "YOUR_NEND_KEY";
	public static readonly string NEND_ID = "YOUR_NEND_ID";
	public static readonly string NEND_KEY_GAME = "YOUR_NEND_KEY_GAME";
	public static readonly string NEND_ID_GAME = "YOUR_NEND_ID_GAME";
	public static readonly string ADSTIR_MEDIA_ID = "YOUR_ADSTIR_MEDIA_ID";
	public static readonly int ADSTIR_SPOT = 1;
	public static readonly string ADMOB_BANNER_ID = "YOUR_ADMOB_BANNER_ID";
	public static readonly string ADMOB_RECTANGLE_ID = "YOUR_ADMOB_RECTANGLE_ID";
	public static readonly string ADMOB_INST_ID = "YOUR_ADMOB_INST_ID";
	public static readonly string AMOAD_ID = "YOUR_AMOAD_ID";

	// ヒント.
	public static readonly string[] TIPS = new string[] {
		"もしかして「ワープは1度すれば十分」なんて勘違いしていませんか？",
		"方向転換も重要ですが、\n方向そのまま「ズラす」のも重要です",
		"オレンジパネルでできることは、大概緑と青で代用できたりします",
		"落下パネルの上にパネルを置くと、一度だけ身代わりになってくれます",
		"どこにワープさせるのか、それが肝心です",
		"例え同じ場所に戻ってきても、そこが緑パネルならさっきとは違う方向に進めますよね",
		"困ったら青パネルで強引に流し込んでやるのも「アリ」ですね",
	};

	// ギミックチュートリアルの解説.
	public static readonly string[] GimmickTutorialText = new string[] {
		"スライドパネルはキューブの\n<color=#ff0000>進行方向を固定</color>したまま1マス移動させます",
		"ローテーションパネルはキューブの\n進行方向を右に90度回転させます",
		"ワープパネルはもう片方のパネルの場所に\nキューブを移動させます",
		"スイッチは全部押すと\n透明パネルを実体化します",
		"落下パネルは通過すると落下してしまいます\n<color=#ff0000>落下パネル上にパネルを設置すると身代りにできます</color>",
		"ゴーストパネルは自身の分身を生成します\n<color=#ff0000>分身はゴースト、スタンプパネルの影響を受けません</color>",
		"スタンプパネルはキューブの上面に色を塗れます\n<color=#ff0000>該当ステージは6面塗った状態でしかクリアできません</color>",
		"ボムキューブは、赤く明滅している面が\n床に接地するとゲームオーバーになります",
	};
	// ギミックチュートリアルを表示するステージ.
	public static readonly int[] GimmickTutorialStageNo = new int[] { 2, 4, 7, 9, 10, 35, 41, 47 };

	///////////////////////////////////////////////////////////////////////////////////////
	///////////////////////////////////// 変　　数 ////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// パスチュートリアル画像.
	/// </summary>
	public static readonly string PATH_GIMMICK_TUTORIAL = "UI/tutorial/{0}/{1}";
	/// <summary>
	/// パスperfab.
	/// </summary>
	public static readonly string PATH_PREFAB_BOX				= "Prefab/box";
	/// <summary>
	/// Same form as PATH_GIMMICK_TUTORIAL, which GimmickTutorial passes to Resources.Load: relative
	/// to a Resources folder, with no file extension.
	/// </summary>
	public static readonly string PATH_PREFAB_START				= "Prefab/start";
	public static readonly string PATH_PREFAB_GOAL				= "Prefab/goal";
	public static readonly string PATH_PREFAB_GOAL_STAMP		= "Prefab/goal_stamp";
	public static readonly string PATH_PREFAB_ARROW				= "Prefab/arrow";
	public static readonly string PATH_PREFAB_CONVEYOR			= "Prefab/conveyor";
	public static readonly string PATH_PREFAB_TURN_RIGHT		= "Prefab/right_rotation";
	public static readonly string PATH_PREFAB_SWITCH			= "Prefab/switch";
	public static readonly string PATH_PREFAB_WARP				= "Prefab/warp";
	public static readonly string PATH_PREFAB_DONTPUT			= "Prefab/dont_put";
	public static readonly string PATH_PREFAB_GHOST				= "Prefab/ghost";
	public static readonly string PATH_PREFAB_STAMP				= "Prefab/stamp";
	public static readonly string PATH_PREFAB_FALL				= "Prefab/fall";
	public static readonly string PATH_PREFAB_TRANSPARENT		= "Prefab/transparent";
	public static readonly string PATH_PREFAB_TUTORIAL_NAVI		= "Prefab/UI/navi";
	public static readonly string PATH_PREFAB_STAMP_GIMMICK		= "Prefab/stamp_gimmick";
	/// <summary>
	/// フォーマット定義.
	/// {0} picks which lock message prefab to load.
	/// </summary>
	public static readonly string PATH_SELECT_LOCK_MSG			= "Prefab/UI/StageSelectLockMessage{0}";
	/// <summary>
	/// Unlike the lock message path above it, this has no placeholder and names a single prefab.
	/// </summary>
	public static readonly string PATH_SELECT_GROUP				= "Prefab/UI/StageSelectGroup";
	/// <summary>
	/// エフェクト.
	/// </summary>
	public static readonly string PATH_EFT_CLEAR		        = "Prefab/mc_clear_eff";
	public static readonly string PATH_EFT_KIRA					= "Prefab/mc_kira_eff";
	/// <summary>
	/// マテリアル.
	/// </summary>
	public static readonly string PATH_MAT_ARROW_ON				= "Fbx/Materials/mc_cursor_arw_on";
	/// <summary>
	/// Material paths sit under Fbx/Materials rather than Prefab; like the other paths they omit
	/// the extension.
	/// </summary>
	public static readonly string PATH_MAT_ARROW_OFF			= "Fbx/Materials/mc_cursor_off_mat";
	public static readonly string PATH_MAT_CUBE_GHOST			= "Fbx/Materials/mc_clear_tex";
}
