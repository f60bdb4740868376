/*
 * Parameterless void callback, so any state it needs must come from the caller's own fields or
 * closures.
 */
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
}
