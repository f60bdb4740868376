/*
 * New-game screen where the user types a username and picks a starting team from the base
 * championship teams, while the chosen team's visible roster is shown below. PrepareToDisplay
 * builds the team entries once. On its first call it also creates the player entries, selects a
 * random team that can still start a game, and resets the username state. Player entries move
 * between a displayed list and a hidden list, so switching teams reuses them instead of
 * instantiating new ones. The username is checked when editing ends and reset on every change. New
 * Game creates the save only when the username is valid and the save manager accepts the team.
 */
namespace LanvaNix.UI.Menu.MenuPanels
{
    using Common.CharacterDataUI;
    using Common.TeamUi;
    using DatabaseManagement;
    using Gameplay.Characters;
    using Gameplay.Settings;
    using ResourcesManagement.Teams;
    using Saves;
    using System.Collections.Generic;
    using UnityCustom;
    using UnityCustom.CustomUI;
    using UnityCustom.Localization;
    using UnityCustom.Saves;
    using UnityCustom.Sounds.UISounds;
    using UnityEngine;
    using UnityEngine.UI;

    public class NewGamePanel : BaseCanvas
    {
        [SerializeField, Header("Username UI", order = 1), Header("New game", order = 0)] private InputField m_usernameInputField = null;
        [SerializeField] private ExtendedCustomToggleImage m_usernameValidityIcon = null;
        [SerializeField] private Graphic m_inputFieldBackground = null;
        [SerializeField] private Color m_defaultInputFieldColor;
        [SerializeField] private Color m_incorrectInputFieldColor;
        /// <summary>
        /// Indices of the validity icon's states, passed to ChangeState for valid, invalid and
        /// not-yet-checked usernames.
        /// </summary>
        [SerializeField] private int m_validUsernameIconStateIdx = 1;
        [SerializeField] private int m_invalidUsernameIconStateIdx = 0;
        [SerializeField] private int m_notCheckedUsernameIconStateIdx = 2;

        [SerializeField, Header("Team UI")] private ScrollRect m_teamScrollRect = null;
        [SerializeField] private GameObject m_teamPartPrefab = null;
        [SerializeField] private Color m_defaultTeamBackgroundColor;

        [SerializeField, Header("Players UI")] private ScrollRect m_playersScrollRect = null;
        [SerializeField] private GameObject m_playerPartPrefab = null;
        [SerializeField] private Transform m_hiddenPlayersPartsParent = null;

        #region Private members

        /// <summary>
        /// One entry per base team, in the order GetBaseChampionshipTeams returns them;
        /// m_selectedTeamIdx indexes this array and is -1 until a team is selected.
        /// </summary>
        [System.NonSerialized] private FixedSizeArray<TeamUiPart> m_teamParts = null;
        [System.NonSerialized] private List<CharacterDataPart> m_displayedPlayerParts = null;
        /// <summary>
        /// Entries parked under m_hiddenPlayersPartsParent. DisplayPart and HidePart keep each
        /// entry in exactly one of the two lists.
        /// </summary>
        [System.NonSerialized] private List<CharacterDataPart> m_hiddenPlayerParts = null;

        [System.NonSerialized] private int m_selectedTeamIdx = -1;
        /// <summary>
        /// Set only after a successful end-of-edit check and cleared by any further edit; New Game
        /// reads it.
        /// </summary>
        [System.NonSerialized] private bool m_isUsernameValid = false;

        #endregion

        #region Team and players part

        public void PrepareToDisplay()
        {
            if (m_teamParts == null)
            {
                CreateTeamParts();
            }

            // Runs only once, so later displays keep the current team selection and username
            // state.
            if (m_displayedPlayerParts == null)
            {
                int startingRandomTeamIdx = GetStartingRandomTeam();
                // Entries are created for the whole roster of the starting team.
                // DisplayTeamPlayers then hides any that are not needed because some players are
                // invisible.
                int displayedPlayersCnt = m_teamParts[startingRandomTeamIdx].TeamConfig.TeamRoster.Length;
                CreatePlayerParts(displayedPlayersCnt);

                SelectTeamPart(startingRandomTeamIdx);

                OnUsernameNotChecked();
            }
        }

