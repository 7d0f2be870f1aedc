// Stand-in for Unity's engine: Mathf, vectors, Quaternion (kept as euler angles), colours, AnimationCurve, LayerMask.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		// Approximate, as in Unity.
		public static bool operator ==(Vector3 a, Vector3 b) { Vector3 d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector3 v && x == v.x && y == v.y && z == v.z; }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion
	{
		/// <summary>
		/// Holds the angles exactly as given, so -180 or 400 stays as it is; Unity derives
		/// eulerAngles from the stored rotation and returns each angle in the range 0 to 360.
		/// </summary>
		public Vector3 eulerAngles;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
		public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }

		// Rotates around z, then x, then y, as Unity applies euler angles.
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 e = q.eulerAngles * Mathf.Deg2Rad;
			double c = Math.Cos(e.z), s = Math.Sin(e.z);
			v = new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
			c = Math.Cos(e.x);
			s = Math.Sin(e.x);
			v = new Vector3(v.x, (float)(v.y * c - v.z * s), (float)(v.y * s + v.z * c));
			c = Math.Cos(e.y);
			s = Math.Sin(e.y);
			return new Vector3((float)(v.x * c + v.z * s), v.y, (float)(-v.x * s + v.z * c));
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public static Color grey { get { return gray; } }
		public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }

		// Approximate, as in Unity.
		public static bool operator ==(Color lhs, Color rhs)
		{
			float dr = lhs.r - rhs.r, dg = lhs.g - rhs.g, db = lhs.b - rhs.b, da = lhs.a - rhs.a;
			return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
		}

		public static bool operator !=(Color lhs, Color rhs) { return !(lhs == rhs); }
		public override bool Equals(object other) { return other is Color c && r == c.r && g == c.g && b == c.b && a == c.a; }
		public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }

		public static implicit operator Color32(Color c) { return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a)); }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }

		public override string ToString() { return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
	}

	public struct Keyframe
	{
		public float time, value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Linear between keys (sorted by time); held flat before the first key and after the last.
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = (Keyframe[])keys.Clone();
			Array.Sort(this.keys, (p, q) => p.time.CompareTo(q.time));
		}

		/// <summary>
		/// Unity evaluates each segment as a cubic shaped by the keys' tangents, and a Keyframe
		/// built from time and value alone has flat tangents, so Unity eases in and out between
		/// keys where this stub draws a straight line.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0)
				return 0;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time < keys[i].time)
				{
					Keyframe p = keys[i - 1], q = keys[i];
					return p.value + (q.value - p.value) * (time - p.time) / (q.time - p.time);
				}
			return keys[keys.Length - 1].value;
		}
	}

	public struct LayerMask
	{
		// Unity's built-in layers and the game's own "3DUI" at the first user slot; unknown names give -1.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "3DUI" };

		public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }
	}
}
