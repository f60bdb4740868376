// Stand-in for GooglePlayGames.BasicApi.PlayGamesClientConfiguration and its Builder (the options
// the Play Games client starts with): the saved-games switch src/ sets changes nothing here.
namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() { return this; }

			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}
