// Stand-in for the Unity engine's math types (not Unity's code): vectors, rotations, rays and the
// few helpers the scripts call, following Unity's documented conventions (left-handed, y up,
// Euler angles applied z, then x, then y, in degrees).
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => Mathf.Sqrt (sqrMagnitude);
		/// <summary>
		/// A vector of any nonzero length is scaled to length 1 here, while Unity gives zero once
		/// the length is 1e-5 or less, so a very short way still yields a full unit direction in
		/// this stub.
		/// </summary>
		public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);

		public override string ToString () => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		public static Quaternion Euler (float x, float y, float z) => Turn (0, 1, 0, y) * Turn (1, 0, 0, x) * Turn (0, 0, 1, z);

		static Quaternion Turn (float ax, float ay, float az, float degrees)
		{
			float half = degrees * Mathf.Deg2Rad / 2, sin = Mathf.Sin (half);
			return new Quaternion (ax * sin, ay * sin, az * sin, Mathf.Cos (half));
		}

		public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

		/// <summary>Angles in degrees from 0 to 360, so that Euler of them gives this rotation.</summary>
		public Vector3 eulerAngles => new Vector3 (
			Degrees (System.MathF.Asin (Mathf.Clamp (2 * (w * x - y * z), -1, 1))),
			Degrees (Mathf.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
			Degrees (Mathf.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

		static float Degrees (float radians) => (radians * Mathf.Rad2Deg + 360) % 360;

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion turned = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (turned.x, turned.y, turned.z);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint (float distance) => origin + direction * distance;
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color black => new Color { a = 1 };
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = System.MathF.PI / 180;
		public const float Rad2Deg = 180 / System.MathF.PI;
		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Sqrt (float f) => System.MathF.Sqrt (f);
		public static float Sin (float f) => System.MathF.Sin (f);
		public static float Cos (float f) => System.MathF.Cos (f);
		public static float Atan2 (float y, float x) => System.MathF.Atan2 (y, x);
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random ();

		/// <summary>From min up to, but not including, max.</summary>
		public static int Range (int min, int max) => source.Next (min, max);
	}
}
