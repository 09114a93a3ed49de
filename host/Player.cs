// The player's side of the host: each typed command becomes the frames of touches that the phone would feed
// the game, and "screen" prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Parse;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Every command drives the engine directly through the static Input and Engine.Frame, and _Last
/// carries the pointer position from one frame to the next, across commands.
/// </summary>
public class Player
{
	/// <summary>Where the parts bar and the buttons sit: over the game's GamePanel collider, else at the bottom.</summary>
	static Vector3 BarPoint
	{
		// BarPoint is looked up again on each read, so after a scene change it follows the new
		// GamePanel, or falls back to the fixed point when no such object is loaded.
		get
		{
			var bar = GameObject.Find("CameraRig/Main Camera/GamePanel");
			// The result's z is the depth from the camera; Step copies it into Input.mousePosition
			// unchanged, and Input.Moved ignores it.
			return bar != null ? Camera.main.WorldToScreenPoint(bar.transform.position) : new Vector3(540, 96, 0);
		}
	}
	/// <summary>
	/// Center is used by FreePoint when there is no main camera, and it is the midpoint between the
	/// two pinch touches.
	/// </summary>
	static readonly Vector3 Center = new Vector3(540, 960, 0);
	/// <summary>
	/// _Last starts at zero, so the first Step anywhere other than the origin counts as a move.
	/// </summary>
	Vector3 _Last;

	public bool Quit { get; private set; }

	/// <summary>Starts the app as the phone would: the init scene, then its first frames.</summary>
	public Player()
	{
		// Scenes must be registered before Engine.Start so that "init" can be found; Register also
		// registers the prefabs.
		Scenes.Register();
		Engine.Start("init");
		// Two idle frames run so the init scene has advanced before the first command is read.
		Idle(2);
	}

