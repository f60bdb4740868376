namespace LanvaNix.GameManagement.GameModes.TeamSimulation
{
    /// <summary>
    /// Player type ids as CharacterData.PlayerType holds them (the values of
    /// CharacterData.DefaultPlayerTypes: D, A and G = 10).
    /// </summary>
    public enum PlayerType
    {
        Defender = 0,
        Attacker = 1,
        GoalKeeper = 10
    }
}
