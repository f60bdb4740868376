/*
 * Builds and keeps the team selection view for the match being set up. PrepareForDisplay compares
 * the current match save object with the one seen last. On a new match it fills the two team
 * headers and creates or reuses one character card per team slot; otherwise it only refreshes the
 * existing cards. Cards sit in a flat array indexed by team match id times the per-team count plus
 * teammate index. Cards swapped out of a line-up are moved under a separate parent and kept in a
 * list, so they can still be refreshed and brought back. Every card gets a replace callback that
 * asks the team config for the next selectable character and swaps the cards, and IsSelectionValid
 * checks only the human teams' cards against availability and the licence minimum.
 */
namespace LanvaNix.UI.Common
{
    using LanvaNix.DatabaseManagement;
    using LanvaNix.Gameplay.Characters;
    using LanvaNix.Gameplay.Settings;
    using LanvaNix.GameConfiguration;
    using LanvaNix.GameManagement;
    using LanvaNix.GameManagement.GameModes;
    using LanvaNix.GameManagement.PlayingLicences;
    using LanvaNix.ResourcesManagement;
    using LanvaNix.ResourcesManagement.Teams;
    using LanvaNix.Saves.MatchSaves;
    using LanvaNix.UI.Common.TeamUi;
    using System.Collections.Generic;
    using UnityCustom.CustomUI;
    using UnityCustom.Sounds.UISounds;
    using UnityEngine;
    using UnityEngine.Serialization;
    using CDUI = LanvaNix.UI.Common.CharacterDataUI;

    /// <summary>
    /// Interface for Team selection canvas.
    /// </summary>
    public abstract class ITeamSelectionCanvas : BaseCanvas
    {
        #region UI
        /// <header>UI</header>
        /// <order>0</order>

        /// <header>Teams</header>
        /// <order>1</order>
        [Header("UI", order = 0)]
        [Header("Teams", order = 1)]
        [SerializeField]
        protected TeamUiPart[] m_teamParts;

        /// <summary>
        /// Prefab that will be used to create TeamConfiguration parts.
        /// </summary>
        [SerializeField]
        [Header("Character data UI")]
        protected GameObject m_characterDataPrefab;

        /// <summary>
        /// Complete CharacterDataParts list (contains all charater data parts).
        /// </summary>
        [System.NonSerialized]
        protected CDUI.CharacterDataPart[] m_displayedCharacterDataParts;

        /// <summary>
        /// All CharacterDataParts created for replacement. Contains al character data parts, in case they are not displayed in the character lists.
        /// These ones have to be unactivated from all transition states, and we need to update they script with updates.
        /// </summary>
        [System.NonSerialized]
        protected List<CDUI.CharacterDataPart> m_hiddenCharacterDataParts;

        /// <summary>
        /// Parent lists of the character datas.
        /// </summary>
        [SerializeField]
        protected RectTransform[] m_characterListParents;

        /// <summary>
        /// Parent where we'll assign hidden updatable datas (they need updates, but they'll not appear in the main lists).
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("m_hiddentPartsParent")]
        protected RectTransform m_hiddenPartsParent;

        /// <summary>
        /// When true, characters that are neither playable nor covered by the team's
        /// locked-character rule still get a card if they can be bought, and the same flag is
        /// passed to the team config when it looks for a replacement character.
        /// </summary>
        [SerializeField]
        protected bool m_displayLockedCharacters;
        #endregion

        #region Data
        /// <summary>
        /// Saved match data (these are stored in database from the time players select they configuration until the end of the match.
        /// Server might recheck it when the match is complete.
        /// </summary>
        [System.NonSerialized]
        protected MatchDataSaveObject m_lastMatchData;

        /// <summary>
        /// Last game match configuration.
        /// </summary>
        [System.NonSerialized]
        protected GameMatchConfiguration m_lastGameMatchConfiguration;
        #endregion

