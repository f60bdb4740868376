/*
 * The data of one feed post as it is sent: built from a FacebookFeedSettings entry, with the
 * texts already localized, then edited by the caller (tokens replaced) before the share.
 */
namespace UnityCustom.Social.SocialNetworks.FacebookNetwork.FacebookInteractionsSettings
{
	using UnityCustom.Localization;

	/// <summary>
	/// One Facebook feed post.
	/// </summary>
	public class FacebookFeedData
	{
		private string m_toId = string.Empty;
		private string m_link = string.Empty;
		private string m_linkTitle = string.Empty;
		private string m_linkCaption = string.Empty;
		private string m_linkDesc = string.Empty;
		private string m_imageUrl = string.Empty;
		private string m_mediaSource = string.Empty;

		/// <summary>
		/// Copies the settings, resolving the text ids in the current language (a negative id
		/// gives an empty text).
		/// </summary>
		public void Init(FacebookFeedSettings feedSettings)
		{
			LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;

			m_linkTitle = localizationManager.TryGetString(feedSettings.LinkTitleId);
			m_linkCaption = localizationManager.TryGetString(feedSettings.LinkCaptionId);
			m_linkDesc = localizationManager.TryGetString(feedSettings.LinkDescId);
			m_link = feedSettings.Link;
			m_imageUrl = feedSettings.ImageUrl;
			m_mediaSource = feedSettings.MediaSource;
			m_toId = feedSettings.ToId;
		}

		public string ToId { get { return m_toId; } set { m_toId = value; } }
		public string Link { get { return m_link; } set { m_link = value; } }
		public string LinkTitle { get { return m_linkTitle; } set { m_linkTitle = value; } }
		public string LinkCaption { get { return m_linkCaption; } set { m_linkCaption = value; } }
		public string LinkDesc { get { return m_linkDesc; } set { m_linkDesc = value; } }
		public string ImageUrl { get { return m_imageUrl; } set { m_imageUrl = value; } }
		public string MediaSource { get { return m_mediaSource; } set { m_mediaSource = value; } }
	}
}
