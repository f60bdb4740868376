/*
 * Marker attribute for int fields that hold localization string ids; it carries no data.
 */
using UnityEngine;

namespace UnityCustom.Localization
{
	public class StringIDAttribute : PropertyAttribute
	{
	}
}
