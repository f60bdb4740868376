/*
 * Callback receiving one flag, isUnityShown, that says whether Unity is currently shown.
 */
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void HideUnityDelegate(bool isUnityShown);
}
