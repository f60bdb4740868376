/*
 * Platforms the Facebook library distinguishes; Unknown comes first, so it is the default value,
 * 0.
 */
using UnityEngine;

namespace Facebook.Unity
{
	internal enum FacebookUnityPlatform
	{
		Unknown,
		Android,
		IOS,
		WebGL,
		WebPlayer
	}
}
