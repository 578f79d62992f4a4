// Stand-in for the Unity engine's math types: Vector2, Vector3, Quaternion (Unity's left-handed axes, degrees, Euler order Z, X, Y), Mathf and Random.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		internal static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp (t, 0, 1); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		internal float magnitude { get { return MathF.Sqrt (x * x + y * y + z * z); } }
		internal Vector3 normalized { get { float m = magnitude; return m > 1e-6f ? this * (1 / m) : zero; } }
		internal static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public override string ToString () { return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			Vector3 n = axis.normalized;
			float h = angle * MathF.PI / 360f, s = MathF.Sin (h);
			return new Quaternion (n.x * s, n.y * s, n.z * s, MathF.Cos (h));
		}
		public static Quaternion Euler (float x, float y, float z) {
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}
		public static Quaternion Euler (Vector3 euler) { return Euler (euler.x, euler.y, euler.z); }

		public Vector3 eulerAngles {
			get {
				float sx = Mathf.Clamp (2 * (w * x - y * z), -1, 1);
				float ex, ey, ez;
				if (MathF.Abs (sx) > 0.9999f) {
					ex = MathF.Asin (sx);
					ey = MathF.Atan2 (-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					ez = 0;
				} else {
					ex = MathF.Asin (sx);
					ey = MathF.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = MathF.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				}
				return new Vector3 (Wrap (ex), Wrap (ey), Wrap (ez));
			}
		}
		static float Wrap (float radians) {
			float d = radians * Mathf.Rad2Deg % 360f;
			return d < 0 ? d + 360f : d;
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
		internal Quaternion inverse { get { return new Quaternion (-x, -y, -z, w); } }

		// The rotation whose forward is f and whose up leans to world up.
		internal static Quaternion LookRotation (Vector3 f) {
			Vector3 fz = f.normalized;
			if (fz.magnitude < 0.5f)
				return identity;
			Vector3 rx = Vector3.Cross (Vector3.up, fz).normalized;
			if (rx.magnitude < 0.5f)
				rx = Vector3.right;
			Vector3 uy = Vector3.Cross (fz, rx);
			float m00 = rx.x, m11 = uy.y, m22 = fz.z, trace = m00 + m11 + m22;
			if (trace > 0) {
				float s = MathF.Sqrt (trace + 1) * 2;
				return new Quaternion ((uy.z - fz.y) / s, (fz.x - rx.z) / s, (rx.y - uy.x) / s, s / 4);
			}
			if (m00 > m11 && m00 > m22) {
				float s = MathF.Sqrt (1 + m00 - m11 - m22) * 2;
				return new Quaternion (s / 4, (uy.x + rx.y) / s, (fz.x + rx.z) / s, (uy.z - fz.y) / s);
			}
			if (m11 > m22) {
				float s = MathF.Sqrt (1 + m11 - m00 - m22) * 2;
				return new Quaternion ((uy.x + rx.y) / s, s / 4, (fz.y + uy.z) / s, (fz.x - rx.z) / s);
			}
			float s2 = MathF.Sqrt (1 + m22 - m00 - m11) * 2;
			return new Quaternion ((fz.x + rx.z) / s2, (fz.y + uy.z) / s2, s2 / 4, (rx.y - uy.x) / s2);
		}

		// Shortest-way interpolation.
		internal static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0) {
				b = new Quaternion (-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			// t is used as given here, with no clamping, unlike Unity's Quaternion.Slerp, which
			// clamps t to [0, 1].
			float wa = 1 - t, wb = t;
			if (dot < 0.9995f) {
				float angle = MathF.Acos (dot), sin = MathF.Sin (angle);
				wa = MathF.Sin (wa * angle) / sin;
				wb = MathF.Sin (wb * angle) / sin;
			}
			Quaternion q = new Quaternion (a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
			float m = MathF.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion (q.x / m, q.y / m, q.z / m, q.w / m);
		}
	}

	public static class Mathf {
		public const float Rad2Deg = 180f / MathF.PI;
		public static float Atan (float f) { return MathF.Atan (f); }
		public static float Atan2 (float y, float x) { return MathF.Atan2 (y, x); }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Abs (float f) { return MathF.Abs (f); }
		public static float Round (float f) { return MathF.Round (f); }
		public static int RoundToInt (float f) { return (int)MathF.Round (f); }
	}

	public static class Random {
		internal static System.Random source = new System.Random ();
		// The upper bound is excluded.
		public static int Range (int min, int max) { return max > min ? source.Next (min, max) : min; }
		// Both bounds are included, and min may exceed max.
		public static float Range (float min, float max) { return min + (max - min) * (float)source.NextDouble (); }
	}
}
