// Stand-in for GooglePlayGames.BasicApi.PlayGamesClientConfiguration and its Builder (the options
// the Play Games client starts with): only the saved-games switch that src/ sets.
namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		private readonly bool m_enableSavedGames;

		private PlayGamesClientConfiguration(Builder builder)
		{
			m_enableSavedGames = builder.HasEnableSaveGames();
		}

		public bool EnableSavedGames { get { return m_enableSavedGames; } }

		public class Builder
		{
			private bool m_enableSaveGames;

			public Builder EnableSavedGames()
			{
				m_enableSaveGames = true;
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration(this);
			}

			internal bool HasEnableSaveGames() { return m_enableSaveGames; }
		}
	}
}
