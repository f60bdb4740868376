/*
 * Group creation result that adds the new group's GroupId to IResult.
 */
using UnityEngine;

namespace Facebook.Unity
{
	public interface IGroupCreateResult : IResult
	{
		string GroupId { get; }
	}
}
