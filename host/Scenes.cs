// The engine's part of starting the game: builds each scene and prefab as Unity would load them from the
// project's scene files, with only the objects that the scripts find by name, tag or component, the public
// fields they read, and buttons wired to their handlers as the scenes' inspector would. Art is blank.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects under fixed names and paths, which the game scripts and the Player's
/// lookups (GamePanel, MainCamera, Cube, bgm) depend on.
/// </summary>
public static class Scenes
{
	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		// worldPositionStays is false, so any localPosition set later is measured from the parent.
		if (parent != null) go.transform.SetParent(parent, false);
		// Objects created inactive stay hidden until a script activates them.
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// A thin extension wrapping AddComponent, so a component can be added inline right after Obj.
	/// </summary>
	static T Add<T>(this GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

	static Text Label(string name, Transform parent, string text = "")
	{
		var t = Obj(name, parent).Add<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// When active is false, the button exists but is hidden until it is shown.
	/// </summary>
	static Button Btn(string name, Transform parent, UnityAction onClick, bool active = true)
	{
		var b = Obj(name, parent, active).Add<Button>();
		b.onClick.AddListener(onClick);
		return b;
	}

	/// <summary>
	/// An empty event is returned when no action is given, so the GUIEvent fields are never null.
	/// </summary>
	static UnityEvent Event(UnityAction action = null)
	{
		var e = new UnityEvent();
		if (action != null) e.AddListener(action);
		return e;
	}

	/// <summary>
	/// The scenes are registered as builders to run later, while both prefab sets are registered
	/// here and now.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("init", Init);
		Engine.RegisterScene("top", Top);
		Engine.RegisterScene("select", Select);
		Engine.RegisterScene("game", Game);
		SelectPrefabs();
		GamePrefabs();
	}

	static void Init()
	{
		Obj("Init").Add<Init>();
		Obj("SaveManager").Add<SaveManager>();
		var sound = Obj("SoundManager");
		// The BGM curve rises linearly from 0 at time 0 to 1 at time 1.
		sound.Add<SoundManager>().BgmCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		var bgm = Obj("bgm", sound.transform);
		// One AudioSource per Bgm value below None, so source i on bgm matches (Bgm)i;
		// Player.Screen reads the sources this way.
		for (int i = 0; i < (int)SoundManager.Bgm.None; i++) bgm.Add<AudioSource>();
		var se = Obj("se", sound.transform);
		// One source per Se value; the loop variable itself is not used.
		foreach (var s in Enum.GetValues(typeof(SoundManager.Se))) se.Add<AudioSource>();
		Obj("FadeManager").Add<FadeManager>();
		Obj("AdstirManager").Add<AdstirManager>();
		Obj("StageDatabase").Add<StageDatabase>();
		Obj("GoogleAnalyticsV4").Add<GoogleAnalyticsV4>();
		Obj("ParsePushReceiver").Add<ParsePushReceiver>();
	}

	static void Top()
	{
		var top = Obj("Top").Add<Top>();
		var canvas = Obj("Canvas").transform;
		Btn("AllStage", canvas, top.OnOpenAllStage);
		Btn("Review", canvas, top.OnOpenReview);
		var setting = Obj("Setting", canvas).Add<Setting>();
		// SoundOn and SoundOff both call OnTouchSound, and Setting keeps a reference to each.
		setting.SoundOn = Btn("SoundOn", setting.transform, setting.OnTouchSound).gameObject;
		setting.SoundOff = Btn("SoundOff", setting.transform, setting.OnTouchSound).gameObject;
	}

	static void Select()
	{
		var canvas = Obj("Canvas").transform;
		// Content is nested as Canvas/Scroll/Content, and SelectScene receives it as
		// scene.Content.
		var content = Obj("Content", Obj("Scroll", canvas).transform);
		content.Add<RectTransform>();
		var layout = content.Add<VerticalLayoutGroup>();
		// The vertical layout gets 90 of top and bottom padding and 20 of spacing.
		layout.padding.top = layout.padding.bottom = 90;
		layout.spacing = 20;

		Obj("Manager").Add<UIManager>();
		var select = Obj("Select");
		var scene = select.Add<SelectScene>();
		scene.Content = content;
		// SelectScene, SelectPopup and PopupUI all live on the one "Select" object.
		var popup = select.Add<SelectPopup>();
		var ui = select.Add<PopupUI>();
		ui.Popup = Obj("Popup", canvas, false);
		// The popup starts hidden; its Yes and No buttons exist but cannot be clicked until it is
		// shown.
		popup.UI = Obj("SelectPopup", canvas, false);
		popup.TextMessage = Label("TextMessage", popup.UI.transform);
		Btn("Yes", popup.UI.transform, popup.OnYes);
		Btn("No", popup.UI.transform, popup.OnClose);
		Btn("Return", canvas, scene.OnReturn);
		Btn("Review", canvas, scene.OnReview);
	}

	static void SelectPrefabs()
	{
		// Prefabs are registered as factories rather than as built objects.
		Engine.RegisterPrefab("Prefab/UI/StageSelectGroup", () => Obj("StageSelectGroup"));
		Engine.RegisterPrefab("Prefab/UI/StageSelectButton", () =>
		{
			var b = Obj("StageSelectButton");
			b.Add<RectTransform>();
			Label("TextCount", b.transform);
			Label("TextClear", b.transform);
			// Both "open" and "close" start inactive, and each holds a Button and a Text named
			// Text.
			foreach (var state in new[] { "open", "close" })
			{
				var o = Obj(state, b.transform, false);
				o.Add<Button>();
				Label("Text", o.transform);
			}
			b.Add<SelectScore>();
			return b;
		});
		for (int i = 1; i <= 6; i++)
		{
			// name is declared inside the loop body, so each factory captures its own number from
			// 1 to 6.
			var name = "StageSelectLockMessage" + i;
			Engine.RegisterPrefab("Prefab/UI/" + name, () => Obj(name));
		}
	}

	/// <summary>Camera rig: looks down at 45 degrees along the board's diagonal, centred on (4, 4) at local (0, -2, 0).</summary>
	static Camera Camera(string name, Transform rig)
	{
		var cam = Obj(name, rig);
		cam.transform.localPosition = new Vector3(0, -2, 0);
		return cam.Add<Camera>();
	}

	static void Game()
	{
		var manager = Obj("Manager");
		var game = manager.Add<GameManager>();
		// The stage number starts at 1.
		manager.Add<StageManager>().StageNo = 1;
		manager.Add<PanelManager>();
		manager.Add<UIManager>();
		manager.Add<TutorialManager>();

		var stage = Obj("stage").transform;
		var floor = Obj("floor", stage).transform;
		// Rows f0 upward each hold floor0 upward at local (x, 0, y); floor sits at the origin, so
		// world and local positions agree.
		for (int y = 0; y < Define.FLOOR_Y; y++)
		{
			var row = Obj("f" + y, floor).transform;
			for (int x = 0; x < Define.FLOOR_X; x++)
			{
				var f = Obj("floor" + x, row);
				f.transform.localPosition = new Vector3(x, 0, y);
				f.Add<Floor>();
			}
		}
		Obj("set", stage);
		Obj("set_dummy", stage);
		var arrows = Obj("panel_arrow", stage).transform;
		arrows.localPosition = new Vector3(0, 0.1f, 0);
		// Offsets line up with names: up is +z, right is +x, down is -z and left is -x.
		var offsets = new[] { new Vector3(0, 0, 1), new Vector3(1, 0, 0), new Vector3(0, 0, -1), new Vector3(-1, 0, 0) };
		var names = new[] { "up", "right", "down", "left" };
		for (int i = 0; i < 4; i++)
		{
			var a = Obj(names[i], arrows);
			// Each arrow gets layer 11, a thin collider one cell wide, and the off material.
			a.layer = 11;
			a.transform.localPosition = offsets[i];
			a.Add<BoxCollider>().size = new Vector3(1, 0.2f, 1);
			a.Add<MeshRenderer>().material = new Material("mc_cursor_off_mat");
		}

		var rig = Obj("CameraRig").transform;
		rig.position = new Vector3(-4, 14.142f, -4);
		rig.rotation = Quaternion.Euler(45, 45, 0);
		var main = Camera("Main Camera", rig);
		// The MainCamera tag is what makes Camera.main, which Player uses for raycasts and cell
		// positions, find this camera.
		main.gameObject.tag = "MainCamera";
		main.gameObject.Add<CameraMove>();
		main.gameObject.Add<CameraZoom>();
		main.gameObject.Add<CameraShake>();
		main.gameObject.Add<Aspect>();
		// The path CameraRig/Main Camera/GamePanel is looked up by Player.BarPoint; renaming any
		// of these parts sends Click and Drop to the fallback point.
		var bar = Obj("GamePanel", main.transform);
		bar.layer = 12;
		bar.transform.localPosition = new Vector3(0, -4.2f, 1);
		bar.Add<BoxCollider>().size = new Vector3(40, 1.6f, 0.1f);

		var canvasObj = Obj("Canvas");
		var canvas = canvasObj.transform;
		// PopupUI, StartButton and Share sit on the Canvas object itself.
		var popupUI = canvasObj.Add<PopupUI>();
		popupUI.Popup = Obj("Popup", canvas, false);
		var start = canvasObj.Add<StartButton>();
		// Start and Stop both call OnTap, and StartButton keeps a reference to each.
		start.ButtonStart = Btn("Start", canvas, start.OnTap).gameObject;
		start.ButtonStop = Btn("Stop", canvas, start.OnTap).gameObject;
		canvasObj.Add<Share>();

		var panel = Obj("Panel", canvas).transform;
		// ClearAnim starts hidden in state Wait, and the state Tap is paired with IsTap.
		var clearAnim = Obj("ClearAnim", panel, false).Add<Animator>();
		clearAnim.DefaultState = "Wait";
		clearAnim.States.Add(("Tap", "IsTap"));
		// There is one Panel per Define.Panel value below Max.
		for (int i = 0; i < (int)Define.Panel.Max; i++)
		{
			var p = Obj("Panel" + i, panel);
			var parts = p.Add<PartsPanel>();
			var ev = p.Add<GUIEvent>();
			// Drag and enter events stay empty; only down, up and exit reach PartsPanel.
			ev.eventBeginDrag = Event();
			ev.eventDrag = Event();
			ev.eventEndDrag = Event();
			ev.eventPointerEnter = Event();
			ev.eventPointerDown = Event(parts.OnTouchDown);
			ev.eventPointerUp = Event(parts.OnTouchRelease);
			ev.eventPointerExit = Event(parts.OnPointerExit);
			Label("num", p.transform);
			Obj("mesh", p.transform).Add<Image>();
			Obj("cursor", p.transform, false);
		}

		var failed = canvasObj.Add<Failed>();
		failed.UI = Obj("Failed", canvas, false);
		Btn("Close", failed.UI.transform, failed.OnClose);

		var clear = canvasObj.Add<Clear>();
		clear.UI = Obj("Clear", canvas, false);
		var buttons = Obj("Buttons", clear.UI.transform).transform;
		// Only Next is kept as a reference; the other Clear buttons are just wired to their
		// handlers.
		clear.NextButton = Btn("Next", buttons, clear.OnNext);
		Btn("StageSelect", buttons, clear.OnStageSelect);
		Btn("Close", buttons, clear.OnClose);
		Btn("Twitter", buttons, clear.OnTwitter);
		Btn("Line", buttons, clear.OnLine);
		Btn("Instagram", buttons, clear.OnInstagram);
		clear.Dummy = Obj("Dummy", clear.UI.transform, false);

		var ad = canvasObj.Add<AdPopup>();
		ad.UI = Obj("AdPopup", canvas, false);
		Btn("Close", ad.UI.transform, ad.OnClose);

		var loading = canvasObj.Add<Loading>();
		loading.UI = Obj("Loading", canvas, false);
		loading.Bar = Obj("Bar", loading.UI.transform).Add<Slider>();
		loading._Tips = Label("Tips", loading.UI.transform);
		loading.Play = Btn("Play", loading.UI.transform, loading.OnPlay);

		var tutorial = canvasObj.Add<TutorialText>();
		tutorial.Object = Obj("TutorialText", canvas, false);
		Label("Text", tutorial.Object.transform);
		Obj("cursor", tutorial.Object.transform, false);

		var stageNo = Obj("StageNo", canvas);
		stageNo.Add<StageNo>().TextStageNo = stageNo.Add<Text>();
		var reset = Obj("Reset", canvas).Add<ResetButton>();
		// The Button goes on the ResetButton's own object rather than being created through Btn.
		reset.gameObject.Add<Button>().onClick.AddListener(reset.OnTap);
		Btn("Back", canvas, game.ReturnStageSelect);

		var hintObj = Obj("Hint");
		var hint = hintObj.Add<Hint>();
		var video = hintObj.Add<HintVideo>();
		hintObj.Add<Share>();
		var hintUI = Obj("UI", hintObj.transform).transform;
		hintObj.Add<PopupUI>().Popup = Obj("Popup", hintUI, false);
		// HintCamera shares the rig and the local position but is not tagged, so Camera.main still
		// returns Main Camera.
		hint.Camera = Camera("HintCamera", rig);
		hint.UI = Obj("Image", hintUI, false);
		hint.Image = Obj("Picture", hint.UI.transform).Add<Image>();
		Btn("Close", hint.UI.transform, hint.OnClose);
		video.UI = Obj("Video", hintUI, false);
		video.TextMessage = Label("TextMessage", video.UI.transform);
		video.ButtonVideo = Btn("Watch", video.UI.transform, video.OnWatch);
		// ButtonShare is a plain object that groups the three share buttons.
		video.ButtonShare = Obj("Share", video.UI.transform);
		Btn("Twitter", video.ButtonShare.transform, video.OnTwitter);
		Btn("Line", video.ButtonShare.transform, video.OnLine);
		Btn("Instagram", video.ButtonShare.transform, video.OnInstagram);
		Btn("Close", video.UI.transform, video.OnClose);
		Btn("HintButton", canvas, video.OnOpen);

		var ssObj = Obj("ScreenShot");
		var ss = ssObj.Add<ScreenShot>();
		ssObj.Add<Share>();
		// Here the PopupUI object is named "Back" while ss.UI is named "Popup"; click paths must
		// use these names.
		ssObj.Add<PopupUI>().Popup = Obj("Back", ssObj.transform, false);
		ss.UI = Obj("Popup", ssObj.transform, false);
		ss.SS = Obj("SS", ss.UI.transform).Add<Image>();
		Btn("Twitter", ss.UI.transform, ss.OnTwitter);
		Btn("Line", ss.UI.transform, ss.OnLine);
		Btn("Instagram", ss.UI.transform, ss.OnInstagram);
		Btn("Save", ss.UI.transform, ss.OnSave);
		Btn("Close", ss.UI.transform, ss.OnClose);
		Btn("ScreenShotButton", canvas, ss.OnOpen);

		var gtObj = Obj("GimmickTutorial");
		var gt = gtObj.Add<GimmickTutorial>();
		// As with ScreenShot, the PopupUI object is named "Back" while the tutorial's UI is named
		// "UI".
		gtObj.Add<PopupUI>().Popup = Obj("Back", gtObj.transform, false);
		gt.UI = Obj("UI", gtObj.transform, false);
		gt.ImageAnim = Obj("Anim", gt.UI.transform).Add<Image>();
		gt.TextGimmick = Label("Text", gt.UI.transform);
		Btn("Close", gt.UI.transform, gt.OnClose);
	}

	static GameObject Tile(string name, int children = 1)
	{
		var root = Obj(name);
		var t = root.transform;
		// t moves down each time, so two children give switch/model/model rather than two
		// siblings.
		for (int i = 0; i < children; i++) t = Obj("model", t).transform;
		return root;
	}

	static void GamePrefabs()
	{
		Engine.RegisterPrefab("Prefab/box", () =>
		{
			var box = Obj("box");
			// The Cube tag is what Player.Screen uses to draw cubes on the board.
			box.tag = "Cube";
			// The curve goes up to 0.2 at the halfway point and back to 0 at the end.
			box.Add<Cube>().Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.2f), new Keyframe(1, 0));
			var anim = box.Add<Animator>();
			anim.States.AddRange(new[] { ("goal", "IsGoal"), ("warp_in", "IsWarpIn"), ("warp_out", "IsWarpOut"), ("stamp", "IsStamp") });
			var rot = Obj("rot", box.transform).transform;
			var mesh = Obj("mesh", rot);
			mesh.Add<MeshRenderer>().material = new Material("mc_cube_mat");
			// Each mark's up points out of its own face: top, bottom, right, left, front, back.
			var faces = new[] { Quaternion.identity, Quaternion.Euler(180, 0, 0), Quaternion.Euler(0, 0, -90),
				Quaternion.Euler(0, 0, 90), Quaternion.Euler(90, 0, 0), Quaternion.Euler(-90, 0, 0) };
			// All six marks start hidden, each turned to face out of its own side.
			for (int i = 0; i < 6; i++) Obj("mark" + i, mesh.transform, false).transform.localRotation = faces[i];
			// The bomb is on the left face.
			Obj("bomb", mesh.transform, false).transform.localRotation = faces[3];
			Obj("mc_face_appearance", rot, false);
			return box;
		});
		// These tiles have a single "model" child; each factory captures its own name from the
		// loop.
		foreach (var name in new[] { "start", "arrow", "conveyor", "ghost", "right_rotation", "warp", "dont_put", "stamp", "goal", "goal_stamp", "transparent", "stamp_gimmick", "mc_kira_eff" })
		{
			Engine.RegisterPrefab("Prefab/" + name, () => Tile(name));
		}
		Engine.RegisterPrefab("Prefab/switch", () =>
		{
			var sw = Tile("switch", 2);
			// The Animator goes on the innermost model, at switch/model/model.
			sw.transform.GetChild(0).GetChild(0).gameObject.Add<Animator>().States.Add(("on", "IsOn"));
			return sw;
		});
		Engine.RegisterPrefab("Prefab/fall", () =>
		{
			var fall = Tile("fall");
			// The FloorFall tag and component are added on top of the plain tile.
			fall.tag = "FloorFall";
			fall.Add<FloorFall>();
			return fall;
		});
		Engine.RegisterPrefab("Prefab/tap_dummy", () =>
		{
			var dummy = Obj("tap_dummy");
			dummy.layer = 10;
			dummy.Add<BoxCollider>().size = new Vector3(1, 0.2f, 1);
			return dummy;
		});
		Engine.RegisterPrefab("Prefab/mc_clear_eff", () =>
		{
			var eff = Obj("mc_clear_eff");
			eff.Add<Animator>().DefaultState = "play";
			return eff;
		});
		// All five navi prefabs build an object named "navi"; i is not used inside the factory.
		for (int i = 0; i < 5; i++) Engine.RegisterPrefab("Prefab/UI/navi" + i, () => Obj("navi"));
		foreach (var path in new[] { Define.PATH_MAT_ARROW_ON, Define.PATH_MAT_ARROW_OFF, Define.PATH_MAT_CUBE_GHOST })
		{
			// The material takes its name from the last path segment, so "a/b/c" gives "c".
			Engine.RegisterResource(path, () => new Material(path.Substring(path.LastIndexOf('/') + 1)));
		}
		for (int i = 0; i < (int)Define.GimmickTutorial.Max; i++)
		{
			// A 1×1 texture is registered for each gimmick tutorial, but only under frame index 0.
			Engine.RegisterResource(string.Format(Define.PATH_GIMMICK_TUTORIAL, (Define.GimmickTutorial)i, 0), () => new Texture2D(1, 1));
		}
	}
}
