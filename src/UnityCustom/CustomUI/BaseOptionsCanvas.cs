/*
 * Callbacks for the options screen. Each turns a toggle or dropdown index into a setting, stores
 * it through the saves manager, and plays a click sound. m_offToggleStateIdx means muted and
 * m_onToggleStateIdx means video sharing is on; any other index counts as the opposite. Quality
 * dropdown indices map to quality ids through m_qualityIds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;
using UnityCustom.Social.VideoSharing;
using UnityCustom.Handlers.Quality;

namespace UnityCustom.CustomUI
{
	public class BaseOptionsCanvas : BaseCanvas
	{
		[SerializeField][Header("General")] protected int m_onToggleStateIdx = 0;
		[SerializeField] protected int m_offToggleStateIdx = 1;

		[SerializeField][Header("Quality")] protected int[] m_qualityIds = null;
		[SerializeField] private bool m_applyExpensiveChanges = false;
		[SerializeField] private Button m_qualityDebugButton = null;

		protected override void OnDisplay(int displayType)
		{
			base.OnDisplay(displayType);

			if(m_qualityDebugButton != null)
			{
				// The debug quality button is hidden every time the screen opens.
				m_qualityDebugButton.gameObject.SetActive(false);
			}
		}

		public virtual void OnMusicMuteStateChanged(int newMuteStateIdx)
		{
			IGameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance;
			// With on = 0 and off = 1, index 1 mutes and every other index unmutes.
			bool muteMusic = (newMuteStateIdx == m_offToggleStateIdx);

			gameSavesManager.MuteMusic(muteMusic);
			
			UISoundPlayer.PlayClickSoundOk();
		}

		public virtual void OnSoundFxMuteStateChanged(int newMuteStateIdx)
		{
			IGameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance;
			bool muteSoundFx = (newMuteStateIdx == m_offToggleStateIdx);

			gameSavesManager.MuteSoundFx(muteSoundFx);

			UISoundPlayer.PlayClickSoundOk();
		}

		public void OnQualityChanged(int newQualityIdx)
		{
			IGameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance;

			// The index is used straight as a position in m_qualityIds. m_applyExpensiveChanges is
			// passed through unchanged.
			gameSavesManager.TryChangeQuality(m_qualityIds[newQualityIdx], m_applyExpensiveChanges);

			UISoundPlayer.PlayClickSoundOk();
		}

		/// <summary>
		/// Reverse of the dropdown mapping: finds the index for a saved quality id, or -1 when it
		/// is not listed.
		/// </summary>
		protected int GetQualityIdx(int qualityId)
		{
			for(int i = m_qualityIds.Length - 1; i >= 0; i--)
			{
				if(m_qualityIds[i] == qualityId)
				{
					return i;
				}
			}

			return -1;
		}

		public void OnQualityDebugButtonClicked()
		{
		}

		public virtual void OnVideoSharingStateChanged(int newVideoSharingUseStateIdx)
		{
			InGameVideoSharingManager videoSharingManager = Singleton<InGameVideoSharingManager>.Instance;

			// Without a video sharing manager the toggle does nothing and plays no sound.
			if(videoSharingManager != null)
			{
				IGameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance;
				bool enableVideoSharing = (newVideoSharingUseStateIdx == m_onToggleStateIdx);

				if(enableVideoSharing)
				{
					// Some platforms doestn't support video recording
					if(!videoSharingManager.IsRecordingSupported())
					{
						UISoundPlayer.PlayClickSoundError();
						return;
					}
				}

				// Disabling is always stored. Enabling is stored only when recording is supported.
				gameSavesManager.UseVideoSharing(enableVideoSharing);

				UISoundPlayer.PlayClickSoundOk();
			}
		}

		public virtual void OnLanguageStateChanged(int newLanguageIdx)
		{
		}
	}
}
