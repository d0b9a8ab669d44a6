// Stand-in for the Unity engine (UnityEngine): its value types and maths,
// only the members that the game's scripts call.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3(0, 0, 0); }
		}
		public static Vector3 one {
			get { return new Vector3(1, 1, 1); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
		public static Vector3 operator *(float d, Vector3 a) {
			return a * d;
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		// Turns by z degrees about the z axis, then x about x, then y about y.
		public static Quaternion Euler(Vector3 euler) {
			return Turn(new Vector3(0, 1, 0), euler.y) * Turn(new Vector3(1, 0, 0), euler.x) * Turn(new Vector3(0, 0, 1), euler.z);
		}

		static Quaternion Turn(Vector3 axis, float degrees) {
			float half = degrees * Mathf.PI / 360;
			Vector3 v = axis * (float)Math.Sin(half);
			return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			                      a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			                      a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			                      a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black {
			get { return new Color(0, 0, 0, 1); }
		}
		public static Color white {
			get { return new Color(1, 1, 1, 1); }
		}

		public static Color operator +(Color x, Color y) {
			return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
		}
		public static Color operator *(float d, Color c) {
			return new Color(c.r * d, c.g * d, c.b * d, c.a * d);
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;

		public static float Sin(float f) {
			return (float)Math.Sin(f);
		}

		public static float Clamp01(float value) {
			return Clamp(value, 0, 1);
		}

		public static float Clamp(float value, float min, float max) {
			// When min is above max this stub always returns max, while Unity's Mathf.Clamp
			// returns min for any value below min.
			return Math.Min(Math.Max(value, min), max);
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		// The top is left out.
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}
}
