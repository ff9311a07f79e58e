// Stand-in for UnityEngine.Mathf (Unity engine), for running the game's scripts outside Unity.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180.0);
		public const float Rad2Deg = (float)(180.0 / Math.PI);

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }

		public static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }
		public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
		internal static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

		/// <summary>The shortest turn from current to target, in -180 to 180 degrees.</summary>
		public static float DeltaAngle(float current, float target)
		{
			// The remainder keeps the sign of target - current, so a difference of exactly -180
			// (current 180, target 0) stays -180 here, where Unity returns 180.
			float delta = (target - current) % 360f;
			return delta > 180f ? delta - 360f : (delta < -180f ? delta + 360f : delta);
		}

		public static float Lerp(float from, float to, float t) { return from + (to - from) * Clamp01(t); }

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}
}
