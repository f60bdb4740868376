/*
 * Holds one mutable value of type T inside a reference object.
 */
namespace UnityCustom.ClassUtils
{
	public class Result<T>
	{
		public T val;
	}
}
