namespace LanvaNix.GameManagement
{
	/// <summary>
	/// Result of a match for one team. The values are the match results that the reward settings
	/// read: -1 defeat, 0 draw, 1 victory.
	/// </summary>
	public enum GameResultType
	{
		DEFEAT = -1,
		DRAW = 0,
		VICTORY = 1
	}
}
