/*
 * Keeps the zero and one 3D vectors as shared, read-only static fields.
 */
using UnityEngine;

namespace UnityCustom.CustomUtils
{
	public static class Vector3Utils
	{
		public static readonly Vector3 VECTOR3_ZERO = Vector3.zero;
		public static readonly Vector3 VECTOR3_ONE = Vector3.one;
	}
}
