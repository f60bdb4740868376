/*
 * App request result adding the RequestID and the recipients listed in To.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }

		IEnumerable<string> To { get; }
	}
}
