/*
 * Rating prompt with three choices, each of which plays the OK click and hides the popup. Rating
 * now and refusing for good are reported to the ratings manager; "later" reports nothing. Closing
 * with the back button also reports nothing.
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

		public override bool CanHideOnBack()
		{
			return true;
		}

		public override bool MustAddToNavigationList()
		{
			return true;
		}

		public override bool IsPopup()
		{
			return true;
		}

		public override bool HideOnNewPanelDisplayed()
		{
			return false;
		}
	}
}
