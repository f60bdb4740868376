namespace LanvaNix
{
	/// <summary>
	/// Labels of the narrator's championship lines. Their values are the championship event ids
	/// that GlobalManager.TryDisplayChampionshipEventPopup passes to the event popup (see
	/// ChampionshipEventPopup.ChampionshipEvents), so each line has its popup settings.
	/// </summary>
	public static class NarratorHelper
	{
		public enum NarratorReplicLabels
		{
			CHAMPIONSHIP_START = 0,
			CHAMPIONSHIP_PLAYOFF_QUALIFIED = 10,
			// Two playoff levels still to win after the first one: the team is in the last eight.
			CHAMPIONSHIP_PLAYOFF_QUALIFIED_TOP16 = 40,
			CHAMPIONSHIP_PLAYOFF_QUALIFIED_SEMIFINALS = 50,
			CHAMPIONSHIP_PLAYOFF_QUALIFIED_FINALS = 60,
			CHAMPIONSHIP_OVER_WIN = 70,
			CHAMPIONSHIP_OVER_LOSE = 100
		}
	}
}
