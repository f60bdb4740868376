namespace UnityCustom.Social.SocialNetworks.NetworkSettings
{
    /// <summary>
    /// The social networks a settings asset can configure; SocialNetworksManager builds one
    /// network manager per type.
    /// </summary>
    public enum SocialNetworkType
    {
        FACEBOOK,
        GOOGLE_PLAY_GAMES,
        GAME_CENTER
    }
}
