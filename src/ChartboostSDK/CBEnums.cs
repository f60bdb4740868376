/*
 * Option sets for the Chartboost library: status bar behavior, the kind of level reported, and
 * reasons a click fails.
 */
namespace ChartboostSDK
{
	public enum CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect
	}
	
	public enum CBLevelType
	{
		/// <summary>
		/// Numbering starts at 1, so default(CBLevelType), which is 0, matches no member.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5
	}

    public enum CBClickError
    {
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
    }
}