        /// <summary>
        /// Starts at a random index and wraps around until a team accepts a new game. Example: with
        /// 5 teams and a random start of 3, the order checked is 3, 4, 0, 1, 2. If no team accepts,
        /// 0 is returned anyway.
        /// </summary>
        private int GetStartingRandomTeam()
        {
            GameSavesManager savesManager = IGameSavesManager.Instance as GameSavesManager;

            int teamsCnt = m_teamParts.Count;
            int randomTeamIdx = Random.Range(0, teamsCnt);

            for (int i = 0; i < teamsCnt; i++)
            {
                int teamId = m_teamParts[(i + randomTeamIdx) % teamsCnt].TeamConfig.TeamId;
                if (savesManager.CanCreateGame(teamId) == true)
                {
                    return (i + randomTeamIdx) % teamsCnt;
                }
            }

            return 0;
        }

        #region Teams

        private void CreateTeamParts()
        {
            TeamsDatabaseManager teamsDatabaseManager = GlobalManager.Instance.TeamDatabaseManager;
            TeamConfig[] teams = teamsDatabaseManager.GetBaseChampionshipTeams();

            int teamsCnt = teams.Length;

            m_teamParts = new FixedSizeArray<TeamUiPart>(teamsCnt, false);

            for (int i = 0; i < teamsCnt; i++)
            {
                CreateTeamPart(teams[i]);
            }
        }

        private void CreateTeamPart(TeamConfig teamConfig)
        {
            GameObject partGo = Instantiate<GameObject>(m_teamPartPrefab);

            TeamUiPart teamPart = partGo.GetComponent<TeamUiPart>();
            Transform teamPartTransform = teamPart.transform;

            teamPartTransform.SetParent(m_teamScrollRect.content, false);
            teamPart.Init(teamConfig);
            // Clicks on the entry are routed back here with its TeamConfig.
            teamPart.OnTeamClicked = OnTeamClicked;

            m_teamParts.Add(teamPart);
        }

