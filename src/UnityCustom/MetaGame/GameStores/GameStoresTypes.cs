namespace UnityCustom.MetaGame.GameStores
{
	/// <summary>
	/// The stores a game can be rated on; GameStoresSettings keeps one page link per store.
	/// </summary>
	public enum GameStoresTypes
	{
		GOOGLE_PLAY_STORE = 0
	}
}