        #region UIIniting
        /// <summary>
        /// Must run after the game modes manager holds the played match configuration. A
        /// MatchDataSaveobject that is a different object reference from the one stored last counts
        /// as a new match, even with equal content, and triggers the full build; the same object
        /// only refreshes the cards.
        /// </summary>
        public virtual void PrepareForDisplay()
        {
            // Use the singletons
            ResourcesManager resourcesManager = Singleton<ResourcesManager>.Instance;
            GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;

            m_lastGameMatchConfiguration = gameModesManager.PlayedGameMatchConfig;
            // On the first call m_lastMatchData is null, so wasIniting is true whatever the
            // configuration holds.
            bool wasIniting = m_lastMatchData == null || !ReferenceEquals(m_lastMatchData, m_lastGameMatchConfiguration.MatchDataSaveobject);

            // Stored after the comparison so the next call compares against this match.
            m_lastMatchData = m_lastGameMatchConfiguration.MatchDataSaveobject;
            if (wasIniting)
            {
                InitTeamData(resourcesManager);

                InitDataParts();
            }
            else
            {
                RefreshCharacters();
            }
        }

        #region Teams
        /// <summary>
        /// Initing team data.
        /// </summary>
        protected void InitTeamData(ResourcesManager resourcesManager)
        {
            // Each header's index is used as the team match id, so m_teamParts must hold one entry
            // per team in that order; this Init overload leaves the header's score text as it is.
            for (int i = m_teamParts.Length - 1; i > -1; --i)
            {
                m_teamParts[i].Init(m_lastGameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(i).TeamConfig, i, resourcesManager);
            }
        }
        #endregion      // Teams

        #region Characters data
        /// <summary>
        /// Generating all character datas, prepare for their animations, and so down. This functions is only used at start, and only one time.
        /// </summary>
        protected void InitDataParts()
        {
            // Use the singletons
            GlobalManager globalManager = Singleton<GlobalManager>.Instance;
            CharacterCharacteristicsSettings characterCharacteristicsSettings = globalManager.CharacteristicsSettings;

            // Per-team count; with 5 playing characters the displayed array gets 10 slots, team 0
            // in slots 0 to 4 and team 1 in slots 5 to 9.
            int playingCharactersCnt = GetPlayingCharactersCnt();

            // On a later match the existing array and hidden list are kept, so their sizes stay as
            // allocated on the first build and cards are re-initialised in place instead of
            // instantiated.
            bool wereDataPartsCreated = m_displayedCharacterDataParts != null;
            if (!wereDataPartsCreated)
            {
                m_displayedCharacterDataParts = new CDUI.CharacterDataPart[playingCharactersCnt * 2];

                m_hiddenCharacterDataParts = new List<CDUI.CharacterDataPart>();
            }

            // Teams 0 and 1 are fixed here, matching the doubled array size.
            for (int teamMatchId = 0; teamMatchId < 2; ++teamMatchId)
            {
                CreateOrRefreshTeamParts(teamMatchId, playingCharactersCnt, wereDataPartsCreated, characterCharacteristicsSettings);
            }
        }

        /// <summary>
        /// Creating or refreshing character data parts for the specified team.
        /// </summary>
        protected void CreateOrRefreshTeamParts(int teamMatchId, int playingCharactersCnt, bool werePartsCreated, CharacterCharacteristicsSettings characterCharacteristicsSettings = null)
        {
            // Optional so callers can omit the settings and still get the global ones.
            if (characterCharacteristicsSettings == null)
            {
                characterCharacteristicsSettings = Singleton<GlobalManager>.Instance.CharacteristicsSettings;
            }

            RuntimeTeamConfig teamConfig = m_lastGameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(teamMatchId);
            TeamConfig configData = teamConfig.TeamConfig;

            ICharacterStaminaComputer staminaComputer = Singleton<GlobalManager>.Instance.StaminaComputer;
            // Holds the result of CanUseLockedCharacters; when true, every teammate counts as
            // available whatever its own IsAvailableToPlay returns.
            bool canUseUnlockedCharacters = configData.CanUseLockedCharacters();

            CharacterPlayerTypesSettings characterPlayerTypesSettings = Singleton<GlobalManager>.Instance.CharactersPlayerTypesSettings;

            for (int teammateId = 0; teammateId < playingCharactersCnt; ++teammateId)
            {
                CharacterRuntimeData characterRuntimeData = teamConfig.GetSelectionTeammateRuntimeData(teammateId);
                bool isAvailable = canUseUnlockedCharacters || characterRuntimeData.IsAvailableToPlay();
                // A teammate that is neither available nor shown as buyable gets no card, so on
                // the first build its slot in the displayed array stays empty.
                if (isAvailable || (m_displayLockedCharacters && characterRuntimeData.CanBeBought()))
                {
                    CDUI.CharacterDataPart characterDataPart;
                    if (!werePartsCreated)
                    {
                        // We need to instantiate the part
                        characterDataPart = InstantiateAndPlaceCharacterDataPart(m_characterListParents[teamMatchId]);
                        // Slot index example: team 1 with 5 playing characters and teammate 2
                        // gives 1 * 5 + 2 = 7.
                        m_displayedCharacterDataParts[teamMatchId * playingCharactersCnt + teammateId] = characterDataPart;
                    }
                    else
                    {
                        // Reuse path: the card already in this slot is re-initialised with the new
                        // runtime data instead of a new one being instantiated.
                        characterDataPart = GetDisplayeCharacterDataPart(teamMatchId, playingCharactersCnt, teammateId);
                        if (characterDataPart == null)
                        {
                            // The slot stayed empty on an earlier build, so a card is created for it now.
                            characterDataPart = InstantiateAndPlaceCharacterDataPart(m_characterListParents[teamMatchId], teammateId);
                            m_displayedCharacterDataParts[teamMatchId * playingCharactersCnt + teammateId] = characterDataPart;
                        }
                    }

                    // TypesDisplayOrder is indexed by teammate position, so it must have at least
                    // playingCharactersCnt entries.
                    InitCharacterData(characterDataPart, staminaComputer, characterRuntimeData, characterCharacteristicsSettings, isAvailable, configData, teamMatchId, characterPlayerTypesSettings.TypesDisplayOrder[teammateId]);
                }
            }
        }

