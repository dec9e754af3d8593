// Stand-in for the Unity engine (math types): written for this project from the scripts' calls,
// not Unity's code. Plain float math; rotations are quaternions as in Unity.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 one => new Vector2(1, 1);
		public static Vector2 up => new Vector2(0, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override bool Equals(object o) => o is Vector2 v && this == v;
		public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() << 2;
		public override string ToString() => string.Format("({0:F2}, {1:F2})", x, y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2;
		public override string ToString() => string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		/// <summary>Degrees, applied z first, then x, then y, as Unity does.</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			float r = Mathf.Deg2Rad / 2;
			Quaternion qx = new Quaternion((float)Math.Sin(x * r), 0, 0, (float)Math.Cos(x * r));
			Quaternion qy = new Quaternion(0, (float)Math.Sin(y * r), 0, (float)Math.Cos(y * r));
			Quaternion qz = new Quaternion(0, 0, (float)Math.Sin(z * r), (float)Math.Cos(z * r));
			return qy * qx * qz;
		}
		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
		public override string ToString() => string.Format("({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int i) => Math.Abs(i);
		public static float Min(float a, float b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0, 1);
		public static float MoveTowards(float current, float target, float maxDelta) =>
			Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		/// <summary>Critically damped spring toward target; no change while the frame has no time.</summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			float dt = Time.deltaTime;
			if (dt <= 0) return current;
			smoothTime = Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime, k = omega * dt;
			float exp = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
			float change = current - target, temp = (currentVelocity + omega * change) * dt;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (target - current > 0 == output > target)
			{
				output = target;
				currentVelocity = 0;
			}
			return output;
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		public override string ToString() => string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public static class Random
	{
		// Seeded from the clock at start, as Unity does: each launch draws other numbers.
		static System.Random rng = new System.Random((int)DateTime.Now.Ticks);
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static float value => (float)rng.NextDouble();
		/// <summary>The max is left out.</summary>
		public static int Range(int min, int max) => min + (int)Math.Floor(rng.NextDouble() * (max - min));
		public static float Range(float min, float max) => min + value * (max - min);
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.magnitude <= 1) return v;
				}
			}
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents => size / 2;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;
		public Plane(Vector3 normal, float distance) { this.normal = normal; this.distance = distance; }
		public float GetDistanceToPoint(Vector3 p) => Vector3.Dot(normal, p) + distance;
	}

	public static class GeometryUtility
	{
		/// <summary>The six planes of an orthographic camera's view, normals pointing inward.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Vector3 c = camera.transform.position;
			float h = camera.orthographicSize, w = h * camera.aspect;
			return new[] {
				new Plane(Vector3.right, -(c.x - w)), new Plane(Vector3.left, c.x + w),
				new Plane(Vector3.up, -(c.y - h)), new Plane(Vector3.down, c.y + h),
				new Plane(Vector3.forward, -(c.z + camera.nearClipPlane)), new Plane(-Vector3.forward, c.z + camera.farClipPlane) };
		}
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane p in planes)
			{
				Vector3 e = bounds.extents;
				Vector3 far = bounds.center + new Vector3(p.normal.x < 0 ? -e.x : e.x, p.normal.y < 0 ? -e.y : e.y, p.normal.z < 0 ? -e.z : e.z);
				if (p.GetDistanceToPoint(far) < 0) return false;
			}
			return true;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}
}
