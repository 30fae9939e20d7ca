// Stand-in for the Unity engine (UnityEngine): a plain replacement of the members this project
// calls, with no physics, rendering or sound output. Engine holds the scene and the frame loop
// that Unity would run; only the host (example/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SystemLanguage { English, ChineseSimplified }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0#}, {1:0.0#}, {2:0.0#})", x + 0f, y + 0f, z + 0f);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// The rotation that turns the forward axis (0, 0, 1) towards dir.
		public static Quaternion LookRotation(Vector3 dir)
		{
			// Turns forward onto dir by the shortest arc and takes no up vector, so the result's
			// up axis can differ from Unity's LookRotation, which keeps it toward Vector3.up.
			var m = dir.magnitude;
			if (m == 0) return identity;
			var q = new Quaternion(-dir.y / m, dir.x / m, 0, 1 + dir.z / m);
			var n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.w * q.w);
			return n == 0 ? new Quaternion(0, 1, 0, 0) : new Quaternion(q.x / n, q.y / n, 0, q.w / n);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black => new Color(0, 0, 0);
		public static Color white => new Color(1, 1, 1);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
	}

	public class Object
	{
		internal bool destroyed;
		string _name;
		public virtual string name { get => _name; set => _name = value; }

		// Unity's null rule: a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<object, object>();
			// The cast means only a GameObject can be copied here; Unity's Instantiate also takes
			// a component and copies its whole object.
			var copy = Clone((GameObject)original, map);
			foreach (var c in map.Values.OfType<Component>())
				for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.roots.Add(copy);
			return copy;
		}

		static GameObject Clone(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, false) { tag = src.tag };
			go.SetActive(src.activeSelf);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.rotation = src.transform.rotation;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components.Where(c => !(c is Transform)))
			{
				var copy = c.CloneFor(go);
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.children)
				Clone(child.gameObject, map).transform.parent = go.transform;
			return go;
		}

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) => Engine.destroys.Add((obj, Time.now + t));
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (inScene) Engine.roots.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		/// <summary>
		/// Includes components on inactive children, as does GetComponentInChildren; Unity's
		/// parameterless forms skip inactive objects.
		/// </summary>
		public T[] GetComponentsInChildren<T>() =>
			components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

		// Calls the method of that name, whatever its access, on each component that has it.
		public void SendMessage(string methodName)
		{
			// A message that no component answers does nothing; Unity's SendMessage logs an error
			// by default.
			foreach (var c in components.ToList()) Engine.Call(c, methodName);
		}

		/// <summary>
		/// Matches the whole name only, while Unity also takes a path such as "Parent/Child".
		/// </summary>
		public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// An unknown tag gives an empty array here; Unity throws a UnityException for a tag that
		/// is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal virtual Component CloneFor(GameObject go)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get => _parent;
			set
			{
				// Keeps localPosition, so the world position shifts with the new parent; Unity's
				// parent setter keeps the world position.
				_parent?.children.Remove(this);
				Engine.roots.Remove(gameObject);
				_parent = value;
				value?.children.Add(this);
			}
		}
		public Vector3 position
		{
			// Adds parent offsets only, ignoring the parents' rotation and scale, which Unity
			// applies.
			get => _parent is null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent is null ? value : value - _parent.position;
		}
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override Component CloneFor(GameObject go)
		{
			var c = (MonoBehaviour)base.CloneFor(go);
			c.started = false;
			return c;
		}

		public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
		// Stops only coroutines started by name; this stand-in starts none that way.
		public void StopCoroutine(string methodName) { }
		public void StopAllCoroutines()
		{
			foreach (var r in Engine.routines.Where(r => ReferenceEquals(r.owner, this))) r.stopped = true;
			Engine.routines.RemoveAll(r => r.stopped);
		}
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.now + time));
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Behaviour
	{
		public Material material;

		// Each renderer of a copy gets its own material, as Unity's renderer.material does.
		internal override Component CloneFor(GameObject go)
		{
			var c = (Renderer)base.CloneFor(go);
			c.material = material is null ? null : new Material { color = material.color };
			return c;
		}
	}
	public class MeshRenderer : Renderer { }
	public class Collider : Behaviour { }
	public class BoxCollider : Collider { }
	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool blocksRaycasts = true;
	}
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public Color startColor = Color.white;
	}

	public class Rigidbody : Component
	{
		bool sleeping;
		/// <summary>
		/// Stored only: with no physics step, velocity never moves the object.
		/// </summary>
		public Vector3 velocity;
		public void Sleep() { sleeping = true; velocity = Vector3.zero; }
		public void WakeUp() => sleeping = false;
		public bool IsSleeping() => sleeping;
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Keeps just the name; length, channels, frequency and stream are ignored and no samples
		/// exist.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
	}

	// Records and prints what it is asked to play; nothing is heard.
	public class AudioSource : Behaviour
	{
		public readonly List<string> played = new List<string>();
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			played.Add(clip.name);
			Debug.Log("sound: " + clip.name + " at volume " + volumeScale.ToString(CultureInfo.InvariantCulture));
		}
	}

	public static class Time
	{
		internal static double now;
		public static float timeScale = 1;
		public static float time => (float)now;
		/// <summary>
		/// Every frame lasts exactly 1/60 s of unscaled time, unlike Unity's measured frame time.
		/// </summary>
		public static float unscaledDeltaTime => Engine.FrameTime;
		public static float deltaTime => Engine.FrameTime * timeScale;
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random();
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		public static float Range(float min, float max) => min + rng.Next(0x1000001) / (float)0x1000000 * (max - min);
	}

	public static class Mathf
	{
		public static int Abs(int value) => Math.Abs(value);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Input
	{
		internal static bool tap;
		/// <summary>
		/// True only for button 0, and only in a frame the host runs with a tap.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && tap;
	}

	public static class Application
	{
		/// <summary>
		/// Read once from the LANG environment variable, Chinese for any value starting with "zh";
		/// Unity asks the operating system.
		/// </summary>
		public static SystemLanguage systemLanguage = (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("zh")
			? SystemLanguage.ChineseSimplified : SystemLanguage.English;

		public static void Quit()
		{
			// Nothing exits: the first call sets HasQuit, which the host loop checks, and sends
			// OnApplicationQuit at once; later calls do nothing.
			if (Engine.HasQuit) return;
			Engine.HasQuit = true;
			foreach (var b in Engine.Behaviours()) Engine.Call(b, "OnApplicationQuit");
		}
		public static void LoadLevel(int index) => Engine.pendingLevel = index;
		// No browser here: the URL is printed.
		public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
	}

	// In memory; the host loads them from a file and saves them back.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void DeleteAll() => values.Clear();

		public static void Load(string path)
		{
			if (!File.Exists(path)) return;
			// Reads lines of key, type and value split by tabs, skipping any without three fields;
			// type "int" parses an int, anything else a float.
			foreach (var parts in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
				values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : (object)float.Parse(parts[2], CultureInfo.InvariantCulture);
		}
		public static void Save(string path) =>
			File.WriteAllLines(path, values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
	}

	// The leaderboard service is not rebuilt: it keeps the best score of each board in memory.
	public static class Social
	{
		public static readonly Dictionary<string, long> leaderboards = new Dictionary<string, long>();
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!leaderboards.TryGetValue(board, out var best) || score > best) leaderboards[board] = score;
			Console.WriteLine("Leaderboard " + board + ": reported " + score);
			callback?.Invoke(true);
		}
		public static void ShowLeaderboardUI()
		{
			Console.WriteLine("Leaderboards:" + (leaderboards.Count == 0 ? " none yet" : ""));
			foreach (var p in leaderboards) Console.WriteLine("  " + p.Key + ": " + p.Value);
		}
	}

	// Unity's part: the scene, prefabs and the frame loop. Only the host and the tests call it.
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator it;
			public int frame;
			public double until;
			public bool stopped;
		}

		public const float FrameTime = 1f / 60;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
		internal static int pendingLevel = -1;
		static int frameCount;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static bool HasQuit;
		// Builds the scene of a level; set by the host, called by Application.LoadLevel.
		public static Action<int> LoadScene;

		// Clears the scene, time, speed and services, for a new run.
		public static void Reset()
		{
			ClearScene();
			Time.now = 0;
			Time.timeScale = 1;
			HasQuit = false;
			pendingLevel = -1;
			Social.leaderboards.Clear();
		}

		static void ClearScene()
		{
			foreach (var g in roots.ToList()) MarkDestroyed(g);
			roots.Clear();
			routines.Clear();
			invokes.Clear();
			destroys.Clear();
		}

		// Keeps an object out of the scene: Instantiate copies it in.
		public static void MakePrefab(GameObject go) => roots.Remove(go);

		public static IEnumerable<GameObject> SceneObjects() => roots.ToList().SelectMany(All);
		static IEnumerable<GameObject> All(GameObject g) => new[] { g }.Concat(g.transform.children.SelectMany(c => All(c.gameObject)));
		internal static IEnumerable<MonoBehaviour> Behaviours() =>
			SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

		public static void Run(float seconds)
		{
			var frames = (int)Math.Round(seconds / FrameTime / (Time.timeScale > 0 ? Time.timeScale : 1));
			for (var i = 0; i < frames && !HasQuit; i++) Frame();
		}

		public static void Frame(bool tap = false)
		{
			if (pendingLevel >= 0)
			{
				var level = pendingLevel;
				pendingLevel = -1;
				ClearScene();
				LoadScene?.Invoke(level);
			}
			frameCount++;
			Time.now += Time.deltaTime;
			Input.tap = tap;
			var behaviours = Behaviours();
			foreach (var b in behaviours.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
			foreach (var b in behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy)) Call(b, "Update");
			foreach (var r in routines.ToList())
			{
				if (r.stopped) continue;
				if (r.owner.destroyed || r.owner.gameObject.destroyed || !r.owner.gameObject.activeInHierarchy) { r.stopped = true; routines.Remove(r); }
				else if (frameCount >= r.frame && Time.now >= r.until - 1e-6) Step(r);
			}
			foreach (var i in invokes.Where(i => Time.now >= i.at - 1e-6).ToList())
			{
				invokes.Remove(i);
				if (!i.owner.destroyed) Call(i.owner, i.method);
			}
			foreach (var d in destroys.Where(d => Time.now >= d.at - 1e-6).ToList())
			{
				destroys.Remove(d);
				if (d.obj is GameObject g) { g.transform.parent?.children.Remove(g.transform); roots.Remove(g); MarkDestroyed(g); }
				else if (d.obj is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; }
			}
			Input.tap = false;
		}

		static void MarkDestroyed(GameObject g)
		{
			foreach (var x in All(g)) { x.destroyed = true; x.components.ForEach(c => c.destroyed = true); }
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator it)
		{
			var r = new Routine { owner = owner, it = it };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			bool more;
			try { more = r.it.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (r.stopped) return;
			if (!more) { r.stopped = true; routines.Remove(r); return; }
			r.frame = frameCount + 1;
			r.until = r.it.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
		}

		// Calls a parameterless method by name, whatever its access, as Unity does for its messages.
		internal static void Call(object target, string name)
		{
			var key = (target.GetType(), name);
			if (!methods.TryGetValue(key, out var m))
			{
				for (var t = target.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			try { m?.Invoke(target, null); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		static void Report(Exception e) => Console.Error.WriteLine("Error: " + e);
	}
}
