// Stand-in for the Unity engine: vectors and rotations in Unity's conventions (degrees, left-handed,
// euler angles applied z, then x, then y).
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b){
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b){
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d){
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator /(Vector3 a, float d){
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}

		public static float Distance(Vector3 a, Vector3 b){
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		/// <summary>
		/// The point t of the way from a to b; t is clamped to [0, 1].
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t){
			return a + (b - a) * Math.Clamp(t, 0, 1);
		}

		public override string ToString(){
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w){
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity {
			get { return new Quaternion(0, 0, 0, 1); }
		}

		public static Quaternion Euler(Vector3 euler){
			return Axis(0, 1, 0, euler.y) * Axis(1, 0, 0, euler.x) * Axis(0, 0, 1, euler.z);
		}

		public Vector3 eulerAngles {
			get {
				return new Vector3(Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))), Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))), Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
			}
			set { this = Euler(value); }
		}

		public static Quaternion operator *(Quaternion a, Quaternion b){
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x, a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v){
			Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(turned.x, turned.y, turned.z);
		}

		/// <summary>
		/// Turns along the shorter arc; t is clamped to [0, 1].
		/// </summary>
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t){
			t = Math.Clamp(t, 0, 1);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			float sign = dot < 0 ? -1 : 1;
			double angle = Math.Acos(Math.Min(1, dot * sign));
			double weightA = 1 - t, weightB = t * sign;
			if(Math.Sin(angle) > 1e-4){
				weightA = Math.Sin((1 - t) * angle) / Math.Sin(angle);
				weightB = Math.Sin(t * angle) / Math.Sin(angle) * sign;
			}
			Quaternion q = new Quaternion((float)(a.x * weightA + b.x * weightB), (float)(a.y * weightA + b.y * weightB), (float)(a.z * weightA + b.z * weightB), (float)(a.w * weightA + b.w * weightB));
			float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}

		internal static float Degrees(double radians){
			float degrees = (float)(radians * 180 / Math.PI);
			return degrees < 0 ? degrees + 360 : degrees;
		}

		static Quaternion Axis(float x, float y, float z, float degrees){
			double half = degrees * Math.PI / 360;
			float sin = (float)Math.Sin(half);
			return new Quaternion(x * sin, y * sin, z * sin, (float)Math.Cos(half));
		}
	}
}
