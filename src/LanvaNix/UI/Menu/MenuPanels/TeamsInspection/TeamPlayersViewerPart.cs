/*
 * Shows one team's roster as a horizontal scrolling row of character cards, and pools the cards
 * instead of destroying them. CreatePlayerParts must run first, because it builds the displayed
 * and hidden lists and pre-makes the cards. Each DisplayTeamPlayers call loads the team's teammate
 * data and fills cards in order, one per visible teammate. It takes any extra cards from the
 * hidden pool or creates new ones, and moves leftover cards to a hidden parent. DisplayPart and
 * HidePart move a card between the two lists and put it under the matching parent.
 */
using LanvaNix.DatabaseManagement;
using LanvaNix.GameConfiguration;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Settings;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;
using LanvaNix.UI.Common.CharacterDataUI;
using UnityCustom.CustomUI;
using Callback = System.Action;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels.TeamsInspection
{
    public class TeamPlayersViewerPart : MonoBehaviour
    {
        [Header("Players UI")]
        [SerializeField] ScrollRect m_playersScrollRect = null;
        [SerializeField] GameObject m_playerPartPrefab = null;
        /// <summary>
        /// Cards not in use are parented here, so they stay out of the scroll content.
        /// </summary>
        [SerializeField] Transform m_hiddenPlayersPartsParent = null;

        /// <summary>
        /// Cards currently under the scroll content, in display order. After DisplayTeamPlayers,
        /// index i holds the card of the i-th visible teammate.
        /// </summary>
        List<CharacterDataPart> m_displayedPlayerParts = null;
        /// <summary>
        /// Pool of cards taken off display. GetFreePart reuses them last-in, first-out.
        /// </summary>
        List<CharacterDataPart> m_hiddenPlayerParts = null;

        [Header("Players Data")]
        [SerializeField] bool m_useSavedData = true;

        /// <summary>
        /// Team id compared with the displayed team to flag it as the selected one. It stays -1
        /// until the panel sets it.
        /// </summary>
        int m_selectedTeamId = -1;
        RuntimeTeamConfig m_displayedTeam = null;

        public void CreatePlayerParts(int displayedPlayersCnt)            //Apelata de TeamsInspectorPanel
        {
            // Recreates both lists, so cards from an earlier call are no longer tracked.
            m_displayedPlayerParts = new List<CharacterDataPart>();
            m_hiddenPlayerParts = new List<CharacterDataPart>();

            for (int i = 0; i < displayedPlayersCnt; i++)
            {
                CharacterDataPart playerPart = CreatePlayerPart();
                DisplayPart(playerPart);
            }
        }
        /// <summary>
        /// The prefab must carry a CharacterDataPart component. The new object is not parented
        /// here; DisplayPart or HidePart places it.
        /// </summary>
        CharacterDataPart CreatePlayerPart()
        {
            GameObject playerPartGo = Instantiate(m_playerPartPrefab);
            CharacterDataPart playerPart = playerPartGo.GetComponent<CharacterDataPart>();

            return playerPart;
        }
        public void DisplayTeamPlayers(TeamConfig team, TeamsDatabaseManager teamsDatabaseManager = null)         //Apelata de TeamsInspectorPanel
        {
            GlobalManager globalManager = Singleton<GlobalManager>.Instance;

            // When no database manager is passed, the global one is used.
            if (teamsDatabaseManager == null)
                teamsDatabaseManager = globalManager.TeamDatabaseManager;

            GameSavesManager gameSaveManager = Singleton<UnityCustom.Saves.IGameSavesManager>.Instance as GameSavesManager;

            RuntimeTeamConfig displayedTeam = teamsDatabaseManager.GetRuntimeTeamConfig(team.TeamId);
            m_displayedTeam = displayedTeam;

            // Teammate data must be loaded before the roster loop reads it.
            globalManager.GameModesManager.LoadTeammatesData(m_displayedTeam, m_useSavedData, teamsDatabaseManager, gameSaveManager);

            int rosterSize = displayedTeam.GetRosterSize();
            int displayedPlayersCnt = 0;
            bool isSelectedTeam = m_displayedTeam.TeamId == m_selectedTeamId;

            CharacterCharacteristicsSettings skillsSettings = globalManager.CharacteristicsSettings;
            ICharacterStaminaComputer staminaComputer = globalManager.StaminaComputer;

            for (int i = 0; i < rosterSize; i++)
            {
                CharacterRuntimeData playerData = m_displayedTeam.GetTeammateRuntimeDataFromRosterIdx(i);

                // Invisible teammates get no card and don't advance displayedPlayersCnt, so the
                // cards stay packed with no gaps.
                if (!playerData.IsVisible)
                    continue;

                CharacterDataPart playerPart;

                // Reuses the card already in this slot. Past the end of the list, it pulls one
                // from the pool or creates one. Example: with 12 cards shown and 14 visible
                // teammates, slots 0-11 are reused and two cards are appended.
                if (displayedPlayersCnt < m_displayedPlayerParts.Count)
                {
                    playerPart = m_displayedPlayerParts[displayedPlayersCnt];
                }
                else
                {
                    playerPart = GetFreePart();
                    DisplayPart(playerPart);
                }

                bool isTeammateAvailable;

                if (m_useSavedData)
                {
                    isTeammateAvailable = playerData.IsAvailableToPlay();
                    playerData.IsPartOfAiTeam = !isSelectedTeam;
                }
                else
                {
                    isTeammateAvailable = playerData.IsFree;
                }

                playerPart.Init(playerData, staminaComputer, skillsSettings, isTeammateAvailable, m_displayedTeam.TeamConfig, 0, -1, isSelectedTeam);

                // Stamina and licences are refreshed only for available teammates.
                if (isTeammateAvailable)
                {
                    playerPart.UpdateStaminaBar();
                    playerPart.UpdatePlayingLicenses();
                }

                playerPart.DisplayReplacementPart(false);
                displayedPlayersCnt++;
            }

            //HIDING

            int displayedPartsCnt = m_displayedPlayerParts.Count;
            // Walks backward, so removing from m_displayedPlayerParts doesn't shift the indices
            // still to visit. Example: with 12 cards and 9 visible teammates, indices 11, 10 and 9
            // are hidden.
            for (int i = displayedPartsCnt - 1; i > displayedPlayersCnt - 1; i--)
            {
                CharacterDataPart playerPart = m_displayedPlayerParts[i];
                HidePart(playerPart);
            }

            // Scrolls back to the start, so a new team is shown from its first card.
            m_playersScrollRect.horizontalNormalizedPosition = 0;
        }

        void DisplayPart(CharacterDataPart part)
        {
            if (!(m_displayedPlayerParts.Contains(part)))        //just to be safe, since it should not already exist, or if hiding worked well
                m_displayedPlayerParts.Add(part);

            if (m_hiddenPlayerParts.Contains(part))
                m_hiddenPlayerParts.Remove(part);

            // The card becomes the last sibling, so a card added here lands after the cards
            // already shown.
            PlaceCharacterDataPart(part.transform, m_playersScrollRect.content);
            part.Hide(false);
        }
        void HidePart(CharacterDataPart part)
        {
            if (!(m_hiddenPlayerParts.Contains(part)))        //just to be safe, since it should not already exist, or if hiding worked well
                m_hiddenPlayerParts.Add(part);

            if (m_displayedPlayerParts.Contains(part))
                m_displayedPlayerParts.Remove(part);

            PlaceCharacterDataPart(part.transform, m_hiddenPlayersPartsParent);
            part.Hide(true);
        }
        CharacterDataPart GetFreePart()
        {
            int hiddenPartsCnt = m_hiddenPlayerParts.Count;

            if (hiddenPartsCnt > 0)
            {
                CharacterDataPart hiddenPart = m_hiddenPlayerParts[hiddenPartsCnt - 1];        //Last added is selected
                m_hiddenPlayerParts.RemoveAt(hiddenPartsCnt - 1);                            //Just to be sure that the player will not fetch this card again if the list refreshes

                return hiddenPart;
            }

            // When the pool is empty, a new card is instantiated.
            return CreatePlayerPart();
        }

        protected void PlaceCharacterDataPart(Transform partTransform, Transform parent, int siblingIdx = -1)
        {
            // worldPositionStays false keeps the card's local layout values under the new parent.
            partTransform.SetParent(parent, false);

            // A negative sibling index, the default, appends the card as the last child.
            if (siblingIdx < 0)
            {
                partTransform.SetAsLastSibling();
            }
            else
            {
                partTransform.SetSiblingIndex(siblingIdx);
            }
        }

        public int SelectedTeamId
        {
            get
            {
                return m_selectedTeamId;
            }
            set
            {
                m_selectedTeamId = value;
            }
        }
    }
}
