/*
 * Debug canvas for quality settings with no members of its own, so all of its behavior comes from
 * BaseCanvas.
 */
using UnityCustom.CustomUI;
using UnityEngine;
using UnityEngine.UI;

namespace UnityCustom.Quality.DebugQuality
{
    public class DebugQualityPanel : BaseCanvas {
	}
}
