/*
 * Share result that adds the PostId of the shared post to IResult.
 */
using UnityEngine;

namespace Facebook.Unity
{
	public interface IShareResult : IResult
	{
		string PostId { get; }
	}
}
