namespace LanvaNix
{
	/// <summary>
	/// Constants shared by the match code: a match holds two teams, indexed by team match id.
	/// </summary>
	public static class LanvaNixConstants
	{
		public const int TEAMS_CNT = 2;

		public const int TEAM_A_INDEX = 0;
		public const int TEAM_B_INDEX = 1;
	}
}
