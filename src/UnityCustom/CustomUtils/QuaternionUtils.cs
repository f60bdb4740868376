/*
 * Exposes Quaternion.identity as a shared static readonly field.
 */
using UnityEngine;

namespace UnityCustom.CustomUtils
{
	public static class QuaternionUtils
	{
		public static readonly Quaternion QUATERNION_IDENTITY = Quaternion.identity;
	}
}