        /// <summary>
        /// Instantiates a new CharacterDataPart from the specified prefab.
        /// </summary>
        protected CDUI.CharacterDataPart InstantiateAndPlaceCharacterDataPart(RectTransform parent, int siblingIdx = -1)
        {
            // The prefab must carry a CharacterDataPart component; the copy is created unparented
            // and only placed in a list afterwards.
            GameObject characterDataPrefab = Instantiate(m_characterDataPrefab);
            CDUI.CharacterDataPart characterDataPart = characterDataPrefab.GetComponent<CDUI.CharacterDataPart>();

            // Placed with a player type location of -1, so OnPlayerTypeChanged is not called here;
            // InitCharacterData supplies the type afterwards.
            PlaceCharacterDataPart(characterDataPart, parent, siblingIdx, -1);

            return characterDataPart;
        }

        /// <summary>
        /// Places a already initialized character data part in the specified parent and sibling index.
        /// </summary>
        protected void PlaceCharacterDataPart(CDUI.CharacterDataPart part, RectTransform parent, int siblingIdx = -1, int playerTypeLocation = -1)
        {
            Transform rectTransform = part.transform;

            // worldPositionStays is false, so the card keeps its local layout values and is laid
            // out by the new parent instead of keeping its old screen position.
            rectTransform.SetParent(parent, false);

            // Any negative sibling index appends the card at the end of the list; otherwise it is
            // inserted at that position and later siblings move down.
            if (siblingIdx < 0)
            {
                rectTransform.SetAsLastSibling();
            }
            else
            {
                rectTransform.SetSiblingIndex(siblingIdx);
            }

            // Only a non-negative location updates the card's player type, which is how a re-shown
            // hidden card gets the type of the slot it now fills.
            if (playerTypeLocation > -1)
            {
                part.OnPlayerTypeChanged(playerTypeLocation);
            }
        }

        /// <summary>
        /// Stamina and licence displays are updated only for playable characters. Every card,
        /// playable or not, gets OnReplaceButtonClicked as its replace handler, so re-initialising
        /// a reused card sets the handler again.
        /// </summary>
        protected void InitCharacterData(CDUI.CharacterDataPart characterDataPart, ICharacterStaminaComputer staminaComputer, CharacterRuntimeData runtimeData, CharacterCharacteristicsSettings characterCharacteristicsSettings, bool isAvailableToPlay, TeamConfig teamConfig, int teamMatchId, int playerTypeLocation)
        {
            characterDataPart.Init(runtimeData, staminaComputer, characterCharacteristicsSettings, isAvailableToPlay, teamConfig, teamMatchId, playerTypeLocation);

            if (isAvailableToPlay)
            {
                characterDataPart.UpdateStaminaBar();
                characterDataPart.UpdatePlayingLicenses();
            }
            
            characterDataPart.SetOnReplaceButtonClickedDelegate(OnReplaceButtonClicked);
        }
        #endregion      // Characters data
        #endregion      // UIIniting

