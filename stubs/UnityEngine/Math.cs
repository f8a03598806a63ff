// Stand-in for the Unity engine's math types (UnityEngine.Vector2/3, Quaternion, Color, Rect, Mathf, Random):
// only the members the game's scripts call, with the engine's arithmetic.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
		internal System.Numerics.Vector3 N { get { return new System.Numerics.Vector3(x, y, z); } }
		internal static Vector3 From(System.Numerics.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		internal System.Numerics.Quaternion N
		{
			get { return (x == 0 && y == 0 && z == 0 && w == 0) ? System.Numerics.Quaternion.Identity : new System.Numerics.Quaternion(x, y, z, w); }
		}
		internal static Quaternion From(System.Numerics.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }

		// The engine's Euler order: Z first, then X, then Y (degrees).
		internal static System.Numerics.Quaternion FromEuler(Vector3 e)
		{
			const float d = (float)(Math.PI / 180.0);
			var qx = System.Numerics.Quaternion.CreateFromAxisAngle(System.Numerics.Vector3.UnitX, e.x * d);
			var qy = System.Numerics.Quaternion.CreateFromAxisAngle(System.Numerics.Vector3.UnitY, e.y * d);
			var qz = System.Numerics.Quaternion.CreateFromAxisAngle(System.Numerics.Vector3.UnitZ, e.z * d);
			return System.Numerics.Quaternion.Normalize(qy * qx * qz);
		}

		internal static Vector3 ToEuler(System.Numerics.Quaternion q)
		{
			var m = System.Numerics.Matrix4x4.CreateFromQuaternion(q);
			// Rows of the rotation matrix for R = Ry * Rx * Rz (column vectors): m32 is -sin(x) in row-vector form.
			double sx = -m.M32;
			sx = Math.Max(-1.0, Math.Min(1.0, sx));
			double ax = Math.Asin(sx), ay, az;
			if (Math.Abs(sx) < 0.9999)
			{
				ay = Math.Atan2(m.M31, m.M33);
				az = Math.Atan2(m.M12, m.M22);
			}
			else
			{
				ay = Math.Atan2(-m.M13, m.M11);
				az = 0;
			}
			return new Vector3(Norm(ax), Norm(ay), Norm(az));
		}

		static float Norm(double rad)
		{
			double deg = rad * 180.0 / Math.PI;
			deg %= 360.0;
			if (deg < 0) deg += 360.0;
			// Unity returns the raw float angles. This stub rounds each angle to four decimals and
			// turns anything above 359.9995 into 0. For example, -0.0001 degrees becomes 359.9999
			// after the wrap, and then reads back as 0.
			if (deg > 359.9995) deg = 0;
			return (float)Math.Round(deg, 4);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f, 1); } }
		public static Color operator +(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
		public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
		public static Color operator *(Color a, float d) { return new Color(a.r * d, a.g * d, a.b * d, a.a * d); }
		public static Color operator /(Color a, float d) { return new Color(a.r / d, a.g / d, a.b / d, a.a / d); }
		public override string ToString() { return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
		public static float Clamp01(float value) { return value < 0 ? 0 : (value > 1 ? 1 : value); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		// Rounds halves to even, as the engine does.
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
	}

	public sealed class Random
	{
		/// <summary>
		/// The stub draws from System.Random, so a seed given to InitState yields that class's
		/// sequence. It does not give the numbers Unity's own generator gives for the same seed.
		/// </summary>
		static System.Random rng = new System.Random();
		internal static void InitState(int seed) { rng = new System.Random(seed); }
		// Float range: min and max both included. Int range: max excluded.
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
