// Stand-in for the Unity engine: vectors, quaternions, colours, rects, matrices, Mathf and Random.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		// Approximate, as Unity's: equal when closer than 1e-5.
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 && this == (Vector3)o;
		public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
	}

	// Unit quaternion; Euler angles in degrees, applied Z, then X, then Y (Unity's order).
	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			Vector3 n = axis.normalized;
			double h = angle * Math.PI / 360;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}

		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		// Degrees, each in 0..360.
		public Vector3 eulerAngles {
			get {
				// Rotation matrix entries of R = Ry * Rx * Rz.
				float m12 = 2 * (y * z - w * x);
				double ex, ey, ez;
				if (Math.Abs(m12) < 0.99999f) {
					ex = Math.Asin(-m12);
					ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				}
				else {
					ex = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
					ey = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					ez = 0;
				}
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(double radians) {
			float d = (float)(radians * 180 / Math.PI % 360);
			return (d < 0 ? d + 360 : d) + 0f;
		}

		// Rotation whose forward is the given direction, with no roll (up leans to world up).
		public static Quaternion LookRotation(Vector3 forward) {
			Vector3 f = forward.normalized;
			return Euler((float)(Math.Asin(-f.y) * 180 / Math.PI), (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI), 0);
		}

		// Normalized linear interpolation along the shorter arc; t clamped to 0..1.
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01(t);
			float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			return Normalize(new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t,
				a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t));
		}

		public static Quaternion Inverse(Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return n > 0 ? new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n) : q;
		}

		internal static Quaternion Normalize(Quaternion q) {
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return n > 1e-6f ? new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n) : identity;
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		public override string ToString() => FormattableString.Invariant($"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})");
	}

	// 4x4 matrix, immutable here; the default value is the zero matrix.
	public struct Matrix4x4 {
		float[] m; // row-major

		public float this[int row, int column] => m == null ? 0 : m[row * 4 + column];
		public static Matrix4x4 identity => RotateZ(0, Vector2.zero);

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) {
			float[] r = new float[16];
			for (int i = 0; i < 16; i++)
				for (int k = 0; k < 4; k++) r[i] += a[i / 4, k] * b[k, i % 4];
			return new Matrix4x4 { m = r };
		}

		// Rotation by angle degrees around the z axis through pivot.
		internal static Matrix4x4 RotateZ(float angle, Vector2 p) {
			float c = (float)Math.Cos(angle * Math.PI / 180), s = (float)Math.Sin(angle * Math.PI / 180);
			return new Matrix4x4 { m = new[] { c, -s, 0, p.x - c * p.x + s * p.y, s, c, 0, p.y - s * p.x - c * p.y, 0, 0, 1, 0, 0, 0, 0, 1 } };
		}
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int i) => Math.Abs(i);
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Clamp01(float t) => t < 0 ? 0 : t > 1 ? 1 : t;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

		// Lerp along the shorter way round the circle (degrees).
		public static float LerpAngle(float a, float b, float t) {
			float d = (b - a) % 360;
			if (d < 0) d += 360;
			if (d > 180) d -= 360;
			return a + d * Clamp01(t);
		}
	}

	// Seeded, so runs repeat; Engine.Reset reseeds.
	public static class Random {
		/// <summary>
		/// This uses System.Random rather than Unity's own generator, so a given seed yields other
		/// numbers than in Unity. The start seed is fixed at 0, where Unity picks a varying seed at
		/// startup.
		/// </summary>
		static System.Random rng = new System.Random(0);
		internal static void Seed(int seed) { rng = new System.Random(seed); }
		// min inclusive, max exclusive.
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
	}
}
