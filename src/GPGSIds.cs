/// <summary>
/// Holds the string ids for the online leaderboards and achievements: one players leaderboard per
/// club, one league-wide players leaderboard, and several achievements, declared in no particular
/// grouping. Because each member is const, its value is copied into every call site at compile
/// time, so changing one means rebuilding the code that uses it.
/// </summary>
public static class GPGSIds {
    public const string leaderboard_players__angers = "GPGS_LEADERBOARD_PLAYERS_ANGERS_ID";
    public const string leaderboard_players__strasbourg = "GPGS_LEADERBOARD_PLAYERS_STRASBOURG_ID";
    /// <summary>
    /// Achievement names mix Roman (i, ii) and Arabic (2) suffixes, so refer to each exactly as
    /// written.
    /// </summary>
    public const string achievement_consolation_price_i = "GPGS_ACHIEVEMENT_CONSOLATION_PRICE_I_ID";
    public const string leaderboard_players__rouen = "GPGS_LEADERBOARD_PLAYERS_ROUEN_ID";
    public const string leaderboard_players__gap = "GPGS_LEADERBOARD_PLAYERS_GAP_ID";
    public const string leaderboard_players__epinal = "GPGS_LEADERBOARD_PLAYERS_EPINAL_ID";
    public const string achievement_pro_player_2 = "GPGS_ACHIEVEMENT_PRO_PLAYER_2_ID";
    public const string leaderboard_players__lyon = "GPGS_LEADERBOARD_PLAYERS_LYON_ID";
    public const string achievement_pro_league_ii = "GPGS_ACHIEVEMENT_PRO_LEAGUE_II_ID";
    public const string leaderboard_players__chamonixmorzine = "GPGS_LEADERBOARD_PLAYERS_CHAMONIXMORZINE_ID";
    public const string achievement_consolation_price_2 = "GPGS_ACHIEVEMENT_CONSOLATION_PRICE_2_ID";
    public const string achievement_golden_goalkeeper_test = "GPGS_ACHIEVEMENT_GOLDEN_GOALKEEPER_TEST_ID";
    public const string achievement_pro_player_i = "GPGS_ACHIEVEMENT_PRO_PLAYER_I_ID";
    public const string leaderboard_players__grenoble = "GPGS_LEADERBOARD_PLAYERS_GRENOBLE_ID";
    public const string leaderboard_players__nice = "GPGS_LEADERBOARD_PLAYERS_NICE_ID";
    public const string leaderboard_players__dijon = "GPGS_LEADERBOARD_PLAYERS_DIJON_ID";
    public const string achievement_pro_league_i = "GPGS_ACHIEVEMENT_PRO_LEAGUE_I_ID";
    public const string leaderboard_players__bordeaux = "GPGS_LEADERBOARD_PLAYERS_BORDEAUX_ID";
    public const string leaderboard_players__amiens = "GPGS_LEADERBOARD_PLAYERS_AMIENS_ID";
    /// <summary>
    /// The one league-wide players leaderboard, as opposed to the per-club leaderboards above.
    /// </summary>
    public const string leaderboard_league_players = "GPGS_LEADERBOARD_LEAGUE_PLAYERS_ID";
}
