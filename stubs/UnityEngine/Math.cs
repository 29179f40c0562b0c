// Stand-in for the Unity engine's value types (Vector2, Vector3, Quaternion, Color): only what the
// scripts call, with real arithmetic.
namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 up { get { return new Vector2(0, 1); } }

		public static Vector2 operator * (Vector2 v, float f) {
			return new Vector2(v.x * f, v.y * f);
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 v, float f) {
			return new Vector3(v.x * f, v.y * f, v.z * f);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2(v.x, v.y);
		}

		/// <summary>
		/// Unity gives zero for any magnitude up to 1e-5; this stub gives zero only at exactly 0,
		/// so a tiny vector is still scaled to length 1.
		/// </summary>
		public void Normalize () {
			float m = magnitude;
			this = m > 0 ? this * (1 / m) : zero;
		}

		public static float Distance (Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 way = target - current;
			float d = way.magnitude;
			return d <= maxDistanceDelta || d == 0 ? target : current + way * (maxDistanceDelta / d);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Degrees about z, then x, then y, as Unity turns them.
		public static Quaternion Euler (float x, float y, float z) {
			return Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z);
		}

		public static Quaternion Euler (Vector3 euler) {
			return Euler(euler.x, euler.y, euler.z);
		}

		static Quaternion Turn (float ax, float ay, float az, float degrees) {
			double half = degrees * System.Math.PI / 360;
			float s = (float)System.Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)System.Math.Cos(half));
		}

		public static Quaternion Inverse (Quaternion q) {
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public static Color black { get { return new Color { a = 1 }; } }
	}
}
