// Stand-in for the Unity engine's math types (Vector3, Quaternion, Mathf), with only what the
// scripts and Global call. Angles are in degrees, as in Unity.
using System;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y) : this(x, y, 0) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		internal static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static float Angle(Vector3 a, Vector3 b) {
			// A zero-length vector makes this 0/0, so the result is NaN; Unity returns 0 when
			// either vector is near zero.
			float cos = (a.x * b.x + a.y * b.y + a.z * b.z) / (a.magnitude * b.magnitude);
			return (float)(Math.Acos(Mathf.Clamp(cos, -1, 1)) * 180 / Math.PI);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp(t, 0, 1); }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			if (m <= maxDistanceDelta || m == 0) {
				return target;
			}
			return current + d * (maxDistanceDelta / m);
		}

		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		/// <summary>
		/// This is a writable field, so assigning it changes identity for every later caller; in
		/// Unity it is a read-only property.
		/// </summary>
		internal static Quaternion identity = new Quaternion(0, 0, 0, 1);

		internal static Quaternion AngleAxis(float angle, Vector3 axis) {
			double half = angle * Math.PI / 360;
			axis = axis * (float)(Math.Sin(half) / axis.magnitude);
			return new Quaternion(axis.x, axis.y, axis.z, (float)Math.Cos(half));
		}

		// Turns z degrees about z, then x about x, then y about y.
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);
		}

		internal Quaternion inverse { get { return new Quaternion(-x, -y, -z, w); } }

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		public static float Angle(Quaternion a, Quaternion b) {
			float dot = Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w);
			return (float)(Math.Acos(Math.Min(dot, 1)) * 360 / Math.PI);
		}

		// The angles that Euler turns back into this rotation, each in 0..360.
		public Vector3 eulerAngles {
			get {
				double m12 = 2 * (y * z - w * x);
				double ex = Math.Asin(Math.Clamp(-m12, -1, 1)), ey, ez = 0;
				if (Math.Abs(m12) < 0.99999) {
					ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				} else {
					ey = Math.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z));
				}
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(double radians) { return Mathf.Repeat((float)(radians * 180 / Math.PI), 360); }
	}

	public static class Mathf {
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
		internal static float Repeat(float t, float length) { return t - (float)Math.Floor(t / length) * length; }

		public static float DeltaAngle(float current, float target) {
			float d = Repeat(target - current, 360);
			return d > 180 ? d - 360 : d;
		}
	}
}
