// Stand-in for the Unity engine's object model and frame loop (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour, coroutines, SceneManager's loads): plain, but each part really works as the
// game relies on it. Engine is the host's handle on the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		internal bool _Destroyed;
		string _Name;
		public virtual string name { get { return _Name; } set { _Name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.DestroyQueue.Add(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			// This marks the root of the hierarchy even when obj sits under a parent. Unity
			// applies DontDestroyOnLoad only to root objects and warns for any others.
			if (go != null) go.transform.root.gameObject._Keep = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			return Engine.ActiveObjects().SelectMany(g => g._Components).FirstOrDefault(c => type.IsInstanceOfType(c));
		}
		public static T Instantiate<T>(T original) where T : Object
		{
			var go = original as GameObject;
			// Only prefabs registered through Engine.RegisterPrefab can be copied here. Unity's
			// Instantiate clones any object, including scene objects and components.
			if (go == null || go._Builder == null) throw new ArgumentException("only prefabs can be instantiated here");
			Engine.Building++;
			GameObject copy;
			try
			{
				copy = go._Builder();
				copy.name += "(Clone)";
			}
			finally { Engine.Building--; }
			Engine.WakeAll();
			return copy as T;
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			Engine.Building++;
			T copy;
			try
			{
				copy = Instantiate(original);
				var t = (copy as GameObject).transform;
				t.position = position;
				t.rotation = rotation;
			}
			finally { Engine.Building--; }
			Engine.WakeAll();
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _Components = new List<Component>();
		internal Func<GameObject> _Builder;
		internal bool _Keep;
		bool _Active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.Objects.Add(this);
		}
		/// <summary>A prefab: never in a scene; Instantiate runs the builder for a fresh copy.</summary>
		internal GameObject(string name, Func<GameObject> builder) { this.name = name; _Builder = builder; }

		public Transform transform { get { return (Transform)_Components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _Active; } }
		public bool activeInHierarchy
		{
			get { return _Active && !_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if (_Active == value) return;
			_Active = value;
			if (value) Engine.WakeAll();
			else Disable(this);
		}
		/// <summary>Scripts of a hidden hierarchy get OnEnable again when it shows.</summary>
		static void Disable(GameObject g)
		{
			// Only the flag is cleared, so OnDisable is never called here, unlike in Unity.
			// WakeAll later sees the cleared flag and runs OnEnable again.
			foreach (var b in g._Components.OfType<Behaviour>()) b._Enabled = false;
			foreach (var child in g.transform._Children) Disable(child.gameObject);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c._GameObject = this;
			_Components.Add(c);
			Engine.WakeAll();
			return c;
		}
		public T GetComponent<T>() { return _Components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return _Components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return _Components.OfType<T>().ToArray(); }

		/// <summary>Calls the named method, public or not, on every script of the object.</summary>
		public void SendMessage(string method, object arg = null)
		{
			bool found = false;
			foreach (var c in _Components.OfType<MonoBehaviour>().ToList())
			{
				var m = Engine.Method(c.GetType(), method, arg == null ? 0 : 1);
				if (m == null) continue;
				found = true;
				m.Invoke(c, arg == null ? null : new[] { arg });
			}
			// A missing receiver only gives a plain log line here, whereas Unity's default
			// SendMessage reports it as an error.
			if (!found) Debug.Log("SendMessage " + method + " has no receiver on " + name);
		}

		/// <summary>"a/b/c" finds an active root, then walks children by name even if inactive; a bare name finds active objects only.</summary>
		public static GameObject Find(string path)
		{
			var parts = path.Trim('/').Split('/');
			if (parts.Length == 1) return Engine.ActiveObjects().FirstOrDefault(g => g.name == path);
			var root = Engine.ActiveObjects().FirstOrDefault(g => g.transform.parent == null && g.name == parts[0]);
			var t = root == null ? null : root.transform.FindChild(string.Join("/", parts.Skip(1)));
			return t == null ? null : t.gameObject;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.ActiveObjects().Where(g => g.tag == tag).ToArray(); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
	}

	public class Component : Object
	{
		internal GameObject _GameObject;
		public GameObject gameObject { get { return _GameObject; } }
		public Transform transform { get { return _GameObject.transform; } }
		public override string name { get { return _GameObject.name; } set { _GameObject.name = value; } }
		public T GetComponent<T>() { return _GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return _GameObject.GetComponents<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool _Awoken, _Enabled, _Started;
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal MonoBehaviour Owner;
		internal int SteppedFrame = -1;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { Owner = this };
			co.Stack.Push(routine);
			Engine.Coroutines.Add(co);
			Engine.Step(co);
			return co;
		}
		public void StopCoroutine(Coroutine co) { Engine.Coroutines.Remove(co); }
		public void StopAllCoroutines() { Engine.Coroutines.RemoveAll(c => c.Owner == this); }
	}

	public class Transform : Component
	{
		Transform _Parent;
		internal readonly List<Transform> _Children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return _Parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			var pos = position;
			var rot = rotation;
			if (_Parent != null) _Parent._Children.Remove(this);
			_Parent = p;
			if (p != null) p._Children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
		}
		public Transform root { get { return _Parent == null ? this : _Parent.root; } }
		public int childCount { get { return _Children.Count; } }
		public Transform GetChild(int i) { return _Children[i]; }
		/// <summary>Walks children by name, inactive ones too; "a/b" goes down a level per part.</summary>
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t._Children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Quaternion rotation
		{
			get { return _Parent == null ? localRotation : _Parent.rotation * localRotation; }
			set { localRotation = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * value; }
		}
		public Vector3 position
		{
			// Parent scale plays no part here, unlike in Unity, where a scaled parent also scales
			// a child's world offset.
			get { return _Parent == null ? localPosition : _Parent.rotation * localPosition + _Parent.position; }
			set { localPosition = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * (value - _Parent.position); }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(Vector3 v) { position = position + rotation * v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				// The matrix is built from world rotation and position only, with no scale, unlike
				// Unity's worldToLocalMatrix.
				var m = N.Matrix4x4.CreateFromQuaternion(rotation.Q) * N.Matrix4x4.CreateTranslation(position.N);
				N.Matrix4x4.Invert(m, out var inv);
				return new Matrix4x4(inv);
			}
		}
	}

	/// <summary>
	/// The world: every live object, the frame loop and the scene loads. The host builds scenes through
	/// Register and runs frames through Frame.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Object> DestroyQueue = new List<Object>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> _Scenes = new Dictionary<string, Action>();
		static readonly List<(float time, Action action)> _Later = new List<(float, Action)>();
		static string _PendingScene;
		internal static int Building;
		internal static int FrameCount { get; private set; }
		internal static float Now { get; private set; }
		public static string SceneName { get; private set; }

		internal static IEnumerable<GameObject> ActiveObjects() { return Objects.Where(g => g.activeInHierarchy).ToList(); }
		/// <summary>Every object active in the scene, in the order they were made.</summary>
		public static IEnumerable<GameObject> Active { get { return ActiveObjects(); } }

		public static void RegisterScene(string name, Action builder) { _Scenes[name] = builder; }
		public static void RegisterPrefab(string path, Func<GameObject> builder)
		{
			Resources.Prefabs[path] = () => new GameObject(path.Substring(path.LastIndexOf('/') + 1), builder);
		}
		public static void RegisterResource(string path, Func<Object> make) { Resources.Prefabs[path] = make; }

		/// <summary>Drops every object and builds the named scene, as at the app's start.</summary>
		public static void Start(string scene)
		{
			foreach (var g in Objects.ToList()) Kill(g);
			Objects.Clear();
			DestroyQueue.Clear();
			Coroutines.Clear();
			_Later.Clear();
			_PendingScene = null;
			Input.Clear();
			Build(scene);
		}

		static void Build(string scene)
		{
			SceneName = scene;
			Building++;
			try { _Scenes[scene](); }
			finally { Building--; }
			WakeAll();
		}

		internal static void LoadScene(string name) { _PendingScene = name; }

		/// <summary>Runs an action after some seconds of frame time (the stand-ins' delayed callbacks).</summary>
		public static void After(float seconds, Action action) { _Later.Add((Now + seconds, action)); }

		/// <summary>Awake and OnEnable for every active script that has not woken, unless a build is under way.</summary>
		internal static void WakeAll()
		{
			if (Building > 0) return;
			bool again = true;
			while (again)
			{
				again = false;
				foreach (var g in ActiveObjects())
				{
					foreach (var b in g._Components.OfType<Behaviour>().ToList())
					{
						if (b._Enabled || b._Destroyed || !g.activeInHierarchy) continue;
						b._Enabled = again = true;
						if (!b._Awoken)
						{
							b._Awoken = true;
							Call(b, "Awake");
						}
						Call(b, "OnEnable");
					}
				}
			}
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> _Methods = new Dictionary<(Type, string, int), MethodInfo>();
		/// <summary>A script's method by name and parameter count, public or not, in its class or a base class.</summary>
		internal static MethodInfo Method(Type type, string name, int count)
		{
			if (_Methods.TryGetValue((type, name, count), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == count);
			}
			return _Methods[(type, name, count)] = m;
		}

		internal static void Call(Component c, string method, params object[] args)
		{
			var m = Method(c.GetType(), method, args.Length);
			if (m == null) return;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		static IEnumerable<MonoBehaviour> Scripts()
		{
			return ActiveObjects().SelectMany(g => g._Components.OfType<MonoBehaviour>()).Where(b => !b._Destroyed).ToList();
		}

		/// <summary>One frame: Start, Update, animators, coroutines, OnGUI, destroys, a pending scene load.</summary>
		public static void Frame()
		{
			FrameCount++;
			Now += Time.deltaTime;
			foreach (var l in _Later.Where(l => l.time <= Now).ToList())
			{
				_Later.Remove(l);
				l.action();
			}
			foreach (var b in Scripts().Where(b => !b._Started))
			{
				b._Started = true;
				Call(b, "Start");
			}
			// LateUpdate and FixedUpdate are never called in this loop, unlike in Unity.
			foreach (var b in Scripts().Where(b => b._Started && b.gameObject.activeInHierarchy && !b._Destroyed)) Call(b, "Update");
			foreach (var a in ActiveObjects().SelectMany(g => g._Components.OfType<Animator>()).ToList()) a.Tick();
			foreach (var co in Coroutines.ToList()) Step(co);
			foreach (var b in Scripts()) Call(b, "OnGUI");
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			while (DestroyQueue.Count > 0)
			{
				var list = DestroyQueue.ToList();
				DestroyQueue.Clear();
				foreach (var o in list) Kill(o);
			}
			if (_PendingScene != null)
			{
				var scene = _PendingScene;
				_PendingScene = null;
				foreach (var g in Objects.Where(g => g.transform.parent == null && !g._Keep).ToList()) Kill(g);
				EndOfFrame();
				Build(scene);
			}
		}

		static void Kill(Object o)
		{
			if (o._Destroyed) return;
			if (o is GameObject g)
			{
				var t = g.transform;
				foreach (var child in t._Children.ToList()) Kill(child.gameObject);
				foreach (var c in g._Components.Skip(1).ToList()) Kill(c);
				g._Destroyed = t._Destroyed = true;
				Objects.Remove(g);
				if (t.parent != null) t.parent._Children.Remove(t);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour m && m._Awoken) Call(m, "OnDestroy");
				c._Destroyed = true;
				c.gameObject._Components.Remove(c);
				Coroutines.RemoveAll(co => co.Owner == c);
			}
			else o._Destroyed = true;
		}

		/// <summary>Runs a coroutine to its next yield; a yielded enumerator runs nested.</summary>
		internal static void Step(Coroutine co)
		{
			if (co.SteppedFrame == FrameCount) return;
			if (co.Owner._Destroyed || !co.Owner.gameObject.activeInHierarchy)
			{
				Coroutines.Remove(co);
				return;
			}
			co.SteppedFrame = FrameCount;
			while (co.Stack.Count > 0)
			{
				var it = co.Stack.Peek();
				bool more;
				try { more = it.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Coroutines.Remove(co); return; }
				if (!more) { co.Stack.Pop(); continue; }
				if (it.Current is IEnumerator nested) { co.Stack.Push(nested); continue; }
				// Any other yielded value, such as null or a wait object, resumes on the next
				// frame. Unity would honour a WaitForSeconds delay or wait for a yielded Coroutine
				// to finish.
				return;
			}
			Coroutines.Remove(co);
		}

		/// <summary>Tells a persistent object's scripts that the app lost or regained focus.</summary>
		public static void Focus(bool focus)
		{
			foreach (var b in Scripts()) Call(b, "OnApplicationFocus", focus);
		}
	}
}