	public void Do(string line)
	{
		// RemoveEmptyEntries keeps repeated spaces from making empty words; a blank line returns
		// without running any frame.
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// rest keeps the spacing inside the arguments, so click paths and push texts can contain
		// spaces; for example, "push  hello world" gives "hello world".
		var rest = line.Trim().Substring(words[0].Length).Trim();
		float a = 0, b = 0;
		// Numbers parse with the invariant culture, so "1.5" is one and a half on any locale. two
		// is true only for exactly two numeric arguments, and one only for exactly one.
		bool two = words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out a)
			&& float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out b);
		bool one = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out a);
		switch (words[0])
		{
			// A "tap" with non-numeric arguments matches neither guard and falls through to the
			// usage message.
			case "tap" when words.Length == 1: Tap(FreePoint()); break;
			// Coordinates are truncated, so "tap 2.9 3" taps cell (2, 3).
			case "tap" when two: Cell((int)a, (int)b, Tap); break;
			case "click" when rest.Length > 0: Click(rest); break;
			// The cell must parse as integers, so "drop PATH 2.5 3" prints the usage; the path is
			// a single word here, so it cannot contain spaces.
			case "drop" when words.Length == 4 && int.TryParse(words[2], out var x) && int.TryParse(words[3], out var y): Drop(words[1], x, y); break;
			case "drag" when two: Drag(new Vector3(a, b, 0)); break;
			case "pinch" when one && a > 0: Pinch(a); break;
			// Seconds become frames at 30 per second: "wait 1.5" runs 45 frames, and "wait 0.01"
			// rounds to 0 and runs none.
			case "wait" when one && a >= 0: Idle((int)Math.Round(a * 30)); break;
			// N is truncated to an int; one frame follows whether or not a dialog took the answer.
			case "alert" when one:
				if (!Plugins.Answer((int)a)) Console.WriteLine("no dialog is open");
				Idle(1);
				break;
			// Focus is lost for one frame and then regained for one frame.
			case "focus":
				Engine.Focus(false);
				Idle(1);
				Engine.Focus(true);
				Idle(1);
				break;
			case "push" when rest.Length > 0:
				ParsePush.Receive(rest);
				Idle(1);
				break;
			case "screen": Console.Write(Screen()); break;
			case "quit": Quit = true; break;
			default: Console.WriteLine("unknown command: " + line.Trim() + " (tap, tap X Y, click PATH, drop PATH X Y, drag DX DY, pinch F, wait S, alert N, focus, push TEXT, screen, quit)"); break;
		}
	}

	/// <summary>One frame with the pointer at pos; handlers run first, as the event system does.</summary>
	void Step(Vector3 pos, bool down, bool held, bool up, Action before = null)
	{
		// Moved compares only x and y, so a repeated point gives false even if the depth differs.
		Input.mousePosition = pos;
		Input.Moved = pos.x != _Last.x || pos.y != _Last.y;
		_Last = pos;
		Input.Down = down;
		Input.Held = held;
		Input.Up = up;
		// Exactly one touch, at the pointer, replaces whatever a pinch left behind.
		Input.Touches.Clear();
		Input.Touches.Add(new Touch { position = pos });
		// before runs after Input is set and before the frame, so the handlers that Click and Drop
		// call see the same pointer state as that frame.
		before?.Invoke();
		Engine.Frame();
		// Cleared after the frame, so the following Idle frames run with no down, held or up
		// state.
		Input.Clear();
	}

	void Idle(int frames)
	{
		for (int i = 0; i < frames; i++) Engine.Frame();
	}

	void Tap(Vector3 pos)
	{
		// A tap is a down frame and an up frame at the same point, followed by one idle frame.
		Step(pos, true, true, false);
		Step(pos, false, false, true);
		Idle(1);
	}

	/// <summary>A point on the screen where no collider is hit.</summary>
	static Vector3 FreePoint()
	{
		var cam = Camera.main;
		// With no main camera there is nothing to raycast, so Center is used.
		if (cam == null) return Center;
		var points = new[] { new Vector3(540, 1850, 0), new Vector3(60, 1850, 0), new Vector3(1020, 1850, 0), new Vector3(60, 600, 0), new Vector3(1020, 600, 0) };
		// Each candidate is cast against every layer with unlimited length, and the first that
		// hits nothing wins; if every candidate hits, points[0] is returned anyway.
		return points.FirstOrDefault(p => !Physics.Raycast(cam.ScreenPointToRay(p), out var hit, Mathf.Infinity, ~0), points[0]);
	}

	static void Cell(int x, int y, Action<Vector3> act)
	{
		// Bounds are exclusive at the top: x equal to Define.FLOOR_X is rejected, and nothing is
		// stepped.
		if (Camera.main == null || x < 0 || y < 0 || x >= Define.FLOOR_X || y >= Define.FLOOR_Y)
		{
			Console.WriteLine("no board cell " + x + " " + y + " here");
			return;
		}
		// Board cell (x, y) sits at world (x, 0, y), with y on the world z axis, matching the
		// floor tiles laid out in Scenes.Game.
		act(Camera.main.WorldToScreenPoint(new Vector3(x, 0, y)));
	}

	static void Send<T>(GameObject target, Action<T> call)
	{
		// With an interface T, every component on the object that implements it receives the call.
		foreach (var h in target.GetComponents<T>()) call(h);
	}

	void Click(string path)
	{
		// Find has already printed the reason when it returns null, so no frame runs.
		var target = Find(path);
		if (target == null) return;
		var button = target.GetComponent<Button>();
		// The pointer is placed at BarPoint, but the handlers are called on the target directly
		// rather than found by raycast.
		Step(BarPoint, true, true, false, () => Send<IPointerDownHandler>(target, h => h.OnPointerDown(new PointerEventData())));
		Step(BarPoint, false, false, true, () =>
		{
			Send<IPointerUpHandler>(target, h => h.OnPointerUp(new PointerEventData()));
			// onClick runs only if the button is interactable and still active after the down
			// frame. A target without a Button gets only the down and up handlers and prints
			// nothing.
			if (button != null && button.interactable && target.activeInHierarchy) button.onClick.Invoke();
			else if (button != null) Console.WriteLine(path + " can't be pressed now");
		});
		Idle(1);
	}

	void Drop(string path, int x, int y)
	{
		var target = Find(path);
		if (target == null) return;
		Cell(x, y, cell =>
		{
			// One PointerEventData is shared by down, exit and up, so a handler that keeps it sees
			// the same object throughout.
			var data = new PointerEventData();
			Step(BarPoint, true, true, false, () => Send<IPointerDownHandler>(target, h => h.OnPointerDown(data)));
			// The midpoint frame moves the pointer off the bar and sends exit to the target while
			// the pointer is still held.
			Step((BarPoint + cell) * 0.5f, false, true, false, () => Send<IPointerExitHandler>(target, h => h.OnPointerExit(data)));
			// Three held frames at the cell come before the release.
			for (int i = 0; i < 3; i++) Step(cell, false, true, false);
			Step(cell, false, false, true, () => Send<IPointerUpHandler>(target, h => h.OnPointerUp(data)));
			Idle(1);
		});
	}

	void Drag(Vector3 by)
	{
		// Every drag starts from the same fixed point, whatever the screen shows there.
		var from = new Vector3(540, 1200, 0);
		Step(from, true, true, false);
		// Ten even steps: "drag 100 0" moves 10 px per frame from (540, 1200) to (640, 1200).
		for (int i = 1; i <= 10; i++) Step(from + by * (i / 10f), false, true, false);
		// This extra held frame repeats the end point, so Moved is false just before the release.
		Step(from + by, false, true, false);
		Step(from + by, false, false, true);
		Idle(1);
	}

	void Pinch(float factor)
	{
		for (int i = 0; i <= 10; i++)
		{
			// half grows linearly from 150 at i = 0 to 150 * factor at i = 10; for factor 2 it
			// goes 150, 165, … 300, spreading the touches from 300 to 600 px apart.
			float half = 150 * (1 + (factor - 1) * i / 10f);
			// Pinch bypasses Step, so mousePosition and _Last stay as they were.
			Input.Touches.Clear();
			Input.Touches.Add(new Touch { position = Center - new Vector3(half, 0, 0) });
			Input.Touches.Add(new Touch { position = Center + new Vector3(half, 0, 0) });
			Engine.Frame();
		}
		Input.Clear();
		Idle(1);
	}

	static GameObject Find(string path)
	{
		var found = Resolve(path);
		// Resolve can return an inactive object, and Find rejects it because a player could not
		// press it.
		if (found == null || !found.activeInHierarchy)
		{
			Console.WriteLine("nothing to press at " + path);
			return null;
		}
		return found;
	}

	/// <summary>"a/b[2]/c": by name from an active root; [i] picks the i-th of several with that name.</summary>
	public static GameObject Resolve(string path)
	{
		// Roots are the parentless objects in Engine.Active; deeper levels walk GetChild, which
		// includes inactive children.
		IEnumerable<Transform> level = Engine.Active.Where(g => g.transform.parent == null).Select(g => g.transform);
		Transform found = null;
		foreach (var part in path.Split('/'))
		{
			var name = part;
			int index = 0, open = part.LastIndexOf('[');
			// A suffix counts only when "[" is not the first character and the text inside parses:
			// "Close[1]" gives name Close and index 1, while "a[x]" keeps the whole text as the
			// name and index 0.
			if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index)) name = part.Substring(0, open);
			// The index counts only siblings with that name, in child order, so "Close[1]" is the
			// second child named Close.
			found = level.Where(t => t.gameObject.name == name).Skip(index).FirstOrDefault();
			if (found == null) break;
			level = Enumerable.Range(0, found.childCount).Select(found.GetChild);
		}
		// If any part fails to match, the loop stops and the result is null.
		return found == null ? null : found.gameObject;
	}

	static string PathOf(Transform t)
	{
		// PathOf mirrors Resolve: siblings are the root objects or the parent's children, taken in
		// the same order Resolve uses.
		var siblings = t.parent == null ? Engine.Active.Where(g => g.transform.parent == null).Select(g => g.transform).ToList()
			: Enumerable.Range(0, t.parent.childCount).Select(t.parent.GetChild).ToList();
		var same = siblings.Where(s => s.gameObject.name == t.gameObject.name).ToList();
		// An index is added only when a name is shared, so the printed paths can be passed back to
		// click or drop.
		var part = t.gameObject.name + (same.Count > 1 ? "[" + same.IndexOf(t) + "]" : "");
		return t.parent == null ? part : PathOf(t.parent) + "/" + part;
	}

	/// <summary>
	/// Gimmicks with no direction map to fixed two-character cells, matching the width of "[]".
	/// </summary>
	static readonly Dictionary<Define.Gimmick, string> Tiles = new Dictionary<Define.Gimmick, string>
	{
		{ Define.Gimmick.None, "  " }, { Define.Gimmick.Normal, ". " }, { Define.Gimmick.Goal, "GG" }, { Define.Gimmick.DontPut, "XX" },
		{ Define.Gimmick.Transparent, "~~" }, { Define.Gimmick.Switch, "SW" }, { Define.Gimmick.Warp, "WW" },
		{ Define.Gimmick.TurnRight, "TR" }, { Define.Gimmick.Stamp, "ST" }, { Define.Gimmick.Fall, "FF" },
	};

	static string Tile(Define.Gimmick g)
	{
		if (Tiles.TryGetValue(g, out var s)) return s;
		// The rest have a direction: StartUp "S^", StartBombRight "B>", ArrowDown "Av", ConveyorLeft "C<", GhostUp "H^".
		var name = g.ToString();
		// The method group tests the suffixes in order, and the index picks the same position in
		// "^>v<": ArrowRight gives 1 and therefore "A>".
		int dir = Array.FindIndex(new[] { "Up", "Right", "Down", "Left" }, name.EndsWith);
		// StartBomb and Ghost get their own letters; any other name uses its first letter.
		return (name.StartsWith("StartBomb") ? "B" : name.StartsWith("Ghost") ? "H" : name.Substring(0, 1)) + "^>v<"[dir];
	}

	/// <summary>What a player would see: scene, fade, dialog, popups, texts, buttons, sound and the board.</summary>
	public static string Screen()
	{
		var sb = new StringBuilder();
		var fade = FadeManager.Instance;
		sb.Append("scene: " + Engine.SceneName);
		// Without a FadeManager instance, the fade part is left out.
		if (fade != null)
		{
			// While a fade runs, its direction is shown; otherwise the last fade decides, with
			// FadeOut shown as black and anything else as clear.
			sb.Append("   fade: " + (fade.IsFade() ? "fading " + (fade.GetFade() == FadeManager.Fade.FadeIn ? "in" : "out")
				: fade.GetFade() == FadeManager.Fade.FadeOut ? "black" : "clear"));
		}
		var bgm = GameObject.Find("SoundManager/bgm");
		if (bgm != null)
		{
			var sources = bgm.GetComponents<AudioSource>();
			// The index of each playing source is cast to SoundManager.Bgm; this relies on
			// Scenes.Init adding one source per Bgm value, in enum order.
			var playing = Enumerable.Range(0, sources.Length).Where(i => sources[i].isPlaying).ToList();
			sb.Append("   bgm: " + (playing.Count == 0 ? "none" : string.Join(", ", playing.Select(i => (SoundManager.Bgm)i + " volume " + sources[i].volume.ToString("0.00", CultureInfo.InvariantCulture)))));
		}
		sb.AppendLine();
		if (Plugins.IsAlertOpen) sb.AppendLine("dialog open: answer with alert N");
		// Engine.Active is read once, so the popups and the texts come from the same snapshot.
		var objects = Engine.Active.ToList();
		// A popup is listed only while its UI object is active in the hierarchy.
		var popups = objects.SelectMany(g => g.GetComponents<PopupBase>()).Where(p => p.UI != null && p.UI.activeInHierarchy).Select(p => p.GetType().Name).ToList();
		if (popups.Count > 0) sb.AppendLine("popups: " + string.Join(", ", popups));
		foreach (var g in objects)
		{
			var text = g.GetComponent<Text>();
			// Newlines are escaped so each text stays on one output line.
			if (text != null && !string.IsNullOrEmpty(text.text)) sb.AppendLine("text   " + PathOf(g.transform) + ": " + text.text.Replace("\n", "\\n"));
			var button = g.GetComponent<Button>();
			if (button != null) sb.AppendLine("button " + PathOf(g.transform) + (button.interactable ? "" : " (can't be pressed)"));
			if (g.name.StartsWith("StageSelectLockMessage")) sb.AppendLine("locked " + PathOf(g.transform));
		}
		if (Engine.SceneName == "game" && StageManager.Instance != null)
		{
			var cubes = GameObject.FindGameObjectsWithTag("Cube").Select(c => c.transform.position).ToList();
			sb.AppendLine("board (row 13 at the top; [] is a cube):");
			for (int y = Define.FLOOR_Y - 1; y >= 0; y--)
			{
				sb.Append(y.ToString("00") + " ");
				for (int x = 0; x < Define.FLOOR_X; x++)
				{
					// A cube is drawn when its rounded x and z match the cell and its y is above
					// -1; otherwise the tile under it shows.
					bool cube = cubes.Any(c => Math.Round(c.x) == x && Math.Round(c.z) == y && c.y > -1);
					sb.Append(cube ? "[]" : Tile(StageManager.Instance.GetGimmick(new Position(x, y))));
				}
				sb.AppendLine();
			}
			// Column labels are two digits each, matching the two-character cells, after three
			// spaces that line up with the "00 " row labels.
			sb.AppendLine("   " + string.Concat(Enumerable.Range(0, Define.FLOOR_X).Select(x => x.ToString("00"))));
		}
		return sb.ToString();
	}
}
