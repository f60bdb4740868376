/*
 * Holds the player's game options: music and effects mute flags, a quality settings id, a video
 * sharing flag, whether the tutorial was shown, and the localization language. FetchData asks the
 * saver for the object's data, and OnFetched copies each field out, using the meta object's
 * defaults. SaveData writes them all back. The TryChange setters mark the object dirty and save at
 * once through the main saver, but only when the value really changes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityCustom.CustomUtils;

namespace UnityCustom.Saves
{
	public class GameOptionsSaveObject : ISaveObject
	{
		private bool m_isMusicMute;
		private bool m_isSoundFxMute;
        private int m_qualitySettingsId;
        private bool m_useVideoSharing;
        private bool m_hasDisplayedTutorial;
		private SystemLanguage m_localizationLanguage;
		
		public GameOptionsSaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData)
			: base(metaSaveObject, indexesData)
		{
		}
		
		public override void FetchData(ISaver saver, OnDataFetchedDelegate onDataFetchedDelegate = null, object additionalData = null)
		{
			base.FetchData(saver, onDataFetchedDelegate, additionalData);
			saver.Fetch(this, additionalData, OnFetched);
		}
		
		private void OnFetched(ISaver saver, bool success, object additionalData = null)
		{
			if (success)
			{
				// MetaSaveObject must be a GameOptionsMetaSaveObject, or the as-cast gives null
				// and the next field access throws. Each DefaultValue is unboxed to its field's
				// type, so it must hold exactly that type.
				GameOptionsMetaSaveObject metaSaveObject = MetaSaveObject as GameOptionsMetaSaveObject;
				m_isMusicMute = saver.GetBool(this, metaSaveObject.MusicMuteField.FieldKey, (bool)metaSaveObject.MusicMuteField.DefaultValue);
				m_isSoundFxMute = saver.GetBool(this, metaSaveObject.SoundFxMuteField.FieldKey, (bool)metaSaveObject.SoundFxMuteField.DefaultValue);
				m_qualitySettingsId = saver.GetInt(this, metaSaveObject.QualitySettingsIdField.FieldKey, (int)metaSaveObject.QualitySettingsIdField.DefaultValue);
                m_useVideoSharing = saver.GetBool(this, metaSaveObject.UseVideoSharingField.FieldKey, (bool)metaSaveObject.UseVideoSharingField.DefaultValue);
                m_hasDisplayedTutorial = saver.GetBool(this, metaSaveObject.HasDisplayedTutorialField.FieldKey, (bool)metaSaveObject.HasDisplayedTutorialField.DefaultValue);
                
                // Language
                string language = saver.GetString(this, metaSaveObject.LocalizationLanguageField.FieldKey, (string)metaSaveObject.LocalizationLanguageField.DefaultValue);
                if (string.IsNullOrEmpty(language))
                {
                    // No language was detected, so we initialize the value by the one detected by the application
                    m_localizationLanguage = Application.systemLanguage;
                    // Marking dirty makes the next save store the device language in place of the
                    // empty value.
                    m_isDirty = true;
                }
                else
                {
                    // The string is the enum name that SaveData writes through ToString. A name
                    // that does not parse falls back the same way as an empty one.
                    if (!EnumUtils.TryParseEnum<SystemLanguage>(language, out m_localizationLanguage))
                    {
                        m_localizationLanguage = Application.systemLanguage;
                        m_isDirty = true;
                    }
                }
			}
			
			// Runs whether or not the fetch succeeded; on failure the fields keep the values they
			// already held.
			OnDataFetched(saver, success, additionalData);
		}
		
		protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
		{
			base.SaveData(saver, onDataUpdatedDelegate, true);
			// OnPreSave is called after the base step and before any field is written.
			saver.OnPreSave(this);
			
			GameOptionsMetaSaveObject metaSaveObject = MetaSaveObject as GameOptionsMetaSaveObject;
			saver.SetBool(this, m_isMusicMute, metaSaveObject.MusicMuteField.FieldKey);
			saver.SetBool(this, m_isSoundFxMute, metaSaveObject.SoundFxMuteField.FieldKey);
			saver.SetInt(this, m_qualitySettingsId, metaSaveObject.QualitySettingsIdField.FieldKey);
            saver.SetBool(this, m_useVideoSharing, metaSaveObject.UseVideoSharingField.FieldKey);
            saver.SetBool(this, m_hasDisplayedTutorial, metaSaveObject.HasDisplayedTutorialField.FieldKey);
            // The language is stored as its enum name, which OnFetched parses back.
            saver.SetString(this, m_localizationLanguage.ToString(), metaSaveObject.LocalizationLanguageField.FieldKey);
			
			// Only this final Save uses changeUpdateTime; the base call above always receives
			// true.
			saver.Save(this, changeUpdateTime);
		}

		public bool IsMusicMute { get { return m_isMusicMute; } }
		public bool IsSoundFxMute { get { return m_isSoundFxMute; } }

		/// <summary>
		/// Like the other TryChange methods, this saves through SaveDataToMainSaver only when the
		/// value differs, and returns whether it did.
		/// </summary>
		public bool TryChangeMusicMuteState(bool isMute)
		{
			if (m_isMusicMute != isMute)
			{
				m_isMusicMute = isMute;
				m_isDirty = true;
				SaveDataToMainSaver();
				return true;
			}
			return false;
		}

		public bool TryChangeSoundFxMuteState(bool isMute)
		{
			if (m_isSoundFxMute != isMute)
			{
				m_isSoundFxMute = isMute;
				m_isDirty = true;
				SaveDataToMainSaver();
				return true;
			}
			return false;
		}

		public int QualitySettingsId { get { return m_qualitySettingsId; } }

		public bool TryChangeQuality(int newQualityId)
		{
			if (m_qualitySettingsId != newQualityId)
			{
				m_qualitySettingsId = newQualityId;
				m_isDirty = true;
                SaveDataToMainSaver();
				return true;
			}
			return false;
		}

        public bool UseVideoSharing { get { return m_useVideoSharing; } }

        public bool TryChangeVideoSharingUse(bool useVideo)
        {
            if (m_useVideoSharing != useVideo)
            {
                m_useVideoSharing = useVideo;
                m_isDirty = true;
                SaveDataToMainSaver();
                return true;
            }
            return false;
        }

        public bool HasDisplayedTutorial { get { return m_hasDisplayedTutorial; } }

        public SystemLanguage LocalizationLanguage { get { return m_localizationLanguage; } }

        public void OnTutorialDisplayed()
        {
            // Unlike the TryChange methods, this and UpdateLanguage mark the object dirty and
            // attempt a save even when the value is already set.
            m_hasDisplayedTutorial = true;
            m_isDirty = true;
            TrySaveDataToMainSaver();
        }

        public void UpdateLanguage(SystemLanguage newLanguage)
        {
            m_localizationLanguage = newLanguage;
            m_isDirty = true;
            TrySaveDataToMainSaver();
        }
	}
}
