/*
 * Rating prompt whose three buttons each play the click sound and hide the popup. Rating and
 * refusing are reported to the ratings manager before hiding, while rate later reports nothing.
 */
using UnityCustom.MetaGame.GameRatings;
using UnityCustom.Sounds.UISounds;

namespace UnityCustom.CustomUI.GenericCanvas.GameRatings
{
public class RatingPopup : BaseCanvas
{
    public void OnRateClicked()
    {
        UISoundPlayer.PlayClickSoundOk();
        Singleton<IRatingsManager>.Instance.OnGameRated();
        Hide();
    }

    public void OnRateLaterClicked()
    {
        UISoundPlayer.PlayClickSoundOk();
        Hide();
    }

    public void OnNeverRateClicked()
    {
        UISoundPlayer.PlayClickSoundOk();
        Singleton<IRatingsManager>.Instance.OnRatingsRefused();
        Hide();
    }

    public override bool CanHideOnBack() { return true; }
    public override bool MustAddToNavigationList() { return true; }
    public override bool IsPopup() { return true; }
    public override bool HideOnNewPanelDisplayed() { return false; }
    }
}