        #region UIRefresh
        /// <summary>
        /// Refresh path for the same match: it walks every displayed slot and then every hidden
        /// card, skipping those whose IsUnlocked is false. Hidden cards are refreshed too, so they
        /// show current values when they are swapped back in.
        /// </summary>
        protected void RefreshCharacters()
        {
            int playingCharactersCnt = GetPlayingCharactersCnt();
            ICharacterStaminaComputer staminaComputer = Singleton<GlobalManager>.Instance.StaminaComputer;
            CharacterCharacteristicsSettings characterCharacteristicsSettings = Singleton<GlobalManager>.Instance.CharacteristicsSettings;

            for (int t = 0; t < 2; ++t)
            {
                for (int i = playingCharactersCnt - 1; i > -1; --i)
                {
                    // Same flat indexing as at creation: slot t * playingCharactersCnt + i.
                    CDUI.CharacterDataPart part = m_displayedCharacterDataParts[t * playingCharactersCnt + i];
                    if (part == null || !part.IsUnlocked)
                    {
                        continue;
                    }

                    part.RefreshCharacteristics(staminaComputer, characterCharacteristicsSettings);
                    part.UpdateStaminaBar();

                    part.UpdatePlayingLicenses();

                    part.TryDisplayCharacteristicsAverage();
                }
            }

            // Update hidden parts as well
            for (int i = m_hiddenCharacterDataParts.Count - 1; i > -1; --i)
            {
                CDUI.CharacterDataPart part = m_hiddenCharacterDataParts[i];
                if (!part.IsUnlocked)
                {
                    continue;
                }

                part.RefreshCharacteristics(staminaComputer, characterCharacteristicsSettings);
                part.UpdateStaminaBar();
                part.UpdatePlayingLicenses();
                part.TryDisplayCharacteristicsAverage();
            }
        }
        #endregion      // UIRefresh
        #region Button inputs
        /// <summary>
        /// Test all parts to know wether we can replace a character from the specified character data part (from its team).
        /// </summary>
        protected bool OnReplaceButtonClicked(CDUI.CharacterDataPart characterDataPart)
        {
            // Reads the played configuration from the game modes manager at click time instead of
            // using the cached m_lastGameMatchConfiguration.
            GameMatchConfiguration gameMatchConfiguration = Singleton<GlobalManager>.Instance.GameModesManager.PlayedGameMatchConfig;
            CharacterRuntimeData characterRuntimeData = characterDataPart.CharacterRuntimeData;
            // The team comes from the character's runtime data, which SwapCharacterDataParts sets
            // on each incoming character so that later clicks on its card resolve the same team.
            int teamMatchId = characterRuntimeData.TeamMatchId;
            RuntimeTeamConfig selectedTeamConfiguration = gameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(teamMatchId);
            // A negative order means the team has no further selectable character to offer; with
            // m_displayLockedCharacters set, buyable locked characters may be offered too.
            int availableCharacterOrder = selectedTeamConfiguration.GetNextAvailableCharacterSelectionOrder(characterRuntimeData.CharacterData.CharacterId, m_displayLockedCharacters);

            // NOT ENOUGH AVAILABLE CHARACTERS
            if (availableCharacterOrder < 0)
            {
                UISoundPlayer.PlayClickSoundError();
                // The returned bool tells the caller whether a swap took place.
                return false;
            }

            // We replace the current character part with the selected one
            SwapCharacterDataParts(characterDataPart, availableCharacterOrder, selectedTeamConfiguration, teamMatchId);

            UISoundPlayer.PlayClickSoundOk();

            return true;
        }

