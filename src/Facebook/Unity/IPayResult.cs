/*
 * Payment result that adds a numeric ErrorCode, held as a long, to IResult.
 */
using UnityEngine;

namespace Facebook.Unity
{
	public interface IPayResult : IResult
	{
		long ErrorCode { get; }
	}
}
