/*
 * An Image that behaves like the base Image for culling, clipping and masking and logs to the
 * console each time one of them runs; Cull also logs the resulting canvasRenderer.cull flag.
 */
namespace UnityCustom.UI.CustomUiGraphics
{
    using UnityEngine;
    using UnityEngine.UI;

    public class CustomMaskableImage : Image
    { 
        public override void Cull(Rect clipRect, bool validRect)
        {
            base.Cull(clipRect, validRect);

            Debug.Log("is culled : " + canvasRenderer.cull);
        }

        public override void RecalculateClipping()
        {
            base.RecalculateClipping();
            Debug.Log("Recalculate Clipping");
        }

        public override void RecalculateMasking()
        {
            base.RecalculateMasking();
            Debug.Log("Recalculate Masking");
        }
    }
}
