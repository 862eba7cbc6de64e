// Stand-in for the Unity engine (headless): vectors, rotations, colours, rectangles and random numbers.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => MathF.Sqrt(sqrMagnitude);
		public void Normalize() { float m = magnitude; this = m > 1e-5f ? this / m : zero; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-9f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();
		public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
		/// <summary>
		/// Dot and Cross are internal in this stub, while Unity makes both public.
		/// </summary>
		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		/// <summary>
		/// A vector too short to normalize comes back unchanged in this stub, unlike Unity, which
		/// gives a zero vector.
		/// </summary>
		public Vector2 normalized { get { float m = MathF.Sqrt(x * x + y * y); return m > 1e-5f ? new Vector2(x / m, y / m) : this; } }
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
	}

	/// <summary>
	/// A rotation held as the rotated right, up and forward axes.
	/// </summary>
	public struct Quaternion {
		internal Vector3 right, up, forward;
		internal Quaternion(Vector3 right, Vector3 up, Vector3 forward) { this.right = right; this.up = up; this.forward = forward; }
		public static Quaternion identity => new Quaternion(new Vector3(1, 0, 0), Vector3.up, Vector3.forward);
		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		public static Quaternion LookRotation(Vector3 forward, Vector3 up) {
			forward.Normalize();
			Vector3 right = Vector3.Cross(up, forward);
			right.Normalize();
			return new Quaternion(right, Vector3.Cross(forward, right), forward);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v) => q.right * v.x + q.up * v.y + q.forward * v.z;
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color red => new Color(1, 0, 0);
		public static Color grey => new Color(.5f, .5f, .5f);
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf {
		public static int RoundToInt(float f) => (int)MathF.Round(f);
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		/// <summary>
		/// Max is never reached here because NextDouble stays below 1, unlike Unity, whose float
		/// Range can return max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
		public static Vector2 insideUnitCircle { get {
			Vector2 v;
			do { v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); } while (v.x * v.x + v.y * v.y > 1);
			return v;
		} }
	}
}
