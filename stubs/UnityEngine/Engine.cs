// Stand-in for Unity's player loop (not the engine's code): scenes registered by the example,
// frames of 0.02 s, messages found by name, coroutines, invokes, destruction and scene loads.
// What a player would see or hear is printed to Engine.Out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static TextWriter Out = Console.Out;
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool building;
		internal static double time;
		static string levelToLoad;
		static AsyncOperation loading;

		internal class Invocation { public MonoBehaviour owner; public string method; public double next; public float rate; }

		public static void Print(string line) => Out.WriteLine(line);

		internal static MethodInfo Message(Type type, string name, int args)
		{
			if (messages.TryGetValue((type, name, args), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			return messages[(type, name, args)] = m;
		}

		internal static IEnumerable<GameObject> Hierarchy(GameObject g) =>
			new[] { g }.Concat(g.transform.children.SelectMany(c => Hierarchy(c.gameObject)));

		// Awake then OnEnable for every behaviour of an active hierarchy that has not woken yet.
		internal static void Awaken(GameObject root)
		{
			foreach (var g in Hierarchy(root).Where(g => g.activeInHierarchy).ToList())
				foreach (var b in g.components.OfType<Behaviour>().Where(b => !b.awoken).ToList())
				{
					b.awoken = true;
					b.Send("Awake");
					if (b.enabled && !b.destroyed) b.Send("OnEnable");
				}
		}

		internal static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(c) is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
					else if (f.GetValue(c) is Object[] a && f.FieldType.GetElementType().IsSubclassOf(typeof(Object)))
					{
						var copy = (Object[])a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy[i] is not null && map.TryGetValue(copy[i], out var m)) copy[i] = m;
						f.SetValue(c, copy);
					}
				}
		}

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, routine = routine, name = name };
			if (c.Step()) coroutines.Add(c);
			return c;
		}

		/// <summary>Clears the engine and loads the first scene, as a fresh start of the player.</summary>
		public static void Start(string scene)
		{
			foreach (var g in objects.ToList()) Object.Destroy(g);
			Flush();
			objects.Clear(); colliders.Clear(); cameras.Clear(); coroutines.Clear(); invokes.Clear(); touching.Clear();
			time = 0; Time.timeScale = 1; Time.deltaTime = 0;
			Load(scene);
		}

		/// <summary>For the example: a scene object by name, else by tag, an active one first.</summary>
		public static GameObject Find(string nameOrTag)
		{
			var live = objects.Where(g => !g.destroyed).OrderBy(g => g.activeInHierarchy ? 0 : 1).ToList();
			return live.FirstOrDefault(g => g.name == nameOrTag) ?? live.FirstOrDefault(g => g.tag == nameOrTag);
		}

		/// <summary>Marks a hierarchy as an asset (a prefab): out of the scene until cloned.</summary>
		public static void Asset(GameObject g)
		{
			foreach (var h in Hierarchy(g)) { h.asset = true; objects.Remove(h); colliders.RemoveAll(c => c.go == h); cameras.RemoveAll(c => c.go == h); }
		}

		static void Load(string scene)
		{
			if (!Scenes.TryGetValue(scene, out var build)) { Print("no scene " + scene); return; }
			foreach (var g in objects.Where(g => !g.transform.parent && !g.keep).ToList()) Object.Destroy(g);
			Flush();
			Print("scene: " + scene);
			int first = objects.Count;
			building = true;
			try { build(); } finally { building = false; }
			foreach (var g in objects.Skip(first).Where(g => !g.transform.parent).ToList()) Awaken(g);
		}

		internal static void LoadLevel(string scene, AsyncOperation op) { levelToLoad = scene; loading = op; }

		/// <summary>Plays the frames of that many seconds of real time.</summary>
		public static void Wait(float seconds)
		{
			for (int frames = (int)Math.Round(seconds / 0.02f); frames > 0; frames--) Frame();
		}

		/// <summary>One frame: Start, FixedUpdate and triggers, Update, invokes, coroutines, OnGUI, then
		/// destruction and a pending scene load.</summary>
		public static void Frame()
		{
			// Each frame is a fixed 0.02 s scaled by timeScale, with FixedUpdate exactly once, or
			// not at all at timeScale 0. Unity runs FixedUpdate zero or more times per frame,
			// depending on elapsed time.
			Time.deltaTime = 0.02f * Time.timeScale;
			time += Time.deltaTime;
			for (bool any = true; any;)
			{
				any = false;
				foreach (var b in Live().Where(b => !b.started && b.enabled).ToList())
				{
					// A behaviour whose object is being destroyed does not start.
					if (b.destroyed || b.started || Dying(b)) continue;
					b.started = any = true;
					if (b.Send("Start") is IEnumerator e) ((MonoBehaviour)b).StartCoroutine(e);
				}
			}
			if (Time.timeScale > 0) { Send("FixedUpdate"); Triggers(); }
			Send("Update");
			foreach (var i in invokes.Where(i => i.next <= time).ToList())
				if (!i.owner.destroyed && i.owner.go.activeInHierarchy) { i.next += i.rate; i.owner.Send(i.method); }
			invokes.RemoveAll(i => i.owner.destroyed);
			foreach (var c in coroutines.ToList())
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy || !c.Step()) coroutines.Remove(c);
			GUI.Begin();
			Send("OnGUI");
			GUI.End();
			Input.EndFrame();
			Flush();
			if (levelToLoad != null)
			{
				var scene = levelToLoad;
				levelToLoad = null;
				Load(scene);
				// An asynchronous load finishes at the end of the frame that asked for it. Unity
				// loads over several frames.
				if (loading != null) loading.isDone = true;
				loading = null;
			}
		}

		static bool Dying(Behaviour b)
		{
			for (var t = b.transform; t; t = t.parent)
				if (destroyQueue.Contains(t.gameObject)) return true;
			return destroyQueue.Contains(b);
		}

		static IEnumerable<Behaviour> Live() => objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>();

		static void Send(string message)
		{
			foreach (var b in Live().Where(b => b.started && b.enabled && Message(b.GetType(), message, 0) != null).ToList())
				if (!b.destroyed && b.enabled && b.go.activeInHierarchy) b.Send(message);
		}

		// OnTriggerEnter to both objects when a character controller begins to overlap a trigger.
		static void Triggers()
		{
			var live = colliders.Where(c => c.enabled && !c.destroyed && c.go.activeInHierarchy).ToList();
			foreach (var cc in live.OfType<CharacterController>())
				foreach (var t in live.Where(t => t.isTrigger && t != cc))
				{
					// Only character controllers against triggers are tested, as overlapping
					// spheres, and OnTriggerStay and OnTriggerExit are never sent. Unity sends
					// both.
					bool now = Vector3.Distance(cc.transform.position, t.transform.position) < cc.Radius + t.Radius;
					if (!now) { touching.Remove((cc, t)); continue; }
					if (!touching.Add((cc, t))) continue;
					// Only enabled behaviours get the message here. Unity also sends trigger
					// messages to disabled MonoBehaviours.
					foreach (var b in cc.go.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList()) b.Send("OnTriggerEnter", t);
					foreach (var b in t.go.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList()) b.Send("OnTriggerEnter", cc);
				}
		}

		// Ends the frame's destructions: OnDisable, then the object is gone.
		static void Flush()
		{
			while (destroyQueue.Count > 0)
			{
				var queue = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (var o in queue.Where(o => !o.destroyed))
				{
					var comps = o is GameObject g ? Hierarchy(g).SelectMany(h => h.components.Append<Object>(h)).ToList() : new List<Object> { o };
					foreach (var b in comps.OfType<Behaviour>())
						if (b.awoken && b.enabled && b.go.activeInHierarchy) b.Send("OnDisable");
					foreach (var c in comps) c.destroyed = true;
					if (o is Component k) k.go.components.Remove(k);
					else ((GameObject)o).transform.parent = null;
				}
				objects.RemoveAll(g => g.destroyed);
				colliders.RemoveAll(c => c.destroyed);
				cameras.RemoveAll(c => c.destroyed);
				coroutines.RemoveAll(c => c.owner.destroyed);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time => (float)Engine.time;
		public static float timeScale { get; set; } = 1;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
		public static Vector3 mousePosition { get; set; }

		/// <summary>Set by the example: a key by Unity's name, or "mouse 0" for the left button.</summary>
		public static void Set(string key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		internal static void EndFrame() { before.Clear(); before.UnionWith(held); }

		public static bool GetKey(string name) => held.Contains(name);
		public static bool GetKeyDown(string name) => held.Contains(name) && !before.Contains(name);
		static bool GetKeyUp(string name) => !held.Contains(name) && before.Contains(name);
		public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLowerInvariant());
		public static bool GetMouseButton(int b) => GetKey("mouse " + b);
		public static bool GetMouseButtonDown(int b) => GetKeyDown("mouse " + b);
		public static bool GetMouseButtonUp(int b) => GetKeyUp("mouse " + b);
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool lockCursor { get; set; }
		public static int sleepTimeout { get; set; }
		static bool full;
		public static bool fullScreen { get => full; set { if (full != value) Engine.Print(value ? "screen: full" : "screen: windowed"); full = value; } }
		/// <summary>
		/// Always these two modes, unlike Unity, which lists the display's supported resolutions.
		/// </summary>
		public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
			Engine.Print($"screen: {w} x {h}");
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name) => Engine.LoadLevel(name, null);
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			Engine.LoadLevel(name, op);
			return op;
		}
		public static void OpenURL(string url) => Engine.Print("open URL: " + url);
		/// <summary>
		/// Only prints, and the loop goes on. A Unity player closes.
		/// </summary>
		public static void Quit() => Engine.Print("quit");
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int seed { set => rng = new System.Random(value); }
		public static float value => (float)rng.NextDouble();
		/// <summary>
		/// NextDouble is below 1, so max is never returned. Unity's float Range can return max.
		/// </summary>
		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print("log: " + message);
	}

	/// <summary>Kept in a plain file, a "key=type:value" line each, written on every change.</summary>
	public static class PlayerPrefs
	{
		public static string Path = "PlayerPrefs.txt";
		static Dictionary<string, string> Read() => File.Exists(Path)
			? File.ReadAllLines(Path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		static void Write(string key, string value)
		{
			var all = Read();
			all[key] = value;
			File.WriteAllLines(Path, all.Select(p => p.Key + "=" + p.Value));
		}

		static string Get(string key) => Read().TryGetValue(key, out var v) ? v.Substring(v.IndexOf(':') + 1) : null;
		public static bool HasKey(string key) => Read().ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key), out var v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) =>
			float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) => Write(key, "int:" + value);
		public static void SetFloat(string key, float value) => Write(key, "float:" + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		public static void DeleteAll() => File.Delete(Path);
	}

	/// <summary>The active level is kept between launches in the PlayerPrefs file; 2 until one is set.</summary>
	public static class QualitySettings
	{
		public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() => PlayerPrefs.GetInt("UnityGraphicsQuality", 2);
		/// <summary>
		/// applyExpensiveChanges is ignored, and the index is stored as given.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => PlayerPrefs.SetInt("UnityGraphicsQuality", index);
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
	}
}
