// Stand-in for the Unity engine (objects, components, transforms, coroutines): written for this
// project from the scripts' calls, not Unity's code. The life cycle itself runs in Engine (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int id = ++nextId;
		internal bool destroyed, pendingDestroy;
		internal string objectName = "";

		public string name
		{
			get { return this is Component c ? c.gameObject.objectName : objectName; }
			set { if (this is Component c) c.gameObject.objectName = value; else objectName = value; }
		}

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Engine.Instantiate(original, t => { t.position = position; t.rotation = rotation; });
		}
		public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			// A child marks its root as kept, unlike Unity, which accepts only a root object or a
			// component on one and otherwise warns and keeps nothing.
			go.transform.root.gameObject.keep = true;
		}
		public static Object FindObjectOfType(Type type) => Engine.Components(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = Engine.Components(type).ToList();
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, isAsset, keep;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; internal set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			objectName = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
				return transform is RectTransform ? transform : SwapTransform(new RectTransform());
			Component c = (Component)Activator.CreateInstance(type, true);
			if (c is MonoBehaviour)
			{
				// As the engine's serializer leaves them: a public string is "", a public array empty.
				foreach (var f in type.GetFields())
				{
					if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
					if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				}
			}
			Attach(c);
			return c;
		}

		RectTransform SwapTransform(RectTransform r)
		{
			Transform old = transform;
			r.lp = old.lp; r.lr = old.lr; r.ls = old.ls; r.p = old.p;
			r.children.AddRange(old.children);
			foreach (Transform child in r.children) child.p = r;
			if (old.p != null) old.p.children[old.p.children.IndexOf(old)] = r;
			components[components.IndexOf(old)] = r;
			r.gameObject = this;
			transform = r;
			return r;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(transform, found, includeInactive);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, List<T> found, bool includeInactive)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform child in t.children) Collect(child, found, includeInactive);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.p == null || transform.p.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (!value) Engine.StopCoroutinesUnder(this);
			else if (activeInHierarchy && !isAsset) Engine.AwakeTree(this);
		}

		/// <summary>Active objects only; "A/B/C" is a C whose parent is a B whose parent is an A, a leading "/" starts at a root.</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in Engine.Live())
			{
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.gameObject.objectName == parts[i]) { t = t.p; i--; }
				if (i < 0 && (!path.StartsWith("/") || t == null)) return go;
			}
			return null;
		}
		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws for a tag that is
		/// not in its tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// With an inactive or destroyed owner, the first Step only marks the coroutine done and
		/// raises no error, unlike Unity, which refuses to start it and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine(this, routine);
			Engine.routines.Add(c);
			c.Step();
			return c;
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.routines) if (c.owner == this) c.done = true;
		}
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		internal Transform p;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
		public Vector3 position
		{
			get => p == null ? lp : p.TransformPoint(lp);
			set => lp = p == null ? value : p.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => p == null ? lr : p.rotation * lr;
			set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value;
		}
		public Vector3 right => rotation * Vector3.right;
		public Transform root => p == null ? this : p.root;
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public Vector3 TransformPoint(Vector3 v)
		{
			Vector3 local = lp + lr * Vector3.Scale(ls, v);
			return p == null ? local : p.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 v = Quaternion.Inverse(lr) * ((p == null ? w : p.InverseTransformPoint(w)) - lp);
			return new Vector3(v.x / ls.x, v.y / ls.y, v.z / ls.z);
		}

		public Transform parent { get => p; set => SetParent(value); }
		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			p?.children.Remove(this);
			p = parent;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				ls = p == null ? scale : new Vector3(scale.x / p.lossyScale.x, scale.y / p.lossyScale.y, scale.z / p.lossyScale.z);
			}
		}

		/// <summary>Walks down by name; inactive children count too.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.objectName == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}

		public void Rotate(float x, float y, float z) { lr = lr * Quaternion.Euler(x, y, z); }
		public void Translate(Vector3 translation) { position += rotation * translation; }
	}

	public class RectTransform : Transform
	{
		public Vector2 offsetMin;
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine: stepped by the engine after Update.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done, atEndOfFrame;
		internal int frame;
		internal double resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal bool Due(bool endOfFrame) => !done && atEndOfFrame == endOfFrame
			&& (endOfFrame ? frame <= Engine.frame : frame < Engine.frame && Engine.time >= resumeAt);

		internal void Step()
		{
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Engine.Error(e); more = false; }
			if (!more) { done = true; return; }
			// Any other yielded value, including a Coroutine or an IEnumerator, only waits for the
			// next frame here; Unity would wait for that coroutine to finish, or run the
			// enumerator as a nested coroutine.
			atEndOfFrame = routine.Current is WaitForEndOfFrame;
			frame = atEndOfFrame && Engine.inEndOfFrame ? Engine.frame + 1 : Engine.frame;
			resumeAt = routine.Current is WaitForSeconds w ? Engine.time + w.seconds - 1e-6 : 0;
		}
	}
}
