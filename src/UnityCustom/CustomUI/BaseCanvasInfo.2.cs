/*
 * Serializable CanvasInfo with BaseCanvas as its canvas type, marked obsolete.
 */
using UnityEngine;

namespace UnityCustom.CustomUI
{
	[System.Serializable][System.Obsolete]
	public class BaseCanvasInfo : CanvasInfo<BaseCanvas>
	{
	}
}
