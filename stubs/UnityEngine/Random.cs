// Stand-in for UnityEngine.Random (Unity engine), for running the game's scripts outside Unity.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_random = new System.Random();

		/// <summary>A float between min and max, both included.</summary>
		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }

		/// <summary>An int from min included to max excluded; min when max is not above min.</summary>
		public static int Range(int min, int max) { return max > min ? s_random.Next(min, max) : min; }

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (point.x * point.x + point.y * point.y + point.z * point.z <= 1f)
					{
						return point;
					}
				}
			}
		}
	}
}
