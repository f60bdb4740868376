/*
 * Result carrying a CallbackId; being internal, it is visible only inside its own assembly.
 */
using UnityEngine;

namespace Facebook.Unity
{
	internal interface IInternalResult : IResult
	{
		string CallbackId { get; }
	}
}
