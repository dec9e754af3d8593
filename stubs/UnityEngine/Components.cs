// Stand-in for the Unity engine (camera, rendering, animation, particles, audio, physics 2D):
// written for this project from the scripts' calls, not Unity's code. Nothing is drawn or heard:
// audio writes what plays to the log, and physics is the plain step in Engine.Physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>An orthographic camera over a Screen.width x Screen.height screen.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5, nearClipPlane = 0.3f, farClipPlane = 1000;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f);
		public float aspect => (float)Screen.width / Screen.height;
		public static Camera main => Engine.Components(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

		/// <summary>
		/// Camera rotation is ignored and the projection is always orthographic, unlike Unity,
		/// which applies the camera's rotation and projection mode.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
				((w.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - c.z);
		}
		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
	}

	public class Sprite : Object
	{
		public Sprite(string name) { objectName = name; }
	}

	/// <summary>A unit square scaled by its transform.</summary>
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Rotation is ignored here, unlike Unity, whose world bounds enclose the rotated renderer.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
	public class AnimatorControllerParameter
	{
		public string name;
		public AnimatorControllerParameterType type;
		internal float value;
	}

	/// <summary>Keeps the parameters the scripts set; a parameter exists once it has been set.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, AnimatorControllerParameter> values = new Dictionary<string, AnimatorControllerParameter>();
		public AnimatorControllerParameter[] parameters => values.Values.ToArray();
		void Set(string name, AnimatorControllerParameterType type, float value)
		{
			values[name] = new AnimatorControllerParameter { name = name, type = type, value = value };
		}
		float Get(string name) => values.TryGetValue(name, out var p) ? p.value : 0;
		public void SetBool(string name, bool value) => Set(name, AnimatorControllerParameterType.Bool, value ? 1 : 0);
		public bool GetBool(string name) => Get(name) != 0;
		public void SetInteger(string name, int value) => Set(name, AnimatorControllerParameterType.Int, value);
		public int GetInteger(string name) => (int)Get(name);
		/// <summary>
		/// The trigger stays set because nothing consumes it, unlike Unity, where a transition that
		/// uses a trigger resets it.
		/// </summary>
		public void SetTrigger(string name) => Set(name, AnimatorControllerParameterType.Trigger, 1);
	}

	/// <summary>Alive for its duration after it is made, or always when it loops.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1;
		public bool loop;
		readonly double born = Engine.time;
		internal float rate = 10;
		public bool IsAlive() => loop || Engine.time - born < duration;
		public EmissionModule emission => new EmissionModule(this);

		public struct EmissionModule
		{
			readonly ParticleSystem system;
			internal EmissionModule(ParticleSystem system) { this.system = system; }
			public MinMaxCurve rate { get => new MinMaxCurve(system.rate); set => system.rate = value.constant; }
		}
		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { objectName = name; }
	}

	/// <summary>Audio is a device: what would play is written to the log.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public void Play()
		{
			Debug.Log("[audio] " + (loop ? "music " : "") + (clip != null ? clip.name : "none"));
		}
		/// <summary>
		/// Stop does nothing here and writes no log line; in Unity it ends the playing clip.
		/// </summary>
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) => Debug.Log("[audio] " + (clip != null ? clip.name : "none"));
	}

	// ---- Physics 2D: see Engine.Physics for the step ----

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1, mass = 1;
		public bool isKinematic, freezeRotation;
		/// <summary>Force over one physics step, on a body that is not kinematic.</summary>
		public void AddForce(Vector2 force)
		{
			// Velocity changes at once here, unlike Unity, which applies the force at the next
			// physics step.
			if (!isKinematic) velocity += force * (Host.Step / mass);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	/// <summary>Axis-aligned in world space, scale applied.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + new Vector3(offset.x * s.x, offset.y * s.y),
					new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
			}
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
		public Collider2D collider { get; internal set; }
		public ContactPoint2D[] contacts { get; internal set; }
	}

	public class Joint2D : Behaviour { }
	public class HingeJoint2D : Joint2D { }
	public class SpringJoint2D : Joint2D { }

	public static class Physics2D
	{
		internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) ignored.Add(key); else ignored.Remove(key);
		}
		internal static bool Meet(int a, int b) => !ignored.Contains((Math.Min(a, b), Math.Max(a, b)));
	}

	// ---- 3D collider: only the ray test that the pause button uses ----

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			Bounds b = bounds;
			float near = 0, far = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], min = b.min[i], max = b.max[i];
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < min || o > max) return false;
					continue;
				}
				float t1 = (min - o) / d, t2 = (max - o) / d;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
				if (near > far) return false;
			}
			hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		/// <summary>
		/// Rotation is ignored here, so a rotated box tests as unrotated; Unity's collider follows
		/// the transform's rotation.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + Vector3.Scale(center, s), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
			}
		}
	}
}
