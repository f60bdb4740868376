/*
 * Builds and maintains a character-selection screen for a two-team match, with one row per
 * playable teammate. Rows are kept in a flat array indexed by team match id times the playing
 * count, plus the teammate slot. PrepareForDisplay is the entry point: it rebuilds the team
 * headers and rows when the played match's save object changes, and otherwise only refreshes the
 * existing rows. Clicking a row's replace button swaps in the team's next available character. The
 * swap reuses a pooled hidden row for that character when one exists and moves the replaced row to
 * a hidden parent. IsSelectionValid reports whether every displayed row of a non-AI team is
 * playable.
 */
using System;
using System.Collections.Generic;
using LanvaNix.Gameplay;
using UnityCustom.CustomUI;
using UnityCustom.Sounds.UISounds;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace LanvaNix.UI.Common
{
	using CharacterDataUI;
	using Gameplay.Characters;
	using Database;
	using DatabaseManagement;
	using GameConfiguration;
	using GameManagement.GameModes;
	using GameManagement.PlayingLicences;
	using GameResults;
	using ResourcesManagement;
	using ResourcesManagement.Teams;
	using Saves.Achievements;
	using Saves.MatchSaves;
	using Security;
	using Gameplay.Settings;
	using TeamUi;

	public abstract class ITeamSelectionCanvas : BaseCanvas
	{
		/// <summary>
		/// Team header parts, indexed by team match id; InitTeamData initialises element N from
		/// team N's config.
		/// </summary>
		[SerializeField]
		[Header("UI", order = 0)]
		[Header("Teams", order = 1)]
		protected TeamUiPart[] m_teamParts;

		[SerializeField]
		[Header("Character data UI")]
		protected GameObject m_characterDataPrefab;
		/// <summary>
		/// One list parent per team match id; new rows for team N are placed under element N.
		/// </summary>
		[SerializeField]
		protected RectTransform[] m_characterListParents;
		/// <summary>
		/// Rows swapped out of the lineup are reparented here and kept in
		/// m_hiddenCharacterDataParts for reuse.
		/// </summary>
		[SerializeField]
		[FormerlySerializedAs("m_hiddentPartsParent")]
		protected RectTransform m_hiddenPartsParent;

		/// <summary>
		/// When set, rows are also created for characters that are not available but can be bought,
		/// and the flag is passed on when the replace button looks for the next character.
		/// </summary>
		[SerializeField]
		protected bool m_displayLockedCharacters;

		// Data.
		[NonSerialized]
		protected CharacterDataPart[] m_displayedCharacterDataParts;
		/// <summary>
		/// Pool of rows taken out of the lineup; a row leaves it when SwapCharacterDataParts shows
		/// it again.
		/// </summary>
		[NonSerialized]
		protected List<CharacterDataPart> m_hiddenCharacterDataParts;

		[NonSerialized]
		protected GameMatchConfiguration m_lastGameMatchConfiguration;
		/// <summary>
		/// Save object of the last prepared match, compared by reference in PrepareForDisplay to
		/// tell a new match from a repeat display.
		/// </summary>
		[NonSerialized]
		protected MatchDataSaveObject m_lastMatchData;

		public virtual void PrepareForDisplay ()
		{
			var resourcesManager = ResourcesManager.Instance;

			var gameModesManager = GlobalManager.Instance.GameModesManager;
			m_lastGameMatchConfiguration = gameModesManager.PlayedGameMatchConfig;

			// True on the first call or when the played config now carries a different save object
			// instance; because the comparison is by reference, an equal but distinct object still
			// counts as new.
			bool wereDataPartsCreated = m_lastMatchData == null || (object)m_lastMatchData != (object)m_lastGameMatchConfiguration.MatchDataSaveobject;

			m_lastMatchData = m_lastGameMatchConfiguration.MatchDataSaveobject;

			if (wereDataPartsCreated)
			{
				// Headers come first, then rows; on a new match, rows already in the array are
				// re-initialised rather than recreated.
				InitTeamData (resourcesManager);

				InitDataParts ();
			}
			else
			{
				// Same match: keep the current rows and only update their stamina, characteristics
				// and licences.
				RefreshCharacters ();
			}
		}

		/// <summary>
		/// Inits the team data, to display correct names, colors, etc.
		/// </summary>
		protected void InitTeamData (ResourcesManager resourcesManager)
		{
			// The loop index is used as the team match id, so m_teamParts must be ordered by team.
			for (int i = m_teamParts.Length - 1; i > -1; --i)
			{
				m_teamParts[i].Init (m_lastGameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId (i).TeamConfig, i, resourcesManager);
			}
		}

		protected void InitDataParts ()
		{
			var globalManager = GlobalManager.Instance;
			var characterCharacteristicsSettings = globalManager.CharacteristicsSettings;

			int playingCharactersCnt = GetPlayingCharactersCnt ();

			// The array and hidden list are allocated only on the first call; later calls refresh
			// the rows already stored.
			bool werePartsCreated = m_displayedCharacterDataParts != null;

			if (!werePartsCreated)
			{
				// Two teams back to back: with 5 playing characters, team 0 uses slots 0 to 4 and
				// team 1 uses slots 5 to 9.
				m_displayedCharacterDataParts = new CharacterDataPart[playingCharactersCnt * 2];

				m_hiddenCharacterDataParts = new List<CharacterDataPart> ();
			}

			// Team parts.
			for (int i = 0; i < 2; ++i)
			{
				// Team match ids 0 and 1 are fixed here.
				CreateOrRefreshTeamParts (i, playingCharactersCnt, werePartsCreated, characterCharacteristicsSettings);
			}
		}

		protected void CreateOrRefreshTeamParts (int teamMatchId, int playingCharactersCnt, bool werePartsCreated, CharacterCharacteristicsSettings characterCharacteristicsSettings = null)
		{
			if (characterCharacteristicsSettings == null)
			{
				characterCharacteristicsSettings = GlobalManager.Instance.CharacteristicsSettings;
			}

			var teamConfig = m_lastGameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId (teamMatchId);

			var teamCharacters = teamConfig.TeamConfig;

			var staminaComputer = GlobalManager.Instance.StaminaComputer;

			// A team allowed to use locked characters is treated as AI, and all its rows count as
			// playable.
			bool isAiTeam = teamCharacters.CanUseLockedCharacters ();

			var characterPlayerTypeSettings = GlobalManager.Instance.CharactersPlayerTypesSettings;

			for (int i = 0; i < playingCharactersCnt; ++i)
			{
				CharacterRuntimeData characterRuntimeData = teamConfig.GetSelectionTeammateRuntimeData (i);

				bool isAvailableToPlay = isAiTeam || characterRuntimeData.IsAvailableToPlay ();
				// Characters that are neither playable nor (with m_displayLockedCharacters)
				// purchasable get no row, leaving a null slot that RefreshCharacters and
				// IsSelectionValid must tolerate.
				if ((isAvailableToPlay) || (m_displayLockedCharacters && (characterRuntimeData.CanBeBought ())))
				{
					CharacterDataPart characterDataPart;
					
					// Creates a row when the array is new or the slot is still empty; otherwise
					// the existing row is re-initialised with this character.
					if (!werePartsCreated || GetDisplayeCharacterDataPart (teamMatchId, playingCharactersCnt, i) == null)
					{
						characterDataPart = InstantiateAndPlaceCharacterDataPart (m_characterListParents[teamMatchId]);

						m_displayedCharacterDataParts[teamMatchId * playingCharactersCnt + i] = characterDataPart;
					}
					else
					{
						characterDataPart = GetDisplayeCharacterDataPart (teamMatchId, playingCharactersCnt, i);
					}

					// TypesDisplayOrder is indexed by teammate slot, so it needs at least
					// playingCharactersCnt entries.
					InitCharacterData (characterDataPart, staminaComputer, characterRuntimeData, characterCharacteristicsSettings, isAvailableToPlay, teamCharacters, teamMatchId, characterPlayerTypeSettings.TypesDisplayOrder [i]);
				}
			}
		}

		protected CharacterDataPart InstantiateAndPlaceCharacterDataPart (RectTransform parent, int siblingIdx = -1)
		{
			// The prefab must carry a CharacterDataPart component on its root.
			GameObject obj = Instantiate<GameObject> (m_characterDataPrefab);
			CharacterDataPart characterDataPart = obj.GetComponent<CharacterDataPart> ();

			PlaceCharacterDataPart (characterDataPart, parent, siblingIdx);

			return characterDataPart;
		}

		protected void PlaceCharacterDataPart (CharacterDataPart part, RectTransform parent, int siblingIdx = -1, int playerTypeLocation = -1)
		{
			Transform parentTrf = part.transform;

			// Passing false for worldPositionStays keeps the prefab's local layout values under
			// the new parent.
			parentTrf.SetParent (parent, false);

			// A negative index appends the row; otherwise it is inserted at that sibling position.
			if (siblingIdx < 0)
			{
				parentTrf.SetAsLastSibling ();
			}
			else
			{
				parentTrf.SetSiblingIndex (siblingIdx);
			}

			// Only applied when a location is given; the instantiate path passes none because
			// InitCharacterData supplies it through Init.
			if (playerTypeLocation > -1)
			{
				part.OnPlayerTypeChanged (playerTypeLocation);
			}
		}

		protected void InitCharacterData (CharacterDataPart characterDataPart, ICharacterStaminaComputer staminaComputer, CharacterRuntimeData runtimeData, CharacterCharacteristicsSettings characterCharacteristicsSettings, bool isAvailableToPlay, TeamConfig teamConfig, int teamMatchId, int playerTypeLocation)
		{
			characterDataPart.Init (runtimeData, staminaComputer, characterCharacteristicsSettings, isAvailableToPlay, teamConfig, teamMatchId, playerTypeLocation, setOrder: true);

			// Unavailable rows skip the stamina and licence updates.
			if (isAvailableToPlay)
			{
				characterDataPart.UpdateStaminaBar ();

				characterDataPart.UpdatePlayingLicenses ();
			}

			// Every initialised row routes its replace button to OnReplaceButtonClicked.
			characterDataPart.SetOnReplaceButtonClickedDelegate (OnReplaceButtonClicked);
		}

		/// <summary>
		/// Refreshes stamina, characteristics and licences of both displayed and hidden rows,
		/// skipping empty slots and rows that are not unlocked.
		/// </summary>
		protected void RefreshCharacters ()
		{
			int playingCharacters = GetPlayingCharactersCnt ();

			var staminaComputer = GlobalManager.Instance.StaminaComputer;
			var characteristicsSettings = GlobalManager.Instance.CharacteristicsSettings;

			// Team parts.
			for (int i = 0; i < 2; ++i)
			{
				for (int j = playingCharacters - 1; j > -1; --j)
				{
					CharacterDataPart part = m_displayedCharacterDataParts[i * playingCharacters + j];

					if (part == null || !part.IsUnlocked)
					{
						continue;
					}

					part.RefreshCharacteristics (staminaComputer, characteristicsSettings);
					part.UpdateStaminaBar ();
					part.UpdatePlayingLicenses ();

					// Average characteristics display.
					part.TryDisplayCharacteristicsAverage ();
				}
			}

			// Hidden parts.
			for (int i = m_hiddenCharacterDataParts.Count - 1; i > -1; --i)
			{
				CharacterDataPart part = m_hiddenCharacterDataParts[i];

				// Hidden rows are refreshed too, so a row brought back by a swap shows current
				// values without being re-initialised.
				if (!part.IsUnlocked)
				{
					continue;
				}

				part.RefreshCharacteristics (staminaComputer, characteristicsSettings);
				part.UpdateStaminaBar ();
				part.UpdatePlayingLicenses ();

				// Average characteristics display.
				part.TryDisplayCharacteristicsAverage ();
			}
		}

		/// <summary>
		/// Called when character data replace button was clicked.
		/// </summary>
		protected bool OnReplaceButtonClicked (CharacterDataPart characterDataPart)
		{
			var currentMatch = GlobalManager.Instance.GameModesManager.PlayedGameMatchConfig;
			var characterRuntimeData = characterDataPart.CharacterRuntimeData;
			int currentTeamMatchId = characterRuntimeData.TeamMatchId;

			var selectedTeamConfiguration = currentMatch.GetSelectedTeamConfigFromTeamMatchId (currentTeamMatchId);
			// A negative order means no other character can take this row's place.
			int newCharacterOrder = selectedTeamConfiguration.GetNextAvailableCharacterSelectionOrder (characterRuntimeData.CharacterData.CharacterId, m_displayLockedCharacters);

			if (newCharacterOrder < 0)
			{
				UISoundPlayer.PlayClickSoundError ();

				return false;
			}

			// Swap character.
			SwapCharacterDataParts (characterDataPart, newCharacterOrder, selectedTeamConfiguration, currentTeamMatchId);

			UISoundPlayer.PlayClickSoundOk ();

			return true;
		}

		protected void SwapCharacterDataParts (CharacterDataPart replacedCharacterDataPart, int availableCharacterOrder, RuntimeTeamConfig selectedTeamConfiguration, int currentTeamMatchId, CharacterRuntimeData runtimeData = null)
		{
			// Looks up the incoming character before ReplaceCharacterBy changes the team's
			// selection order.
			int characterIdToReplaceInCurrentMatch = selectedTeamConfiguration.GetCharacterIdFromSelectionOrder (availableCharacterOrder);

			runtimeData = replacedCharacterDataPart.CharacterRuntimeData;

			selectedTeamConfiguration.ReplaceCharacterBy (runtimeData.CharacterData.CharacterId, availableCharacterOrder, forCurrentAchievementsTeam: true);

			// Returns -1 when no pooled row exists for the incoming character.
			int hiddenPartIdx = GetHiddenCharacterDataPartIdx (characterIdToReplaceInCurrentMatch);

			CharacterDataPart currentPartToDisplay;

			var teamsDatabaseManager = GlobalManager.Instance.TeamDatabaseManager;
			// The incoming character's runtime data is fetched from the team database and tagged
			// with this team, so later lookups by TeamMatchId resolve to the right team.
			CharacterRuntimeData replacementRuntimeData = teamsDatabaseManager.GetCharacterRuntimeData (characterIdToReplaceInCurrentMatch);
			replacementRuntimeData.TeamMatchId = currentTeamMatchId;

			int visibleposition = GetVisibleCharacterDataPartIdx (replacedCharacterDataPart);
			// Length covers both teams, so half of it is one team's size; with 10 slots, team 1
			// starts at 5, and a row at slot 7 gives currentPart 2.
			int charactersPerTeam = m_displayedCharacterDataParts.Length;
			int preceedingCharacters = currentTeamMatchId * charactersPerTeam / 2;

			// Counts as playable if the character itself is available or the team may use locked
			// characters.
			bool isAvailableToPlay = (replacementRuntimeData.IsAvailableToPlay () || (selectedTeamConfiguration.TeamConfig.CanUseLockedCharacters ()));
			int currentPart = visibleposition - preceedingCharacters;

			var characterPlayerTypesSetting = GlobalManager.Instance.CharactersPlayerTypesSettings;

			// With no pooled row, a new row is instantiated at the replaced row's sibling index
			// and fully initialised.
			if (hiddenPartIdx < 0)
			{
				currentPartToDisplay = InstantiateAndPlaceCharacterDataPart (m_characterListParents[currentTeamMatchId], currentPart);

				var staminaComputer = GlobalManager.Instance.StaminaComputer;
				var characterCharacteristicsSettings = GlobalManager.Instance.CharacteristicsSettings;
				InitCharacterData (currentPartToDisplay, staminaComputer, replacementRuntimeData, characterCharacteristicsSettings, isAvailableToPlay, selectedTeamConfiguration.TeamConfig, currentTeamMatchId, characterPlayerTypesSetting.TypesDisplayOrder [currentPart]);
			}
			else
			{
				currentPartToDisplay = m_hiddenCharacterDataParts[hiddenPartIdx];

				// A pooled row keeps its earlier initialisation; only its parent, sibling index
				// and player type are set here.
				PlaceCharacterDataPart (currentPartToDisplay, m_characterListParents[currentTeamMatchId], currentPart, characterPlayerTypesSetting.TypesDisplayOrder [currentPart]);

				m_hiddenCharacterDataParts.RemoveAt (hiddenPartIdx);
				currentPartToDisplay.Hide (false);
			}

			m_displayedCharacterDataParts[visibleposition] = currentPartToDisplay;

			// The replaced row leaves the list parent only after the new row has been inserted at
			// currentPart.
			replacedCharacterDataPart.Hide (true);
			replacedCharacterDataPart.transform.SetParent (m_hiddenPartsParent);

			// Pooled so that a later swap back to this character can reuse the row through
			// GetHiddenCharacterDataPartIdx.
			m_hiddenCharacterDataParts.Add (replacedCharacterDataPart);
		}

		/// <summary>
		/// Determines whether the current selection of characters is valid.
		/// </summary>
		protected bool IsSelectionValid ()
		{
			var licensesManager = GlobalManager.Instance.LicensesManager;

			for (int i = m_displayedCharacterDataParts.Length - 1; i > -1; --i)
			{
				// An empty slot is allowed only for an AI team; i divided by the playing count
				// gives its team, e.g. slot 7 with 5 per team is team 1.
				if (m_displayedCharacterDataParts[i] == null)
				{
					if (m_lastGameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId (i / GetPlayingCharactersCnt ()).IsAiTeam)
					{
						continue;
					}

					return false;
				}

				CharacterRuntimeData teammateCharacter = m_displayedCharacterDataParts[i].CharacterRuntimeData;

				// Ai teams can use any of their characters.
				if (m_lastGameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId (teammateCharacter.TeamMatchId).IsAiTeam)
				{
					continue;
				}

				// No character must be locked.
				if ((!teammateCharacter.IsAvailableToPlay ()) || (teammateCharacter.CurrentPlayingLicenses < licensesManager.MinLicensesToPlay))
				{
					// A human team's character must be playable and hold at least
					// MinLicensesToPlay licences.
					return false;
				}
			}

			return true;
		}

		public CharacterDataPart GetDisplayeCharacterDataPart (int teamMatchId, int playingCharacters, int teamMateIdx)
		{
			// Flat index teamMatchId * playingCharacters + teamMateIdx; out-of-range values throw
			// from the array access.
			return m_displayedCharacterDataParts [teamMatchId * playingCharacters + teamMateIdx];
		}

		private int GetHiddenCharacterDataPartIdx (int characterId)
		{
			for (int i = m_hiddenCharacterDataParts.Count - 1; i > -1; --i)
			{
				// Searches from the end, so with duplicate ids the last pooled row wins.
				if (m_hiddenCharacterDataParts[i].CharacterRuntimeData.CharacterData.CharacterId == characterId)
				{
					return i;
				}
			}

			return -1;
		}

		public int GetVisibleCharacterDataPartIdx (CharacterDataPart characterDataPart)
		{
			for (int i = m_displayedCharacterDataParts.Length - 1; i > -1; --i)
			{
				// Matches the row object itself and returns -1 if it is not displayed.
				if (m_displayedCharacterDataParts[i] == characterDataPart)
				{
					return i;
				}
			}

			return -1;
		}

		protected CharacterDataPart GetVisibleCharacterDataPart (CharacterRuntimeData characterRuntimeData)
		{
			for (int i = m_displayedCharacterDataParts.Length - 1; i > -1; --i)
			{
				// Compares runtime data by reference, so an equal but different instance is not
				// found; null slots are skipped.
				if (m_displayedCharacterDataParts [i] != null && (object)m_displayedCharacterDataParts [i].CharacterRuntimeData == (object)characterRuntimeData)
				{
					return m_displayedCharacterDataParts [i];
				}
			}

			return null;
		}

		protected int GetPlayingCharactersCnt ()
		{
			// Read on every call, so it follows the game mode's current count.
			return GlobalManager.Instance.GameModesManager.PlayingCharacters;
		}
	}
}
