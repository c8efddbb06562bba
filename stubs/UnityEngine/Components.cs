// Stand-in for Unity's built-in components (not the engine's code): plain sphere physics,
// cameras and frustum tests, renderers, lights, sound, animators, text meshes, terrain and the
// immediate-mode GUI. Nothing is rendered or heard: what would be is printed once as it happens.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual float Radius => 0.5f;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float Radius => radius;
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		internal override float Radius => radius;
	}

	public static class Physics
	{
		static IEnumerable<Collider> Live(int mask) =>
			Engine.colliders.Where(c => c.enabled && !c.destroyed && c.go.activeInHierarchy && (mask & (1 << c.go.layer)) != 0).ToList();

		// The nearest sphere that the ray enters within the distance; one holding the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			var d = direction.normalized;
			foreach (var c in Live(layerMask))
			{
				var o = origin - c.transform.position;
				float b = Vector3.Dot(o, d), q = Vector3.Dot(o, o) - c.Radius * c.Radius, disc = b * b - q;
				if (q <= 0 || disc < 0) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t >= 0 && t <= distance && t < hit.distance) hit = new RaycastHit { collider = c, distance = t };
			}
			return hit.collider;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) => Raycast(origin, direction, out _, distance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) => Raycast(ray.origin, ray.direction, out hit, distance, -1);

		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Live(-1).Where(c => Vector3.Distance(c.transform.position, position) < radius + c.Radius).ToArray();
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Color backgroundColor;
		const float Near = 0.3f, Far = 1000;

		public static Camera main => Engine.cameras.FirstOrDefault(c => c.enabled && !c.destroyed && c.tag == "MainCamera" && c.go.activeInHierarchy);

		float TanV => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		float Aspect => (float)Screen.width / Screen.height;

		public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position,
			transform.rotation * new Vector3((2 * p.x / Screen.width - 1) * TanV * Aspect, (2 * p.y / Screen.height - 1) * TanV, 1));

		public Vector3 ViewportToWorldPoint(Vector3 v) =>
			transform.position + transform.rotation * new Vector3((2 * v.x - 1) * TanV * Aspect * v.z, (2 * v.y - 1) * TanV * v.z, v.z);

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			var l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			return new Vector3((l.x / (l.z * TanV * Aspect) + 1) / 2 * Screen.width, (l.y / (l.z * TanV) + 1) / 2 * Screen.height, l.z);
		}

		internal Plane[] Planes()
		{
			float h = TanV * Aspect, v = TanV;
			var local = new[] { new Vector3(1, 0, h), new Vector3(-1, 0, h), new Vector3(0, 1, v), new Vector3(0, -1, v), Vector3.forward, -Vector3.forward };
			var planes = local.Select(n => new Plane(transform.rotation * n, transform.position)).ToArray();
			planes[4] = new Plane(transform.forward, transform.position + transform.forward * Near);
			planes[5] = new Plane(-transform.forward, transform.position + transform.forward * Far);
			return planes;
		}
	}

	public static class GeometryUtility
	{
		public static Plane[] CalculateFrustumPlanes(Camera camera) => camera.Planes();

		// Outside when the box's most inward corner lies behind any plane.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) => planes.All(p =>
		{
			var e = bounds.extents;
			var corner = bounds.center + new Vector3(p.normal.x >= 0 ? e.x : -e.x, p.normal.y >= 0 ? e.y : -e.y, p.normal.z >= 0 ? e.z : -e.z);
			return p.GetDistanceToPoint(corner) >= 0;
		});
	}

	public class Material : Object
	{
		public int renderQueue;
	}

	public class Texture2D : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		/// <summary>
		/// Here bounds are centred on the position and sized by the local scale. Unity takes them
		/// from the mesh, scaled and rotated into world space.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.localScale);
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		readonly Vector3[] points = new Vector3[2];
		public void SetPosition(int index, Vector3 position) => points[index] = position;
	}

	public class Light : Behaviour
	{
		public float intensity = 1, range = 10;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop, playOnAwake;
		double end = -1;
		public bool isPlaying => end >= 0 && (loop || Engine.time < end);

		public void Play()
		{
			if (!clip) return;
			end = Engine.time + clip.length;
			Engine.Print("sound: " + clip.name);
		}

		public void Stop() => end = -1;
		void Awake() { if (playOnAwake) Play(); }
	}

	public class AudioListener : Behaviour
	{
		/// <summary>
		/// A plain value in this stub: setting it pauses nothing and isPlaying keeps counting.
		/// Unity's AudioListener.pause pauses all audio sources.
		/// </summary>
		public static bool pause { get; set; }
	}

	public class Animator : Behaviour
	{
		public void Play(string state) => Engine.Print($"animator {name}: {state}");
		public void SetTrigger(string trigger) => Engine.Print($"animator {name}: {trigger}");
	}

	public class TextMesh : Component
	{
		string _text;
		public Color color;
		public string text
		{
			get => _text;
			set { if (_text != value && !Engine.building) Engine.Print($"text {name}: {value}"); _text = value; }
		}
	}

	public class Terrain : Behaviour
	{
		public float detailObjectDensity = 1;
		public static Terrain activeTerrain => Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Terrain>()).FirstOrDefault(t => t);
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>Prints a label, texture or button when it first appears; a button is pressed on the
	/// frame the left button is released inside it (GUI y runs down from the top).</summary>
	public static class GUI
	{
		public static Color color = new Color(1, 1, 1, 1);
		public static int depth;
		static HashSet<string> shown = new HashSet<string>(), drawing = new HashSet<string>();
		/// <summary>The buttons drawn in the last frame, by text or texture name, for the example to press.</summary>
		public static readonly Dictionary<string, Rect> Buttons = new Dictionary<string, Rect>();

		internal static void Begin() { drawing = new HashSet<string>(); Buttons.Clear(); }
		internal static void End() => shown = drawing;

		static void Draw(string what)
		{
			if (drawing.Add(what) && !shown.Contains(what)) Engine.Print(what);
		}

		public static void Label(Rect position, string text, GUIStyle style) => Draw("label: " + text);
		public static void DrawTexture(Rect position, Texture2D image) => Draw("texture: " + image?.name);

		public static bool Button(Rect position, string text, GUIStyle style) => Pressed(position, text, "button: " + text);
		public static bool Button(Rect position, Texture2D image, GUIStyle style) => Pressed(position, image?.name, "button: " + image?.name);

		static bool Pressed(Rect position, string key, string what)
		{
			Draw(what);
			Buttons[key ?? ""] = position;
			var m = Input.mousePosition;
			return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
		}
	}
}