        /// <summary>
        /// Swaps one visible card for the card of the next selectable character. The team config is
        /// updated first. The incoming card is then taken from the hidden list or instantiated at
        /// the outgoing card's position, and written into the same displayed slot. Finally the
        /// outgoing card is hidden, reparented under m_hiddenPartsParent keeping its world
        /// position, and appended to the hidden list for later refreshes and reuse.
        /// </summary>
        protected void SwapCharacterDataParts(CDUI.CharacterDataPart replacedCharacterDataPart, int availableCharacterOrder, RuntimeTeamConfig selectedTeamConfiguration, int currentTeamMatchId, CharacterRuntimeData runtimeData = null)
        {
            // Replacing character datas in team config
            int replacingCharacterId = selectedTeamConfiguration.GetCharacterIdFromSelectionOrder(availableCharacterOrder);

            runtimeData = replacedCharacterDataPart.CharacterRuntimeData;
            // ReplaceCharacterBy receives the outgoing character's id and the selection order of
            // the incoming one; the incoming id has already been read from that order before the
            // team config changes.
            selectedTeamConfiguration.ReplaceCharacterBy(runtimeData.CharacterData.CharacterId, availableCharacterOrder);

            // Which part will be used
            CDUI.CharacterDataPart rectTransformToTween = null;

            // Searches the hidden cards of both teams by character id; -1 means no hidden card
            // exists for the incoming character, so one is instantiated below.
            int hiddenCharacterDataPartIdx = GetHiddenCharacterDataPartIdx(replacingCharacterId);

            // Then swaping character data parts
            TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;

            // The incoming runtime data comes from the team database, not from the team config,
            // and is assigned the current team match id right after.
            CharacterRuntimeData replacingCharacterRuntimeData = teamDatabaseManager.GetCharacterRuntimeData(replacingCharacterId);

            // This var is very important (the replacing character will have same team match id as the one it replaced)
            replacingCharacterRuntimeData.TeamMatchId = currentTeamMatchId;

            // Inside this array data, the echeloned team ids doesn't make sense
            // All of these absolute pos are needed for the player parts behind. Since they are behind, they will not be tweened, but will take the pos to respect
            int currentCharacterDataPartIdx = GetVisibleCharacterDataPartIdx(replacedCharacterDataPart);
            int charactersCnt = m_displayedCharacterDataParts.Length;
            // Half the array length is the per-team count. With 10 slots, team 1 starts at 5, so a
            // card in slot 7 sits at position 2 in its team; that position is used both as sibling
            // index and as the index into TypesDisplayOrder.
            int absoluteTeamPos = currentTeamMatchId * charactersCnt / 2;

            // Same availability rule as at creation: the character's own availability or the
            // team's locked-character rule.
            bool isReplacingCharacterAvailable = replacingCharacterRuntimeData.IsAvailableToPlay() || selectedTeamConfiguration.TeamConfig.CanUseLockedCharacters();

            // Relative pos
            int currentCharacterDataPartIdxInTeam = currentCharacterDataPartIdx - absoluteTeamPos;

            CharacterPlayerTypesSettings characterPlayerTypesSettings = Singleton<GlobalManager>.Instance.CharactersPlayerTypesSettings;

            // Reactivate the character behind
            if (hiddenCharacterDataPartIdx < 0)
            {
                // This character data part never existed, needs to be instantiated
                rectTransformToTween = InstantiateAndPlaceCharacterDataPart(m_characterListParents[currentTeamMatchId], currentCharacterDataPartIdxInTeam);
                // A new card is initialised exactly like the cards built at start, with the player
                // type of the slot it fills.
                ICharacterStaminaComputer staminaComputer = Singleton<GlobalManager>.Instance.StaminaComputer;
                InitCharacterData(rectTransformToTween, staminaComputer, replacingCharacterRuntimeData, Singleton<GlobalManager>.Instance.CharacteristicsSettings, isReplacingCharacterAvailable, selectedTeamConfiguration.TeamConfig, currentTeamMatchId, characterPlayerTypesSettings.TypesDisplayOrder[currentCharacterDataPartIdxInTeam]);
            }
            else
            {
                // It exists, we activate it
                rectTransformToTween = m_hiddenCharacterDataParts[hiddenCharacterDataPartIdx];
                // A hidden card keeps its earlier initialisation and is only reparented into the
                // team list at the outgoing card's position, with the slot's player type.
                PlaceCharacterDataPart(rectTransformToTween, m_characterListParents[currentTeamMatchId], currentCharacterDataPartIdxInTeam, characterPlayerTypesSettings.TypesDisplayOrder[currentCharacterDataPartIdxInTeam]);

                // Removed so that the hidden list holds only cards outside the line-ups;
                // Hide(false) then shows the card again.
                m_hiddenCharacterDataParts.RemoveAt(hiddenCharacterDataPartIdx);
                rectTransformToTween.Hide(false);
            }

            // Swap with the displayed list
            m_displayedCharacterDataParts[currentCharacterDataPartIdx] = rectTransformToTween;

            // Disable the current character data part
            replacedCharacterDataPart.Hide(true);

            // Move the characterDataPart in order to hide it
            replacedCharacterDataPart.transform.SetParent(m_hiddenPartsParent, true);

            // Move the current character data to the hidden update part (to assure it is unactivated in transition states)
            m_hiddenCharacterDataParts.Add(replacedCharacterDataPart);
        }
        #endregion

