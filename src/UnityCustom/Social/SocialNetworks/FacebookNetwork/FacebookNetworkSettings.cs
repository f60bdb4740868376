/*
 * Holds the Facebook configuration asset, created from Unity's Create Asset menu, that
 * FacebookNetworkManager reads. It carries the read and publish permission lists, feed and
 * app-request entries, the auto-activate flag and the default picture size. Every value is exposed
 * read-only, and GetFeedSettings finds a feed entry by its FeedId.
 */
namespace UnityCustom.Social.SocialNetworks.FacebookNetwork
{
	using UnityEngine;
	using UnityCustom.Social.SocialNetworks.FacebookNetwork.FacebookInteractionsSettings;
	using UnityCustom.Social.SocialNetworks.FacebookNetwork.NetworkTasks;
	using UnityCustom.Social.SocialNetworks.NetworkSettings;

	/// <summary>
	/// The Facebook's settings.
	/// </summary>
	[CreateAssetMenu(fileName = "FacebookSettings", menuName = "UnityCustom/Social/Social Networks/Facebook/Facebook Settings")]
	public class FacebookNetworkSettings : ISocialNetworkSettings
	{
		/// <summary>
		/// The Facebook's read rights.
		/// </summary>
		[SerializeField]
		[Header("Permissions")]
		private string[] m_readPermissions;
		/// <summary>
		/// The Facebook's publish rights.
		/// </summary>
		[SerializeField]
		private string[] m_publishPermissions;

		/// <summary>
		/// The feeds settings.
		/// </summary>
		[SerializeField]
		[Header("Feed settings")]
		private FacebookFeedSettings[] m_feedsSettings;

		/// <summary>
		/// The app requests settings.
		/// </summary>
		[SerializeField]
		[Header("App requests")]
		private FacebookRequestSettings[] m_requestsSettings;

		/// <summary>
		/// Automatically activate the app on Facebook.
		/// </summary>
		[SerializeField]
		[Header("Facebook")]
		private bool m_autoActivate = true;

		/// <summary>
		/// The default size for asking a picture.
		/// </summary>
		[SerializeField]
		[Header("Pictures")]
		private int m_pictureDefaultSize = 64;

		/// <summary>
		/// Constructor.
		/// </summary>
		public FacebookNetworkSettings()
		{
			;
		}

		/// <summary>
		/// Get the network type of these settings.
		/// </summary>
		/// <returns>The network type of these settings.</returns>
		public override SocialNetworkType GetNetworkType()
		{
			// FacebookNetworkManager casts the ISocialNetworkSettings it receives to this type,
			// and this value marks the asset as Facebook's.
			return SocialNetworkType.FACEBOOK;
		}

		#region properties.
		/// <summary>
		/// The Facebook's read rights.
		/// </summary>
		/// <value>The read permissions.</value>
		public string[] ReadPermissions
		{
			get
			{
				return this.m_readPermissions;
			}
		}

		/// <summary>
		/// The Facebook's publish rights.
		/// </summary>
		/// <value>The publish permissions.</value>
		public string[] PublishPermissions
		{
			get
			{
				return this.m_publishPermissions;
			}
		}

		/// <summary>
		/// The App requests settings.
		/// </summary>
		/// <value>The app request settings.</value>
		public FacebookRequestSettings[] RequestsSettings
		{
			get
			{
				// BuildAppRequestData indexes this array directly with the caller's request index.
				return this.m_requestsSettings;
			}
		}

		/// <summary>
		/// Get if the app should be automatically be activated at launch.
		/// </summary>
		/// <value><c>true</c> if auto activate; otherwise, <c>false</c>.</value>
		public bool AutoActivate
		{
			get
			{
				// Starts true. When true, the manager activates the app after initialization and
				// on every resume.
				return this.m_autoActivate;
			}
		}

		/// <summary>
		/// The default size for asking a picture.
		/// </summary>
		/// <value>The picture default size.</value>
		public int PictureDefaultSize
		{
			get
			{
				// Used whenever a friend picture is requested with a negative size.
				return this.m_pictureDefaultSize;
			}
		}
		#endregion

		/// <summary>
		/// Get the feed settings from its defined identifier.
		/// </summary>
		/// <param name="feedId">The feed settings identifier. </param>
		/// <returns>The settings or null if none found.</returns>
		public FacebookFeedSettings GetFeedSettings(int feedId)
		{
			// Scans from the last entry to the first, so when two entries share a FeedId the later
			// one in the array is returned. An empty array or no match returns null.
			for (int cpt = this.m_feedsSettings.Length - 1; cpt > -1; cpt--)
			{
				if (this.m_feedsSettings[cpt].FeedId == feedId)
				{
					return this.m_feedsSettings[cpt];
				}
			}

			return null;
		}
	}
}
