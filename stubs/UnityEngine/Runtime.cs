// Stand-in for the Unity engine's run-time services (UnityEngine.Time, Input, Event, Screen, Application,
// Debug, Resources, Camera, Physics, Animator, AnimationCurve, AudioSource, textures, GUI, WWW): plain, each
// doing what the game relies on; nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>One frame at the target frame rate, not the wall clock.</summary>
		public static float deltaTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }
	}

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>The host sets each frame's pointer, buttons and touches.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool Down, Held, Up, Moved;
		public static List<Touch> Touches = new List<Touch>();
		/// <summary>
		/// Only button 0 is ever reported, from the flags the host sets; Unity also reports the
		/// right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && Down; }
		public static bool GetMouseButton(int button) { return button == 0 && Held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Up; }
		/// <summary>
		/// Always false here, whatever the key; Unity reports the keyboard.
		/// </summary>
		public static bool GetKeyDown(string key) { return false; }
		public static int touchCount { get { return Touches.Count; } }
		public static Touch GetTouch(int i) { return Touches[i]; }
		public static void Clear()
		{
			Down = Held = Up = Moved = false;
			Touches.Clear();
		}
	}

	public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint }

	public class Event
	{
		public EventType type;
		/// <summary>
		/// Built anew on each read from the Input flags, with Down taking precedence over Up and Up
		/// over a drag, else Repaint; Unity's is the event being processed in OnGUI.
		/// </summary>
		public static Event current
		{
			get
			{
				var t = Input.Down ? EventType.MouseDown : Input.Up ? EventType.MouseUp
					: Input.Held && Input.Moved ? EventType.MouseDrag : EventType.Repaint;
				return new Event { type = t };
			}
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1080 by 1920 portrait screen; Unity reports the real display size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>From the setting GAME_DATA_DIR, else ~/.magiccube.</summary>
		public static string persistentDataPath
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".magiccube");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
		public static void LogException(Exception e) { Console.WriteLine("[error] " + e); }
	}

	public class ScriptableObject : Object { }

	public static class Resources
	{
		internal static readonly Dictionary<string, Func<Object>> Prefabs = new Dictionary<string, Func<Object>>();
		static readonly JsonSerializerOptions _Json = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

		public static Object Load(string path) { return Prefabs.TryGetValue(path, out var make) ? make() : null; }
		/// <summary>Registered prefabs and placeholders; a ScriptableObject from Resources/path.json beside the build.</summary>
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
			{
				var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
				return File.Exists(file) ? JsonSerializer.Deserialize<T>(File.ReadAllText(file), _Json) : null;
			}
			return Load(path) as T;
		}
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>The nearest active box collider whose layer is in the mask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach (var g in Engine.ActiveObjects().Where(g => (layerMask & (1 << g.layer)) != 0))
			{
				foreach (var box in g.GetComponents<BoxCollider>())
				{
					var inv = Quaternion.Inverse(g.transform.rotation);
					var o = inv * (ray.origin - g.transform.position) - box.center;
					var d = inv * ray.direction;
					float near = float.NegativeInfinity, far = float.PositiveInfinity;
					float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hs = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
					for (int i = 0; i < 3 && near <= far; i++)
					{
						if (Math.Abs(dd[i]) < 1e-6f)
						{
							if (Math.Abs(oo[i]) > hs[i]) near = float.PositiveInfinity;
							continue;
						}
						float t1 = (-hs[i] - oo[i]) / dd[i], t2 = (hs[i] - oo[i]) / dd[i];
						near = Math.Max(near, Math.Min(t1, t2));
						far = Math.Min(far, Math.Max(t1, t2));
					}
					// A ray that starts inside a box hits it at distance 0 here; Unity's Raycast
					// misses colliders that contain the ray's origin.
					if (near <= far && far >= 0 && near <= maxDistance && Math.Max(near, 0) < hit.distance)
					{
						hit = new RaycastHit { collider = box, distance = Math.Max(near, 0) };
					}
				}
			}
			return hit.collider != null;
		}
	}

	/// <summary>An orthographic camera looking along its transform's forward axis.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
		public static Camera main
		{
			get { return Engine.ActiveObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
		/// <summary>
		/// Draws nothing, unlike Unity.
		/// </summary>
		public void Render() { }

		float Scale { get { return orthographicSize / (Screen.height / 2f); } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + transform.right * ((p.x - Screen.width / 2f) * Scale)
				+ transform.up * ((p.y - Screen.height / 2f) * Scale) + transform.forward * p.z;
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward); }
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			var d = w - transform.position;
			return new Vector3(Screen.width / 2f + Vector3.Dot(d, transform.right) / Scale,
				Screen.height / 2f + Vector3.Dot(d, transform.up) / Scale, Vector3.Dot(d, transform.forward));
		}
	}

	public struct AnimatorStateInfo
	{
		internal string Name;
		public float normalizedTime;
		public bool IsName(string name) { return Name == name; }
	}

	/// <summary>The current state is the first whose bool parameter is true, else the default; normalizedTime runs 0 to 1 a second.</summary>
	public class Animator : Behaviour
	{
		public string DefaultState = "idle";
		public List<(string state, string parameter)> States = new List<(string, string)>();
		readonly Dictionary<string, bool> _Params = new Dictionary<string, bool>();
		string _State;
		float _Time;

		public void SetBool(string name, bool value) { _Params[name] = value; }
		bool GetBool(string name) { return _Params.TryGetValue(name, out var v) && v; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { Name = _State ?? DefaultState, normalizedTime = _Time };
		}
		internal void Tick()
		{
			var state = States.Where(s => GetBool(s.parameter)).Select(s => s.state).FirstOrDefault() ?? DefaultState;
			if (state != _State) { _State = state; _Time = 0; }
			else _Time += Time.deltaTime;
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		readonly Keyframe[] _Keys;
		public AnimationCurve(params Keyframe[] keys) { _Keys = keys.OrderBy(k => k.time).ToArray(); }
		/// <summary>Linear between the keys, held flat outside them.</summary>
		public float Evaluate(float t)
		{
			if (_Keys.Length == 0) return 0;
			if (t <= _Keys[0].time) return _Keys[0].value;
			for (int i = 1; i < _Keys.Length; i++)
			{
				if (t <= _Keys[i].time)
				{
					var a = _Keys[i - 1];
					var b = _Keys[i];
					return a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
				}
			}
			return _Keys[_Keys.Length - 1].value;
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		/// <summary>
		/// Stays true until Stop or Pause, since no clip ever ends here; in Unity it turns false
		/// when a clip finishes.
		/// </summary>
		public bool isPlaying { get; private set; }
		bool IsPaused { get; set; }
		public void Play() { isPlaying = true; IsPaused = false; }
		public void Stop() { isPlaying = IsPaused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; IsPaused = true; } }
		public void UnPause() { if (IsPaused) { isPlaying = true; IsPaused = false; } }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { ARGB32, RGB24 }

	/// <summary>A blank texture: pixels are never drawn, EncodeToPNG gives a valid PNG of it.</summary>
	public class Texture2D : Texture
	{
		/// <summary>
		/// Format and mipmap are ignored.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipmap = false)
		{
			this.width = width;
			this.height = height;
		}
		public void SetPixel(int x, int y, Color color) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)width);
			BigEndian(ihdr, 4, (uint)height);
			ihdr[8] = 8;
			ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			uint crc = 0xFFFFFFFF;
			foreach (var b in head.Skip(4).Concat(data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var tail = new byte[4];
			BigEndian(tail, 0, ~crc);
			s.Write(head);
			s.Write(data);
			s.Write(tail);
		}
	}

	public class RenderTexture : Texture
	{
		public bool enableRandomWrite;
		public static RenderTexture active;
		/// <summary>
		/// The depth argument is ignored.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		/// <summary>
		/// The pivot is ignored.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}

	public class Material : Object
	{
		public Material(string name) { this.name = name; }
		public void SetTextureOffset(string property, Vector2 offset) { }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public static class GUI
	{
		public static Color color;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class WWW
	{
		public byte[] bytes;
		/// <summary>
		/// The url is read at once as a local file path, and a missing file gives empty bytes;
		/// Unity's WWW downloads over the network.
		/// </summary>
		public WWW(string url) { bytes = File.Exists(url) ? File.ReadAllBytes(url) : new byte[0]; }
	}

	public class WaitForEndOfFrame { }

	public class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
