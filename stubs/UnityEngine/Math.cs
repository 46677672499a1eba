// Stand-in for the Unity engine, not Unity's code: the vector, random and time types that this
// game's scripts use.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0f, 0f);

		public float magnitude => (float)Math.Sqrt(x * x + y * y);

		public Vector2 normalized => magnitude > 0f ? this * (1f / magnitude) : zero;

		public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);

		public override string ToString() => $"({x:F2}, {y:F2})";
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0f, 0f, 0f);

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		/// <summary>
		/// Here only an exactly zero vector gives zero; Unity also gives zero for a magnitude below
		/// about 1e-5.
		/// </summary>
		public Vector3 normalized => magnitude > 0f ? this * (1f / magnitude) : zero;

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);

		public static Vector3 operator *(float d, Vector3 v) => v * d;

		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>The upper bound is exclusive.</summary>
		public static int Range(int min, int max) => random.Next(min, max);
	}

	/// <summary>Engine.RunFrame sets the deltas; deltaTime and smoothDeltaTime are scaled by timeScale.</summary>
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime;
		/// <summary>
		/// The frame loop sets this to deltaTime itself, whereas Unity smooths it over recent
		/// frames.
		/// </summary>
		public static float smoothDeltaTime;
		public static float unscaledDeltaTime;
	}
}
