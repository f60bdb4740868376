/*
 * A ScriptableObject asset describing one kind of feed post: its id (looked up by
 * FacebookNetworkSettings.GetFeedSettings), the link title, caption and description as
 * localization string ids, and the plain link, picture URL, media source and target id.
 */
namespace UnityCustom.Social.SocialNetworks.FacebookNetwork.FacebookInteractionsSettings
{
	using UnityCustom.Localization;
	using UnityEngine;

	/// <summary>
	/// The settings of one Facebook feed post.
	/// </summary>
	[CreateAssetMenu(fileName = "FacebookFeedSettings", menuName = "UnityCustom/Social/Social Networks/Facebook/Feeds/Facebook Feed Settings")]
	public class FacebookFeedSettings : ScriptableObject
	{
		[Header("General")]
		[SerializeField]
		private int m_feedId = 0;

		[Header("Texts")]
		[StringID]
		[SerializeField]
		private int m_linkTitleId = -1;

		[StringID]
		[SerializeField]
		private int m_linkCaptionId = -1;

		[StringID]
		[SerializeField]
		private int m_linkDescId = -1;

		[Header("Links")]
		[SerializeField]
		private string m_link = string.Empty;

		[SerializeField]
		private string m_imageUrl = string.Empty;

		[SerializeField]
		private string m_mediaSource = string.Empty;

		[SerializeField]
		private string m_toId = string.Empty;

		public int FeedId { get { return m_feedId; } }
		public int LinkTitleId { get { return m_linkTitleId; } }
		public int LinkCaptionId { get { return m_linkCaptionId; } }
		public int LinkDescId { get { return m_linkDescId; } }
		public string Link { get { return m_link; } }
		public string ImageUrl { get { return m_imageUrl; } }
		public string MediaSource { get { return m_mediaSource; } }
		public string ToId { get { return m_toId; } }
	}
}
