/*
 * Holds two public values of one type T; StringPair fixes T to string and carries the Serializable
 * attribute.
 */
namespace UnityCustom.ClassUtils
{
	public class TPair<T>
	{
		public T first;
		public T second;
		
		public TPair(T first, T second)
		{
			this.first = first;
			this.second = second;
		}
	}


	[System.Serializable]
	public class StringPair : TPair<string>
	{
		public StringPair(string first, string second) : base(first, second)
		{

		}
	}

}
