// This project's own stand-in for the Unity engine (not Unity's code): vectors, rotations, colours and maths.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0, 0); }
		}

		public static Vector2 down
		{
			get { return new Vector2(0, -1); }
		}

		public static Vector2 right
		{
			get { return new Vector2(1, 0); }
		}

		public float sqrMagnitude
		{
			get { return x * x + y * y; }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y); }
		}

		public Vector2 normalized
		{
			get
			{
				float length = magnitude;
				return length > 1e-5f ? this / length : zero;
			}
		}

		public static float Dot(Vector2 a, Vector2 b)
		{
			return a.x * b.x + a.y * b.y;
		}

		public static float Distance(Vector2 a, Vector2 b)
		{
			return (a - b).magnitude;
		}

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			return a + (b - a) * Mathf.Clamp01(t);
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator -(Vector2 a)
		{
			return new Vector2(-a.x, -a.y);
		}

		public static Vector2 operator *(Vector2 a, float scalar)
		{
			return new Vector2(a.x * scalar, a.y * scalar);
		}

		public static Vector2 operator /(Vector2 a, float scalar)
		{
			return new Vector2(a.x / scalar, a.y / scalar);
		}

		public static bool operator ==(Vector2 a, Vector2 b)
		{
			return (a - b).sqrMagnitude < 1e-10f;
		}

		public static bool operator !=(Vector2 a, Vector2 b)
		{
			return !(a == b);
		}

		public static implicit operator Vector3(Vector2 vector)
		{
			return new Vector3(vector.x, vector.y, 0);
		}

		public static implicit operator Vector2(Vector3 vector)
		{
			return new Vector2(vector.x, vector.y);
		}

		public override bool Equals(object other)
		{
			return other is Vector2 vector && x.Equals(vector.x) && y.Equals(vector.y);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2);
		}

		public override string ToString()
		{
			return $"({x:F2}, {y:F2})";
		}
	}

	/// <summary>
	/// Unlike Unity's Vector3, this struct defines no == or != operator, so values can only be
	/// compared with Equals, which is exact; Unity's operator counts vectors a tiny distance apart
	/// as equal.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 one
		{
			get { return new Vector3(1, 1, 1); }
		}

		public static Vector3 up
		{
			get { return new Vector3(0, 1, 0); }
		}

		public static Vector3 right
		{
			get { return new Vector3(1, 0, 0); }
		}

		public static Vector3 forward
		{
			get { return new Vector3(0, 0, 1); }
		}

		public float sqrMagnitude
		{
			get { return x * x + y * y + z * z; }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(sqrMagnitude); }
		}

		public Vector3 normalized
		{
			get
			{
				float length = magnitude;
				return length > 1e-5f ? this / length : zero;
			}
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float scalar)
		{
			return new Vector3(a.x * scalar, a.y * scalar, a.z * scalar);
		}

		public static Vector3 operator *(float scalar, Vector3 a)
		{
			return new Vector3(a.x * scalar, a.y * scalar, a.z * scalar);
		}

		public static Vector3 operator /(Vector3 a, float scalar)
		{
			return new Vector3(a.x / scalar, a.y / scalar, a.z / scalar);
		}

		public override bool Equals(object other)
		{
			return other is Vector3 vector && x.Equals(vector.x) && y.Equals(vector.y) && z.Equals(vector.z);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return $"({x:F2}, {y:F2}, {z:F2})";
		}
	}

	/// <summary>
	/// Defines no == operator, whereas Unity's Quaternion treats two rotations as equal when their
	/// dot product exceeds a threshold just below one.
	/// </summary>
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0, 0, 0, 1); }
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 vector)
		{
			Vector3 axis = new Vector3(rotation.x, rotation.y, rotation.z);
			Vector3 twiceCross = 2 * Vector3.Cross(axis, vector);
			return vector + rotation.w * twiceCross + Vector3.Cross(axis, twiceCross);
		}

		public override bool Equals(object other)
		{
			return other is Quaternion rotation && x.Equals(rotation.x) && y.Equals(rotation.y) && z.Equals(rotation.z) && w.Equals(rotation.w);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			double halfAngle = angle * Mathf.Deg2Rad * 0.5;
			float sine = (float)Math.Sin(halfAngle);
			return new Quaternion(axis.x * sine, axis.y * sine, axis.z * sine, (float)Math.Cos(halfAngle));
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		/// <summary>
		/// Returns the raw arccos result even for nearly equal rotations, whereas Unity returns
		/// exactly 0 once the dot product passes its near-one threshold, so tiny angles here can
		/// come out slightly above zero.
		/// </summary>
		public static float Angle(Quaternion a, Quaternion b)
		{
			return (float)Math.Acos(Math.Min(Math.Abs(Dot(a, b)), 1)) * 2 * Mathf.Rad2Deg;
		}

		public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			float dot = Dot(a, b);
			if (dot < 0)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			float weightA = 1 - t;
			float weightB = t;
			if (dot < 0.9995f)
			{
				double theta = Math.Acos(dot);
				double sinTheta = Math.Sin(theta);
				weightA = (float)(Math.Sin((1 - t) * theta) / sinTheta);
				weightB = (float)(Math.Sin(t * theta) / sinTheta);
			}
			Quaternion blended = new Quaternion(a.x * weightA + b.x * weightB, a.y * weightA + b.y * weightB, a.z * weightA + b.z * weightB, a.w * weightA + b.w * weightB);
			float length = (float)Math.Sqrt(Dot(blended, blended));
			return new Quaternion(blended.x / length, blended.y / length, blended.z / length, blended.w / length);
		}

		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle(from, to);
			return angle == 0 ? to : SlerpUnclamped(from, to, Math.Min(1, maxDegreesDelta / angle));
		}

		public override string ToString()
		{
			return $"({x:F5}, {y:F5}, {z:F5}, {w:F5})";
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;
		public const float Infinity = float.PositiveInfinity;

		public static float Sin(float angle)
		{
			return (float)Math.Sin(angle);
		}

		public static float Cos(float angle)
		{
			return (float)Math.Cos(angle);
		}

		public static float Atan2(float y, float x)
		{
			return (float)Math.Atan2(y, x);
		}

		public static float Sqrt(float value)
		{
			return (float)Math.Sqrt(value);
		}

		public static float Abs(float value)
		{
			return Math.Abs(value);
		}

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}

		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static int Max(int a, int b)
		{
			return a > b ? a : b;
		}

		public static float Sign(float value)
		{
			return value >= 0 ? 1 : -1;
		}

		public static int FloorToInt(float value)
		{
			return (int)Math.Floor(value);
		}

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0, 1);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			return Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed = Infinity)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Max(0.0001f, smoothTime);
			float omega = 2 / smoothTime;
			float omegaTime = omega * deltaTime;
			float decay = 1 / (1 + omegaTime + 0.48f * omegaTime * omegaTime + 0.235f * omegaTime * omegaTime * omegaTime);
			float change = current - target;
			float originalTarget = target;
			float maxChange = maxSpeed * smoothTime;
			change = Clamp(change, -maxChange, maxChange);
			target = current - change;
			float step = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * step) * decay;
			float result = target + (change + step) * decay;
			if (originalTarget - current > 0 == result > originalTarget)
			{
				result = originalTarget;
				currentVelocity = (result - originalTarget) / deltaTime;
			}
			return result;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red
		{
			get { return new Color(1, 0, 0); }
		}

		public static Color green
		{
			get { return new Color(0, 1, 0); }
		}

		public static Color blue
		{
			get { return new Color(0, 0, 1); }
		}

		public static Color white
		{
			get { return new Color(1, 1, 1); }
		}

		public static Color yellow
		{
			get { return new Color(1, 0.92156863f, 0.015686275f); }
		}

		public static Color magenta
		{
			get { return new Color(1, 0, 1); }
		}

		public static Color gray
		{
			get { return new Color(0.5f, 0.5f, 0.5f); }
		}

		public static Color grey
		{
			get { return gray; }
		}

		/// <summary>
		/// Compares channels exactly, whereas Unity's Color operator treats colours as equal when
		/// their squared difference is below a small epsilon.
		/// </summary>
		public static bool operator ==(Color first, Color second)
		{
			return first.r == second.r && first.g == second.g && first.b == second.b && first.a == second.a;
		}

		public static bool operator !=(Color first, Color second)
		{
			return !(first == second);
		}

		public override bool Equals(object other)
		{
			return other is Color color && color == this;
		}

		public override int GetHashCode()
		{
			return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
		}
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color32 Lerp(Color32 first, Color32 second, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color32((byte)(first.r + (second.r - first.r) * t), (byte)(first.g + (second.g - first.g) * t), (byte)(first.b + (second.b - first.b) * t), (byte)(first.a + (second.a - first.a) * t));
		}

		public override string ToString()
		{
			return $"RGBA({r}, {g}, {b}, {a})";
		}
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int value)
		{
			LayerMask mask = new LayerMask();
			mask.value = value;
			return mask;
		}
	}

	public struct Bounds
	{
		public Vector3 center, extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 min
		{
			get { return center - extents; }
		}

		public Vector3 max
		{
			get { return center + extents; }
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			extents = (max - min) * 0.5f;
			center = min + extents;
		}

		public void Encapsulate(Vector3 point)
		{
			Vector3 newMin = new Vector3(Math.Min(min.x, point.x), Math.Min(min.y, point.y), Math.Min(min.z, point.z));
			Vector3 newMax = new Vector3(Math.Max(max.x, point.x), Math.Max(max.y, point.y), Math.Max(max.z, point.z));
			SetMinMax(newMin, newMax);
		}

		public override string ToString()
		{
			return $"Center: {center}, Extents: {extents}";
		}
	}

	public static class Random
	{
		/// <summary>
		/// The fixed seed makes every run produce the same sequence, whereas Unity seeds its
		/// generator differently each run unless InitState is called.
		/// </summary>
		internal static System.Random generator = new System.Random(12345);

		public static float value
		{
			get { return generator.Next(0, 16777217) / 16777216f; }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			return max <= min ? min : generator.Next(min, max);
		}
	}
}
