/*
 * Declares an empty ScriptableObject type in the localization namespace, with no fields.
 */
using System.Runtime.InteropServices.ComTypes;
using UnityEngine;

namespace UnityCustom.Localization
{
	public class LocalizationIDsDatabase : ScriptableObject
	{
	}
}
