/*
 * Generic result callback; the constraint admits only IResult types, for example
 * FacebookDelegate<ILoginResult>.
 */
using UnityEngine;


namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
