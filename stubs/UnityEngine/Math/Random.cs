// Stand-in for UnityEngine.Random (the engine's global random generator), backed by a
// System.Random: int Range excludes its max, float Range includes both ends.
namespace UnityEngine
{
	public static partial class Random
	{
		private static System.Random s_random = new System.Random();

		/// <summary>Restarts the sequence from a seed (same seed, same numbers).</summary>
		public static void InitState(int seed) { s_random = new System.Random(seed); }

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value { get { return s_random.Next(0, (1 << 24) + 1) / (float)(1 << 24); } }

		/// <summary>A float in [min, max] (ends included; min and max may come in either order).</summary>
		public static float Range(float minInclusive, float maxInclusive)
		{
			float t = value;
			return minInclusive + (maxInclusive - minInclusive) * t;
		}

		/// <summary>An int in [min, max), or min when they are equal (swapped when min is the larger).</summary>
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive == maxExclusive) return minInclusive;
			if (minInclusive > maxExclusive)
			{
				int tmp = minInclusive;
				minInclusive = maxExclusive;
				maxExclusive = tmp;
			}
			return (int)(minInclusive + (long)(s_random.NextDouble() * ((long)maxExclusive - minInclusive)));
		}

		/// <summary>A random point inside the circle of radius 1.</summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_random.NextDouble() * 2.0 * System.Math.PI;
				double radius = System.Math.Sqrt(s_random.NextDouble());
				return new Vector2((float)(radius * System.Math.Cos(angle)), (float)(radius * System.Math.Sin(angle)));
			}
		}

		/// <summary>A random point on the sphere of radius 1.</summary>
		public static Vector3 onUnitSphere
		{
			get
			{
				double z = s_random.NextDouble() * 2.0 - 1.0;
				double angle = s_random.NextDouble() * 2.0 * System.Math.PI;
				double r = System.Math.Sqrt(1.0 - z * z);
				return new Vector3((float)(r * System.Math.Cos(angle)), (float)(r * System.Math.Sin(angle)), (float)z);
			}
		}

		/// <summary>A random point inside the sphere of radius 1.</summary>
		public static Vector3 insideUnitSphere
		{
			get { return onUnitSphere * (float)System.Math.Pow(s_random.NextDouble(), 1.0 / 3.0); }
		}
	}
}
