// Stand-in for Unity's math types (UnityEngine.Vector2, Vector3, Quaternion, Color, Bounds, Mathf, Random):
// only the members that the game, the other stand-ins and the example call.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		/// <summary>
		/// Only Vector3 to Vector2 is defined here, while Unity also converts Vector2 to Vector3
		/// with z set to 0.
		/// </summary>
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	[Serializable]
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 back => new Vector3(0, 0, -1);

		public float magnitude => (float)Math.Sqrt((double)x * x + (double)y * y + (double)z * z);
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";

		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 l_delta = target - current;
			float l_distance = l_delta.magnitude;
			if (l_distance <= maxDistanceDelta || l_distance == 0) return target;
			return current + l_delta / l_distance * maxDistanceDelta;
		}

		// Spherical interpolation: the direction turns by the fraction of the angle, the length is interpolated linearly.
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			double l_lenA = a.magnitude, l_lenB = b.magnitude;
			if (l_lenA < 1e-6 || l_lenB < 1e-6) return a + (b - a) * t;
			double ax = a.x / l_lenA, ay = a.y / l_lenA, az = a.z / l_lenA, bx = b.x / l_lenB, by = b.y / l_lenB, bz = b.z / l_lenB;
			double cx = ay * bz - az * by, cy = az * bx - ax * bz, cz = ax * by - ay * bx;
			double l_angle = Math.Atan2(Math.Sqrt(cx * cx + cy * cy + cz * cz), ax * bx + ay * by + az * bz);
			double l_wa = 1 - t, l_wb = t;
			if (l_angle > 1e-9) {
				l_wa = Math.Sin((1 - t) * l_angle) / Math.Sin(l_angle);
				l_wb = Math.Sin(t * l_angle) / Math.Sin(l_angle);
			}
			double l_len = l_lenA + (l_lenB - l_lenA) * t;
			double dx = ax * l_wa + bx * l_wb, dy = ay * l_wa + by * l_wb, dz = az * l_wa + bz * l_wb;
			double l_dirLen = Math.Sqrt(dx * dx + dy * dy + dz * dz);
			return new Vector3((float)(dx / l_dirLen * l_len), (float)(dy / l_dirLen * l_len), (float)(dz / l_dirLen * l_len));
		}
	}

	[Serializable]
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v' = v + 2w(u x v) + 2u x (u x v)
			Vector3 l_u = new Vector3(q.x, q.y, q.z);
			Vector3 l_t = Vector3.Cross(l_u, v) * 2f;
			return v + l_t * q.w + Vector3.Cross(l_u, l_t);
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 l_axis = axis.normalized;
			double l_half = angle * Math.PI / 360.0;
			float l_sin = (float)Math.Sin(l_half);
			return new Quaternion(l_axis.x * l_sin, l_axis.y * l_sin, l_axis.z * l_sin, (float)Math.Cos(l_half));
		}

		// Unity's order: z first, then x, then y (q = qy * qx * qz).
		public static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		public Vector3 eulerAngles
		{
			get
			{
				double l_x = x, l_y = y, l_z = z, l_w = w;
				double l_n = Math.Sqrt(l_x * l_x + l_y * l_y + l_z * l_z + l_w * l_w);
				l_x /= l_n; l_y /= l_n; l_z /= l_n; l_w /= l_n;
				// rotation matrix terms of R = Ry * Rx * Rz
				double r02 = 2 * (l_x * l_z + l_w * l_y), r22 = 1 - 2 * (l_x * l_x + l_y * l_y);
				double r10 = 2 * (l_x * l_y + l_w * l_z), r11 = 1 - 2 * (l_x * l_x + l_z * l_z);
				double r12 = 2 * (l_y * l_z - l_w * l_x);
				double r00 = 1 - 2 * (l_y * l_y + l_z * l_z), r20 = 2 * (l_x * l_z - l_w * l_y);
				double l_ex = Math.Asin(Math.Clamp(-r12, -1.0, 1.0)), l_ey, l_ez;
				if (Math.Abs(r12) > 0.99999) {
					l_ez = 0;
					l_ey = Math.Atan2(-r20, r00);
				} else {
					l_ey = Math.Atan2(r02, r22);
					l_ez = Math.Atan2(r10, r11);
				}
				return new Vector3(toDegrees(l_ex), toDegrees(l_ey), toDegrees(l_ez));
			}
		}

		static float toDegrees(double p_radians)
		{
			double l_degrees = p_radians * 180.0 / Math.PI % 360.0;
			if (l_degrees < 0) l_degrees += 360.0;
			if (l_degrees >= 359.9999) l_degrees = 0;
			return (float)l_degrees;
		}
	}

	[Serializable]
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color(1, 1, 1);
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents => size * 0.5f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		public bool Contains(Vector3 point)
		{
			Vector3 l_min = min, l_max = max;
			return point.x >= l_min.x && point.x <= l_max.x && point.y >= l_min.y && point.y <= l_max.y
				&& point.z >= l_min.z && point.z <= l_max.z;
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static float Sign(float f) => f >= 0 ? 1f : -1f;
		public static float Round(float f) => (float)Math.Round(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static float Clamp01(float value) => Clamp(value, 0f, 1f);

		public static float Clamp(float value, float min, float max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		public static void InitState(int seed) { s_random = new System.Random(seed); }

		// int: max excluded
		public static int Range(int min, int max) => max <= min ? min : s_random.Next(min, max);

		// float: max included
		public static float Range(float min, float max) => min + (float)s_random.NextDouble() * (max - min);
	}
}
