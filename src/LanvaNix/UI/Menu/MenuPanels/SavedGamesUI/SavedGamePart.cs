/*
 * One row in a saved games list. Init fills the team, user name, last update date and championship
 * progress from a saved game object. The row keeps only the saved game id, and its click and
 * delete handlers pass that id to callbacks set through OnGamePartClicked and OnDeleteClicked.
 * OnSavedGameSelected lets the owner set the row's background colour and toggle.
 */
using System;
using UnityCustom.Localization;
using UnityCustom.Saves;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement;
using LanvaNix.Saves;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.UI.Common.TeamUi;
using UnityEngine.UI;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels.SavedGamesUI
{
    public class SavedGamePart : MonoBehaviour
    {
    #region Fields
        [Header("UI")]
        [SerializeField] private Image m_background = null;
        [SerializeField] private Toggle m_selectedToggle = null;

        [Header("Team UI")]
        [SerializeField] private TeamUiPart m_teamPart = null;

        [Header("Saved game ui")]
        [SerializeField] private Text m_savedGameDateText = null;
        [SerializeField] private Text m_usernameText = null;
        [SerializeField] private Text m_seasonNumberText = null;
        [SerializeField] private Text m_matchNumberText = null;

        /// <summary>
        /// Id handed to both callbacks.
        /// </summary>
        [NonSerialized] private string m_savedGameId;
        /// <summary>
        /// Callbacks stay null until assigned through the properties; the click handlers skip null
        /// ones.
        /// </summary>
        [NonSerialized] private Action<string> m_onGamePartClicked;
        [NonSerialized] private Action<string> m_onDeleteClicked;
    #endregion
    #region Methods
        public void Init(SavedGameSaveObject currentSavedGame, TeamsDatabaseManager teamsDatabaseManager, ResourcesManager resourcesManager, GameSavesManager gameSavesManager) 
        {
            m_savedGameId = currentSavedGame.SavedGameId;

            m_teamPart.Init(teamsDatabaseManager.GetTeamConfig(currentSavedGame.SelectedTeamId), 0, resourcesManager);
            m_usernameText.text = currentSavedGame.UserName;

            // Formats the date with the short date pattern of the saved language's culture; if
            // that lookup or formatting throws, the default ToString of the current culture is
            // used, which also prints the midnight time left by .Date.
            try
            {
                m_savedGameDateText.text = currentSavedGame.LastUpdateDate.Date.ToString(LocalizationUtils.GetCultureInfoFromLanguage(Singleton<IGameSavesManager>.Instance.GetLanguage()).DateTimeFormat.ShortDatePattern);
            }
            catch (Exception)
            {
                m_savedGameDateText.text = currentSavedGame.LastUpdateDate.Date.ToString();
            }
            // For an empty series the row shows season 1 and 0 matches; otherwise the season
            // number comes from the series id through the championship mode settings.
            MatchSeriesSaveObject championshipSeries = gameSavesManager.GetChampionshipSeries(m_savedGameId, currentSavedGame.ChampionshipSeasonId);
            LanvaNix.GameManagement.GameModes.GameModesSettings.ChampionshipModeSettings championshipModeSettings = Singleton<GlobalManager>.Instance.GameModesManager.GetChampionshipModeSettings();
            if (!championshipSeries.IsEmpty())
            {
                m_seasonNumberText.text = championshipModeSettings.GetChampionshipSeason(championshipSeries.SeriesId).ToString();
                m_matchNumberText.text = championshipSeries.PlayerFinishedMatchesCnt.ToString();
            }
            else
            {
                m_seasonNumberText.text = 1.ToString();
                m_matchNumberText.text = 0.ToString();
            }
        }

        /// <summary>
        /// Setting Toggle.isOn raises the toggle's onValueChanged when the value changes.
        /// </summary>
        public void OnSavedGameSelected(bool isSelected, Color backgroundColor) 
        {
            m_background.color = backgroundColor;
            m_selectedToggle.isOn = isSelected;
        }
    #endregion

    #region UI
        /// <summary>
        /// Click handlers forward only the stored id, so the owner looks the save up itself.
        /// </summary>
        public void OnGameClicked() 
        {
            if (m_onGamePartClicked != null)
            {
                m_onGamePartClicked.Invoke(m_savedGameId);
            }
        }

        public void OnDeleteGameClicked()
        {
            if (m_onDeleteClicked != null)
            {
                m_onDeleteClicked.Invoke(m_savedGameId);
            }
        }
    #endregion
    #region Properties
        public Action<string> OnGamePartClicked
        {
            get
            {
                return m_onGamePartClicked;
            }
            set
            {
                m_onGamePartClicked = value;
            }
        }

        public string SavedGameId
        {
            get
            {
                return m_savedGameId;
            }
        }

        public Action<string> OnDeleteClicked
        {
            get
            {
                return m_onDeleteClicked;
            }
            set
            {
                m_onDeleteClicked = value;
            }
        }
    #endregion
    }
}
