// A stand-in for the Unity engine (not the engine itself): its vector, quaternion and colour types and the
// static services that the scripts read. The engine's axes: y up, z forward; Euler turns about z, then x, then y.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z ;
		
		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float sqrMagnitude { get { return ((System.Numerics.Vector3)this).LengthSquared(); } }
		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
		public static float Distance (Vector3 a, Vector3 b)
		{
			return System.Numerics.Vector3.Distance(a, b);
		}
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float distance = Distance(current, target);
			if (distance <= maxDistanceDelta) return target;
			return System.Numerics.Vector3.Lerp(current, target, maxDistanceDelta / distance);
		}
		public static implicit operator System.Numerics.Vector3 (Vector3 v)
		{
			return new System.Numerics.Vector3(v.x, v.y, v.z);
		}
		public static implicit operator Vector3 (System.Numerics.Vector3 v)
		{
			return new Vector3(v.X, v.Y, v.Z);
		}
	}

	public struct Vector2
	{
		public float x, y ;
		
		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
		public static Vector2 Lerp (Vector2 a, Vector2 b, float t)
		{
			System.Numerics.Vector2 v = System.Numerics.Vector2.Lerp(new System.Numerics.Vector2(a.x, a.y), new System.Numerics.Vector2(b.x, b.y), Math.Clamp(t, 0, 1));
			return new Vector2(v.X, v.Y);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w ;
		
		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		/// <summary>
		/// Degrees from 0 to 360 about x, y and z.
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				double pitch = Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
				double yaw = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				double roll = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
			}
			set
			{
				this = Euler(value.x, value.y, value.z);
			}
		}
		private static float Degrees (double radians)
		{
			double degrees = radians * 180 / Math.PI;
			return (float)(degrees < 0 ? degrees + 360 : degrees);
		}
		public static Quaternion Euler (float x, float y, float z)
		{
			float toRadians = MathF.PI / 180;
			return System.Numerics.Quaternion.CreateFromYawPitchRoll(y * toRadians, x * toRadians, z * toRadians);
		}
		public static Quaternion LookRotation (Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}
		/// <summary>
		/// A zero forward vector gives NaN here, through Normalize, unlike Unity, which returns the
		/// identity and logs that the viewing vector is zero.
		/// </summary>
		public static Quaternion LookRotation (Vector3 forward, Vector3 upwards)
		{
			System.Numerics.Vector3 f = System.Numerics.Vector3.Normalize(forward);
			System.Numerics.Vector3 r = System.Numerics.Vector3.Normalize(System.Numerics.Vector3.Cross(upwards, f));
			System.Numerics.Vector3 u = System.Numerics.Vector3.Cross(f, r);
			return System.Numerics.Quaternion.CreateFromRotationMatrix(new System.Numerics.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1));
		}
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			return System.Numerics.Quaternion.Slerp(a, b, Math.Clamp(t, 0, 1));
		}
		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return (System.Numerics.Quaternion)a * (System.Numerics.Quaternion)b;
		}
		public static implicit operator System.Numerics.Quaternion (Quaternion q)
		{
			return new System.Numerics.Quaternion(q.x, q.y, q.z, q.w);
		}
		public static implicit operator Quaternion (System.Numerics.Quaternion q)
		{
			return new Quaternion(q.X, q.Y, q.Z, q.W);
		}
	}

	public record struct Color (float r, float g, float b, float a)
	{
		public Color (float r, float g, float b) : this(r, g, b, 1)
		{
		}
	}

	public static class Mathf
	{
		public static int Min (int a, int b)
		{
			return Math.Min(a, b);
		}
		public static int Max (int a, int b)
		{
			return Math.Max(a, b);
		}
	}

	public static class Random
	{
		/// <summary>
		/// A whole number from min to max, max excluded.
		/// </summary>
		public static int Range (int min, int max)
		{
			return System.Random.Shared.Next(min, max);
		}
	}

	/// <summary>
	/// Set by Engine.RunFrame.
	/// </summary>
	public static class Time
	{
		public static float deltaTime ;
		public static float time ;
	}

	/// <summary>
	/// Set by the host in place of the device's screen.
	/// </summary>
	public static class Screen
	{
		public static int width ;
		public static int height ;
	}
}