        private void OnTeamClicked(TeamConfig teamConfig)
        {
            if (SelectTeamPart(teamConfig) == true)
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        /// <summary>
        /// Returns false when the team is already selected or already has a saved game, so a
        /// repeated click or a click on a taken team plays the error sound and nothing is rebuilt.
        /// </summary>
        private bool SelectTeamPart(TeamConfig teamConfig)
        {
            int teamIdx = FindTeamPartIdx(teamConfig);

            GameSavesManager savesManager = IGameSavesManager.Instance as GameSavesManager;
            
            if (teamIdx != m_selectedTeamIdx && savesManager.CanCreateGame(teamConfig.TeamId) == true)
            {
                SelectTeamPart(teamIdx);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Restores the default background on the previous selection before highlighting the new
        /// one. This overload does not check CanCreateGame; the callers do that first.
        /// </summary>
        private void SelectTeamPart(int teamIdx)
        {
            if (m_selectedTeamIdx > -1)
            {
                m_teamParts[m_selectedTeamIdx].SetBackgroundColor(m_defaultTeamBackgroundColor);
            }

            m_teamParts[teamIdx].SetBackgroundTeamColor();

            m_selectedTeamIdx = teamIdx;
            DisplayTeamPlayers(m_teamParts[m_selectedTeamIdx].TeamConfig);
        }

        /// <summary>
        /// Matches by TeamConfig reference, scanning from the end; returns -1 when no entry holds
        /// that config.
        /// </summary>
        private int FindTeamPartIdx(TeamConfig teamConfig)
        {
            for (int i = m_teamParts.Count - 1; i > -1; i--)
            {
                if (m_teamParts[i].TeamConfig == teamConfig)
                {
                    return i;
                }
            }

            return -1;
        }

        #endregion

        #region Players

        private void CreatePlayerParts(int displayedPlayersCnt)
        {
            m_displayedPlayerParts = new List<CharacterDataPart>();
            m_hiddenPlayerParts = new List<CharacterDataPart>();

            for (int i = 0; i < displayedPlayersCnt; i++)
            {
                CharacterDataPart part = CreatePlayerPart();

                DisplayPart(part);
            }
        }

        private CharacterDataPart CreatePlayerPart()
        {
            GameObject partGo = Instantiate<GameObject>(m_playerPartPrefab);

            CharacterDataPart characterPart = partGo.GetComponent<CharacterDataPart>();

            return characterPart;
        }

        /// <summary>
        /// The Contains checks let this run on an entry from either list, or on a new one, without
        /// creating duplicates. The entry is placed last under the scroll content.
        /// </summary>
        private void DisplayPart(CharacterDataPart part)
        {
            if (!m_displayedPlayerParts.Contains(part))
            {
                m_displayedPlayerParts.Add(part);
            }

            if (m_hiddenPlayerParts.Contains(part))
            {
                m_hiddenPlayerParts.Remove(part);
            }

            PlaceCharacterDataPart(part.transform, m_playersScrollRect.content);
            part.Hide(false);
        }

        private void HidePart(CharacterDataPart part)
        {
            if (!m_hiddenPlayerParts.Contains(part))
            {
                m_hiddenPlayerParts.Add(part);
            }

            if (m_displayedPlayerParts.Contains(part))
            {
                m_displayedPlayerParts.Remove(part);
            }

            PlaceCharacterDataPart(part.transform, m_hiddenPlayersPartsParent);
            part.Hide(true);
        }

        /// <summary>
        /// Takes the most recently hidden entry, or instantiates a new one when the pool is empty.
        /// </summary>
        private CharacterDataPart GetFreePart()
        {
            int hiddenPartsCnt = m_hiddenPlayerParts.Count;

            if (hiddenPartsCnt > 0)
            {
                CharacterDataPart freePart = m_hiddenPlayerParts[hiddenPartsCnt - 1];
                m_hiddenPlayerParts.RemoveAt(hiddenPartsCnt - 1);

                return freePart;
            }

            return CreatePlayerPart();
        }

        /// <summary>
        /// A negative siblingIdx, the default, appends the entry after its siblings.
        /// </summary>
        protected void PlaceCharacterDataPart(Transform partTransform, Transform parent, int siblingIdx = -1)
        {
            partTransform.SetParent(parent, false);

            if (siblingIdx < 0)
            {
                partTransform.SetAsLastSibling();
            }
            else
            {
                partTransform.SetSiblingIndex(siblingIdx);
            }
        }

        /// <summary>
        /// Fills the displayed entries in order with the team's visible players, skipping invisible
        /// ones. It pulls extra entries from the pool when more are needed and hides the surplus
        /// from the end.
        /// </summary>
        private void DisplayTeamPlayers(TeamConfig team)
        {
            int teamPlayersCnt = team.TeamRoster.Length;
            int partsCnt = 0;

            GlobalManager globalManager = GlobalManager.Instance;

            TeamsDatabaseManager teamsDatabaseManager = globalManager.TeamDatabaseManager;
            CharacterCharacteristicsSettings characteristicsSettings = globalManager.CharacteristicsSettings;
            ICharacterStaminaComputer staminaComputer = globalManager.StaminaComputer;

            for (int i = 0; i < teamPlayersCnt; i++)
            {
                int characterId = team.TeamRoster[i];
                CharacterRuntimeData crd = teamsDatabaseManager.GetCharacterRuntimeData(characterId);

                if (crd.IsVisible)
                {
                    CharacterDataPart part;

                    // Example: 3 entries shown and a team with 4 visible players gives 3 reused
                    // entries plus 1 from the pool. Switching to a team with 2 visible players
                    // then reuses 2 entries and hides indices 3 and 2.
                    if (partsCnt < m_displayedPlayerParts.Count)
                    {
                        part = m_displayedPlayerParts[partsCnt];
                    }
                    else
                    {
                        part = GetFreePart();
                        DisplayPart(part);
                    }

                    part.Init(crd, staminaComputer, characteristicsSettings, crd.IsFree, team);
                    ++partsCnt;
                }
            }

            int displayedPlayersCnt = m_displayedPlayerParts.Count;

            // Iterating backwards matters because HidePart removes the entry from
            // m_displayedPlayerParts, and this keeps the lower indices valid.
            for (int i = displayedPlayersCnt - 1; i > partsCnt - 1; i--)
            {
                CharacterDataPart part = m_displayedPlayerParts[i];
                HidePart(part);
            }

            // Scrolls back to the first player so each newly selected team's list starts at its
            // beginning.
            m_playersScrollRect.horizontalNormalizedPosition = 0;
        }

        #endregion

        #endregion

        #region Username validity

        /// <summary>
        /// Any edit marks the name as unchecked and clears the red background, so the name must
        /// finish editing again before New Game accepts it.
        /// </summary>
        public void OnUsernameValueChanged(string newUsername)
        {
            OnUsernameNotChecked();
            DisplayNameFieldIncorrectColor(false);
        }

        public void OnUsernameEndEdit(string username)
        {
            if (IsNewUsernameValid(username) == true)
            {
                OnUsernameValid();
            }
            else
            {
                OnUsernameInvalid();
            }
        }

        /// <summary>
        /// Rejects null or empty names, then defers to the localization manager's name check.
        /// </summary>
        private bool IsNewUsernameValid(string newUsername)
        {
            if (string.IsNullOrEmpty(newUsername))
            {
                return false;
            }

            LocalizationManager localizationManager = LocalizationManager.Instance;
            
            if (localizationManager.IsNameValid(newUsername) == false)
            {
                return false;
            }

            return true;
        }

        private void OnUsernameNotChecked()
        {
            m_isUsernameValid = false;
            m_usernameValidityIcon.ChangeState(m_notCheckedUsernameIconStateIdx);
        }

        private void OnUsernameInvalid()
        {
            m_isUsernameValid = false;
            m_usernameValidityIcon.ChangeState(m_invalidUsernameIconStateIdx);
            
            DisplayNameFieldIncorrectColor(true);
        }
        
        private void OnUsernameValid()
        {
            m_isUsernameValid = true;
            m_usernameValidityIcon.ChangeState(m_validUsernameIconStateIdx);
        }

        private void DisplayNameFieldIncorrectColor(bool isIncorrect)
        {
            if (isIncorrect == true)
            {
                m_inputFieldBackground.color = m_incorrectInputFieldColor;
            }
            else
            {
                m_inputFieldBackground.color = m_defaultInputFieldColor;
            }
        }

        #endregion

        #region Clicks

        public void OnLoadGameClicked()
        {
            if (MenuManagement.MenuSceneManager.Instance.UiManager.TryDisplayLoadGamePanel() == true)
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        /// <summary>
        /// Relies on m_selectedTeamIdx having been set by PrepareToDisplay. An unchecked or invalid
        /// name turns the field red. A failed save creation only plays the error sound.
        /// </summary>
        public void OnNewGameClicked()
        {
            if (m_isUsernameValid == true)
            {
                GameSavesManager savesManager = IGameSavesManager.Instance as GameSavesManager;

                TeamConfig userTeamConfig = m_teamParts[m_selectedTeamIdx].TeamConfig;

                // Create new save.
                if (savesManager.TryCreateSavedGame(m_usernameInputField.text, userTeamConfig.TeamId) == true)
                {
                    GlobalManager.Instance.OnSavedGameChosen();

                    UISoundPlayer.PlayClickSoundOk();

                    // Reported to analytics only after the save was created and chosen.
                    CustomAnalytics.SportsAnalyticsManager.OnGameCreated(userTeamConfig.TeamId);
                    return;
                }
            }
            else
            {
                DisplayNameFieldIncorrectColor(true);
            }

            UISoundPlayer.PlayClickSoundError();
        }

        #endregion

        #region Panel navigation

        /// <summary>
        /// Back navigation never hides this panel, though it is still added to the navigation list.
        /// </summary>
        public override bool CanHideOnBack()
        {
            return false;
        }

        public override bool MustAddToNavigationList()
        {
            return true;
        }

        #endregion

    }
}
