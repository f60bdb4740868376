/*
 * Graph call result that adds a ResultList of objects and a Texture2D to IResult.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public interface IGraphResult : IResult
	{
		IList<object> ResultList { get; }

		Texture2D Texture { get; }
	}
}
