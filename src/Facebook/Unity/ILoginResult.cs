/*
 * Login result that adds the AccessToken obtained by the login to IResult.
 */
using UnityEngine;

namespace Facebook.Unity
{
	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}
}
