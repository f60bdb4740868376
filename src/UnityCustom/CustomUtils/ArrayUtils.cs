/*
 * Shuffles an array in place with Fisher–Yates swaps from Unity's random generator, repeated
 * randomPasses times.
 */
namespace UnityCustom.CustomUtils
{
	public static class ArrayUtils
	{
		public static void Shuffle<T>(T[] array, int randomPasses = 1)
		{
			int length = array.Length;
			for(int shuffleIter = 0; shuffleIter < randomPasses; ++shuffleIter)
			{
				int currentIdx = length;
				while(currentIdx > 1)
				{
					--currentIdx;
					// The int upper bound of Range is exclusive, so currentIdx + 1 lets an element
					// keep its place.
					int randomIdx = UnityEngine.Random.Range(0, currentIdx + 1);  
					T value = array[randomIdx];  
					array[randomIdx] = array[currentIdx];  
					array[currentIdx] = value;  
				}
			}
		}
	}
}
