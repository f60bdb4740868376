/*
 * Fade canvas whose behaviour all comes from BaseCanvas.
 */
using UnityCustom.CustomUI;
namespace LanvaNix.UI.InGame.InGameCanvas
{
    public class GameFadeCanvas : BaseCanvas
    
    {
    }
}
