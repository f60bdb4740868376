/*
 * Keeps the zero and one 2D vectors as shared, read-only static fields.
 */
using UnityEngine;

namespace UnityCustom.CustomUtils
{
	public static class Vector2Utils
	{
		public static readonly Vector2 VECTOR2_ZERO = Vector2.zero;
		public static readonly Vector2 VECTOR2_ONE = Vector2.one;
	}
}
