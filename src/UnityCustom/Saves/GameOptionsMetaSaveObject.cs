using UnityEngine;
using System.Collections.Generic;

namespace UnityCustom.Saves
{
    /// <summary>
    /// Game options meta save object.
    /// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject-game options", menuName = "UnityCustom/Saves/Meta Save Objects/Game options")]
	public class GameOptionsMetaSaveObject : IMetaSaveObject
    {
		#region Sound settings
		/// <summary>
		/// The music mute meta save object field.
		/// </summary>
		[SerializeField]
		[Header("Sounds settings")]
		private MetaSaveObjectsField m_musicMuteField;
		
		/// <summary>
		/// The sound fx mute meta save object field.
		/// </summary>
		[SerializeField] private MetaSaveObjectsField m_soundFxMuteField;
		#endregion

		#region Quality settings
		/// <summary>
		/// The quality settings identifier meta save object field.
		/// </summary>
		[Header("Quality settings")]
		[SerializeField] private MetaSaveObjectsField m_qualitySettingsIdField;
		#endregion

		#region  Video sharing
		/// <summary>
		/// The use video sharing meta save object field.
		/// </summary>
		[Header("Video sharing")]
		[SerializeField] private MetaSaveObjectsField m_useVideoSharingField;
		#endregion

		#region  Tutorial
		/// <summary>
		/// The has displayed tutorial field identifier.
		/// </summary>
		[SerializeField]
		[Header("Tutorial")]
		private MetaSaveObjectsField m_hasDisplayedTutorialField;
		#endregion

		#region Localization settings
		/// <summary>
		/// The localization language field in the save object.
		/// </summary>
		[Header("Localization settings")]
		[SerializeField] private MetaSaveObjectsField m_localizationLanguageField;
		#endregion

		/// <summary>
		/// The save object container.
		/// </summary>
		private LocalPlayerSaveObjectContainer<GameOptionsSaveObject> m_saveObjectContainer;

		/// <summary>
		/// Create a save object that holds data behind the game options (eg: should display some tutorial?,
		/// music is mute?, etc.)
		/// </summary>
		/// <param name="indexesData">Indexes data.</param>
		public override ISaveObject CreateSaveObject(List<object> indexesData)
		{
			return new GameOptionsSaveObject(this, indexesData);
		}

		/// <summary>
		/// Fetchs the save object instance from the container (or create it's not here yet 
		/// - in the container)
		/// </summary>
		/// <returns>The game options save object instance.</returns>
		public GameOptionsSaveObject FetchSaveObjectInstance()
		{
			// Create save object container
			if(m_saveObjectContainer == null)
			{
				// The container is built lazily because it is not serialized and is absent after
				// the asset loads.
				CreateSaveObjectContainer();
			}

			// Return associated save object instance
			return m_saveObjectContainer.FetchSaveObjectInstance();
		}

		/// <summary>
		/// Creates the save object container.
		/// </summary>
		private void CreateSaveObjectContainer()
		{
			m_saveObjectContainer = new LocalPlayerSaveObjectContainer<GameOptionsSaveObject>();
			// m_initMaxInstances is only a capacity hint for the container.
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}
		
		/// <summary>
		/// Gets the quality setting meta save object field.
		/// </summary>
		/// <value>The quality setting meta save object field.</value>
		public MetaSaveObjectsField QualitySettingsIdField { get { return m_qualitySettingsIdField; } }

		/// <summary>
		/// Gets the music mute meta save object field.
		/// </summary>
		/// <value>The music mute meta save object field.</value>
		public MetaSaveObjectsField MusicMuteField { get { return m_musicMuteField; } }

		/// <summary>
		/// Gets the sound fx mute meta save object field.
		/// </summary>
		/// <value>The sound fx mute meta save object field.</value>
		public MetaSaveObjectsField SoundFxMuteField { get { return m_soundFxMuteField; } }

		/// <summary>
		/// Gets the use video sharing meta save object field.
		/// </summary>
		/// <value>The use video sharing meta save object field.</value>
		public MetaSaveObjectsField UseVideoSharingField { get { return m_useVideoSharingField; } }

		/// <summary>
		/// Gets the displayed tutorial meta save object field.
		/// </summary>
		/// <value>The displayed tutorial meta save object field.</value>
		public MetaSaveObjectsField HasDisplayedTutorialField { get { return m_hasDisplayedTutorialField; } }

		/// <summary>
		/// Gets the localization language meta save object field.
		/// </summary>
		/// <value>The localization language meta save object field.</value>
		public MetaSaveObjectsField LocalizationLanguageField { get { return m_localizationLanguageField; } }
	}
}
