// Stand-in for Unity's object model (not the engine's code): Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour, coroutines and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;
		public virtual string name { get => _name; set => _name = value; }

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		public static void Destroy(Object o) { if (o) Engine.destroyQueue.Add(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			// Unity keeps only root objects and warns when given a child; this stub climbs to the
			// root and keeps that whole hierarchy instead.
			var t = (o as GameObject)?.transform ?? ((Component)o).transform;
			while (t.parent) t = t.parent;
			t.gameObject.keep = true;
		}

		// Clones the hierarchy with its components; references inside the copy point at the copy.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(source, null, map);
			foreach (var c in map.Values.OfType<Component>().ToList()) Engine.Remap(c, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Awaken(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Where(c => c is not Transform))
			{
				var k = (Component)c.MemberwiseClone();
				k.ResetState(copy);
				copy.Attach(k);
				map[c] = k;
			}
			foreach (var child in source.transform.children.ToList()) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep, asset;
		public string tag { get; set; } = "Untagged";
		internal int layer;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (asset || Engine.building || was == activeInHierarchy) return;
			if (value) Engine.Awaken(this);
			else
				foreach (var b in Engine.Hierarchy(this).SelectMany(g => g.components).OfType<Behaviour>())
				{
					if (b.awoken && b.enabled) b.Send("OnDisable");
					Engine.coroutines.RemoveAll(c => c.owner == b);
				}
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (c is Collider k) Engine.colliders.Add(k);
			if (c is Camera cam) Engine.cameras.Add(cam);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (!asset && !Engine.building && activeInHierarchy) Engine.Awaken(this);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
		public Renderer renderer => GetComponent<Renderer>();

		static IEnumerable<GameObject> Live => Engine.objects.Where(g => !g.destroyed && !g.asset && g.activeInHierarchy);
		/// <summary>
		/// Unity reads a name containing '/' as a path through the hierarchy; this stub only
		/// compares the whole name.
		/// </summary>
		public static GameObject Find(string name) => Live.FirstOrDefault(g => g.name == name);
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Live.FirstOrDefault(g => g.tag == tag);
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Live.Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public Renderer renderer => go.GetComponent<Renderer>();
		public Light light => go.GetComponent<Light>();
		public AudioSource audio => go.GetComponent<AudioSource>();
		internal virtual void ResetState(GameObject owner) { go = owner; destroyed = false; }
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get => _parent;
			set
			{
				// Keeps world position and rotation but leaves localScale as it was, whereas
				// Unity's parent setter also adjusts localScale to keep the world scale.
				Vector3 p = _parent ? position : localPosition;
				Quaternion r = rotation;
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		Vector3 lossyScale => _parent ? Vector3.Scale(_parent.lossyScale, localScale) : localScale;

		public Vector3 position
		{
			get => _parent ? _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition) : localPosition;
			set
			{
				if (!_parent) { localPosition = value; return; }
				var s = _parent.lossyScale;
				var l = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
				localPosition = new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get => _parent ? _parent.rotation * localRotation : localRotation;
			set => localRotation = _parent ? Quaternion.Inverse(_parent.rotation) * value : value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 localEulerAngles => localRotation.eulerAngles;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

		public void LookAt(Transform target)
		{
			var d = target.position - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool awoken, started;

		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && !destroyed && go.activeInHierarchy && this is MonoBehaviour) Send(value ? "OnEnable" : "OnDisable");
			}
		}

		internal override void ResetState(GameObject owner) { base.ResetState(owner); awoken = started = false; }

		internal object Send(string message, params object[] args)
		{
			var m = Engine.Message(GetType(), message, args.Length);
			try { return m?.Invoke(this, args); }
			catch (TargetInvocationException e) { Engine.Print("exception: " + e.InnerException.Message); return null; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => Engine.Run(this, (IEnumerator)Send(methodName), methodName);
		public Coroutine StartCoroutine(string methodName, object value) => Engine.Run(this, (IEnumerator)Send(methodName, value), methodName);
		public void StopCoroutine(string methodName) => Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName && c.Finish());

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });

		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal bool isDone;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal object waiting;
		internal double until;

		internal bool Finish() { done = true; return true; }

		// Runs the routine to its next yield once what it waits on is over; false once it ends.
		internal bool Step()
		{
			if (waiting is WaitForSeconds && Engine.time < until) return true;
			if (waiting is Coroutine c && !c.done) return true;
			if (waiting is AsyncOperation a && !a.isDone) return true;
			try { if (done || !routine.MoveNext()) { done = true; return false; } }
			catch (Exception e) { Engine.Print("exception: " + e.Message); done = true; return false; }
			waiting = routine.Current;
			if (waiting is WaitForSeconds w) until = Engine.time + w.seconds - 1e-6;
			return true;
		}
	}
}
