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
			return minInclusive + (maxInclusive - minInclusive) * value;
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
	}
}
