/*
 * Game Center configuration asset created from Unity's Create Asset menu. Its one serialized
 * setting, AutoConnectAtStart, defaults to true and decides whether GameCenterNetworkManager.Init
 * starts a login.
 */
namespace UnityCustom.Social.SocialNetworks.GameCenterNetwork
{
	using UnityEngine;
	using UnityCustom.Social.SocialNetworks.NetworkSettings;

	/// <summary>
	/// The Game center startup settings.
	/// </summary>
	[CreateAssetMenu(fileName = "GamecenterNetworkSettings", menuName = "UnityCustom/Social/Social Networks/Game Center/GameCenter Network Settings")]
	public class GameCenterNetworkSettings : ISocialNetworkSettings
	{
		#region Startup settings.
		/// <summary>
		/// Automatically connect at launch?
		/// </summary>
		[SerializeField]
		[Header("Game center")]
		private bool m_autoConnectAtStart = true;
		#endregion

		#region Constructor.
		/// <summary>
		/// Constructor.
		/// </summary>
		public GameCenterNetworkSettings()
		{
			;
		}
		#endregion

		#region properties.
		/// <summary>
		/// Does the player connect at launch?
		/// </summary>
		/// <value><c>true</c> if auto connect at start; otherwise, <c>false</c>.</value>
		public bool AutoConnectAtStart
		{
			get
			{
				return this.m_autoConnectAtStart;
			}
		}
		#endregion

		/// <summary>
		/// Get the network type of these settings.
		/// </summary>
		/// <returns>The network type of these settings.</returns>
		public override SocialNetworkType GetNetworkType()
		{
			// Marks these settings as Game Center's.
			return SocialNetworkType.GAME_CENTER;
		}
	}
}
