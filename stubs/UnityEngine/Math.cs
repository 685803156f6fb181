// Stand-in for the Unity engine (UnityEngine): vectors, rotations, colours, rectangles and Mathf.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : zero; } }
		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override bool Equals(object o) { return o is Vector2 && this == (Vector2)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public float this[int i]
		{
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Unity's order: rotate about Z, then X, then Y.
		public static Quaternion Euler(float ex, float ey, float ez)
		{
			return AngleAxis(ey, Vector3.up) * AngleAxis(ex, Vector3.right) * AngleAxis(ez, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			double h = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}
		public Quaternion inverse { get { return new Quaternion(-x, -y, -z, w); } }
		public static Quaternion Inverse(Quaternion q) { return q.inverse; }

		public Vector3 eulerAngles
		{
			get
			{
				// Inverse of Euler(): the rotation matrix of Ry*Rx*Rz read back.
				double m12 = 2 * (y * z - w * x);
				double ex = Math.Asin(Math.Max(-1, Math.Min(1, -m12)));
				double ey, ez;
				if (Math.Abs(m12) < 0.9999)
				{
					ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				}
				else
				{
					ey = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					ez = 0;
				}
				return new Vector3(Deg(ex), Deg(ey), Deg(ez));
			}
			set { this = Euler(value); }
		}
		/// <summary>
		/// Unlike Unity, which returns the raw angles, this stub rounds each angle to four decimals
		/// and turns anything above 359.9995 into 0, so angles read back here can differ slightly
		/// from Unity's.
		/// </summary>
		static float Deg(double r) { float d = (float)(r * 180.0 / Math.PI) % 360f; if (d < 0) d += 360f; if (d > 359.9995f) d = 0; return (float)Math.Round(d, 4); }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
		/// <summary>
		/// Unity tests the dot product itself against 1 minus 1e-6, with no absolute value; taking
		/// Abs here also makes q and -q, which give the same rotation, compare equal.
		/// </summary>
		public static bool operator ==(Quaternion a, Quaternion b) { return Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals(object o) { return o is Quaternion && this == (Quaternion)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode() ^ w.GetHashCode(); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
		public static Color magenta { get { return new Color(1, 0, 1, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		/// <summary>
		/// Every channel must match exactly here, while Unity compares colours as Vector4 values
		/// with a small tolerance, so colours that Unity treats as equal can differ in this stub.
		/// </summary>
		public static bool operator ==(Color a, Color b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }
		public static bool operator !=(Color a, Color b) { return !(a == b); }
		public static implicit operator Color(Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }
		public override bool Equals(object o) { return o is Color && this == (Color)o; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// NextDouble stays below 1, so this stub never returns max unless min equals max, whereas
		/// Unity's float Range includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static float value { get { return (float)rng.NextDouble(); } }
	}
}
