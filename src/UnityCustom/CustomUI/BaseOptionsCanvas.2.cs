/*
 * Options screen whose toggle and selector callbacks write music, sound, quality and video sharing
 * choices to the save manager and play a click sound. Toggles pass a state index, which is
 * compared with the configured on and off indices; the quality selector passes an index into
 * m_qualityIds.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;
using UnityCustom.Social.VideoSharing;

namespace UnityCustom.CustomUI
{
	public class BaseOptionsCanvas : BaseCanvas
	{
		[Header("General")]
		[SerializeField] protected int	m_onToggleStateIdx	= 0;
		[SerializeField] protected int	m_offToggleStateIdx	= 1;

		[Header("Quality")]
		[SerializeField] protected int[]	m_qualityIds			= null;
		[SerializeField] private   bool		m_applyExpensiveChanges = false;
		/// <summary>
		/// Hidden on every display.
		/// </summary>
		[SerializeField] private   Button	m_qualityDebugButton	= null;

		protected override void OnDisplay(int displayType)
		{
			base.OnDisplay(displayType);

			if(m_qualityDebugButton != null)
			{
				m_qualityDebugButton.gameObject.SetActive(false);
			}
		}

		public virtual void OnMusicMuteStateChanged(int newMuteStateIdx)
		{
			IGameSavesManager saveManager = Singleton<IGameSavesManager>.Instance;

			bool isMuted = (newMuteStateIdx == m_offToggleStateIdx);
			saveManager.MuteMusic(isMuted);

			UISoundPlayer.PlayClickSoundOk();
		}

		public virtual void OnSoundFxMuteStateChanged(int newMuteStateIdx)
		{
			IGameSavesManager saveManager = Singleton<IGameSavesManager>.Instance;

			bool isMuted = (newMuteStateIdx == m_offToggleStateIdx);
			saveManager.MuteSoundFx(isMuted);

			UISoundPlayer.PlayClickSoundOk();
		}

		public void OnQualityChanged(int newQualityIdx)
		{
			IGameSavesManager saveManager = Singleton<IGameSavesManager>.Instance;
			// The selector index must be within m_qualityIds.
			saveManager.TryChangeQuality(m_qualityIds[newQualityIdx], m_applyExpensiveChanges);

			UISoundPlayer.PlayClickSoundOk();
		}

		/// <summary>
		/// Reverse lookup from quality id to selector index; scans from the end, so a repeated id
		/// gives its last position, and returns -1 when absent.
		/// </summary>
		protected int GetQualityIdx(int qualityId)
		{
			for(int i = m_qualityIds.Length - 1; i > -1; i--)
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
			// Without a video sharing manager the choice is dropped and no sound plays.
			if(videoSharingManager != null)
			{
				IGameSavesManager saveManager = Singleton<IGameSavesManager>.Instance;

				bool videoSharingUsed = (newVideoSharingUseStateIdx == m_onToggleStateIdx);
				// Turning sharing on where recording is unsupported plays the error sound and
				// leaves the save untouched; turning it off is always accepted.
				if(videoSharingUsed && !videoSharingManager.IsRecordingSupported())
				{
					UISoundPlayer.PlayClickSoundError();

					return;
				}

				saveManager.UseVideoSharing(videoSharingUsed);

				UISoundPlayer.PlayClickSoundOk();
			}
		}

		public virtual void OnLanguageStateChanged(int newLanguageIdx)
		{
			// override me
		}
	}
}
