/*
 * HttpMethod lists GET, POST and DELETE, and OGActionType lists SEND, ASKFOR and TURN, each
 * numbered from 0.
 */
using UnityEngine;

namespace Facebook.Unity
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public enum OGActionType
	{
		SEND,
		ASKFOR,
		TURN
	}
}