        #region Validation
        /// <summary>
        /// Characters of teams flagged IsAiTeam are skipped. A human-controlled character fails the
        /// selection when IsAvailableToPlay is false or it has fewer licences than
        /// MinLicensesToPlay; for example, a minimum of 1 and 0 licences returns false. The team's
        /// locked-character rule is not applied here, and team membership is read from each card's
        /// runtime TeamMatchId.
        /// </summary>
        protected bool IsSelectionValid()
        {
            PlayingLicensesManager licensesManager = Singleton<GlobalManager>.Instance.LicensesManager;
            for (int i = m_displayedCharacterDataParts.Length - 1; i > -1; --i)
            {
                if (m_displayedCharacterDataParts[i] == null)
                {
                    // An empty slot holds a teammate that is not available to play.
                    if (m_lastGameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(i / GetPlayingCharactersCnt()).IsAiTeam)
                        continue;

                    return false;
                }

                CharacterRuntimeData crd = m_displayedCharacterDataParts[i].CharacterRuntimeData;
                if (m_lastGameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(crd.TeamMatchId).IsAiTeam)
                    continue;

                if (!crd.IsAvailableToPlay() || crd.CurrentPlayingLicenses < licensesManager.MinLicensesToPlay)
                    return false;
            }

            return true;
        }
        #endregion

        #region Getters
        /// <summary>
        /// Getter of the character data parts.
        /// </summary>
        /// <returns></returns>
        public CDUI.CharacterDataPart GetDisplayeCharacterDataPart(int teamMatchId, int playingCharacters, int teamMateIdx)
        {
            // teamMateIdx must lie between 0 and playingCharacters - 1, otherwise the index lands
            // in the other team's slots.
            return m_displayedCharacterDataParts[teamMatchId * playingCharacters + teamMateIdx];
        }

        /// <summary>
        /// Getter for the partidx of a replacing part (we dont need the team matchId to find it in this array).
        /// </summary>
        int GetHiddenCharacterDataPartIdx(int characterId)
        {
            // Matches on character id only, so it can find a card of either team; the scan runs
            // backwards and returns the last matching entry in the list.
            for (int i = m_hiddenCharacterDataParts.Count - 1; i > -1; --i)
            {
                if (m_hiddenCharacterDataParts[i].CharacterRuntimeData.CharacterData.CharacterId == characterId)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Getter for the part idx for a active character data part.
        /// </summary>
        /// <returns>
        /// The visible character data part idx.
        /// </returns>
        public int GetVisibleCharacterDataPartIdx(CDUI.CharacterDataPart characterDataPart)
        {
            // Compared by reference; returns -1 when the card is not in the displayed array, for
            // example because it is currently hidden.
            for (int i = m_displayedCharacterDataParts.Length - 1; i > -1; --i)
            {
                if (m_displayedCharacterDataParts[i] == characterDataPart)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Getter for visible character data part from the runtime data.
        /// </summary>
        protected CDUI.CharacterDataPart GetVisibleCharacterDataPart(CharacterRuntimeData characterRuntimeData)
        {
            // Matches by runtime data reference, so an object that is equal in content but a
            // different instance is not found; returns null when no displayed card holds it.
            for (int i = m_displayedCharacterDataParts.Length - 1; i > -1; --i)
            {
                if (m_displayedCharacterDataParts[i] != null && ReferenceEquals(m_displayedCharacterDataParts[i].CharacterRuntimeData, characterRuntimeData))
                {
                    return m_displayedCharacterDataParts[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Per-team count of playing characters, read from the game modes manager on each call; the
        /// displayed array holds twice this many slots.
        /// </summary>
        protected int GetPlayingCharactersCnt()
        {
            GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
            return gameModesManager.PlayingCharacters;
        }
        #endregion
    }
}
